using SYRIVO.Network.Protocols;

public partial class SoldierBodyTransformWnd
{
    /// <summary>
    /// type is a C2B_BodyTransform.ActionType: 0 save, 1 reroll with the item, 2 reroll with
    /// points. The reply goes to RefreshByParticle.
    /// </summary>
    private void CheckAndSend(int type)
    {
        C2B_BodyTransform sendData = new C2B_BodyTransform();
        sendData.lUID = m_Uid;
        sendData.cType = (byte)type;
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
