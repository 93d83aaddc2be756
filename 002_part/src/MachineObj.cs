using SYRIVO.Network.Protocols;

public partial class MachineObj
{
    /// <summary>
    /// Collects the finished items of the given machines; the reply refreshes MakeItemWnd. While the
    /// first one is still making, offers to speed it up instead.
    /// </summary>
    private void ClickEvent(long[] lTargets)
    {
        DB_MACHINE_DATA machine = GData.g_PlayerData.GetMachine(lTargets[0]);
        if (machine != null && machine.lFinishTime > GData.g_PlayerData.GetTime().Ticks)
        {
            SpeedUp(machine.lUID);
            return;
        }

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

    /// <summary>
    /// Asks before spending what the check counts: rush orders, then coins (shop entry 1) for the rest.
    /// </summary>
    void SpeedUp(long lUID)
    {
        C2B_MakeItemSpeedUp sendData = new C2B_MakeItemSpeedUp();
        sendData.lUID = lUID;
        int nCostItemNum, nCostShopIDNum;
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData, out nCostItemNum, out nCostShopIDNum);
        if (result != DEFINE.RESULT.OK)
        {
            TalvoviaTool.SendNote(result);
            return;
        }
        int nCoin = nCostShopIDNum * (int)GameDataReader._SHOP_.GetData(1).fPrice;
        YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString(700, nCostItemNum, nCoin), delegate()
        {
            TalvoviaTool.Send(sendData);
        }, null, "general_click");
    }
}
