using SYRIVO.Network.Protocols;

public partial class MachineObj
{
    /// <summary>
    /// Collects the finished items of the given machines; the reply refreshes MakeItemWnd.
    /// </summary>
    private void ClickEvent(long[] lTargets)
    {
        C2B_GetManufactureItem sendData = new C2B_GetManufactureItem();
        sendData.lTargets = lTargets;
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData);
        if (result == DEFINE.RESULT.OK)
        {
            TalvoviaTool.Send(sendData);
        }
        else
        {
            TalvoviaTool.SendNote(result);
        }
    }
}
