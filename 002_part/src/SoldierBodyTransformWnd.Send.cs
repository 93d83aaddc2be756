using SYRIVO.Network.Protocols;

public partial class SoldierBodyTransformWnd
{
    /// <summary>
    /// type is a C2B_BodyTransform.ActionType: 0 save, 1 reroll with the item, 2 reroll with
    /// points. A reroll is confirmed first with CheckSoldierPointOutOfLimitAskString's question.
    /// The reply goes to RefreshByParticle.
    /// </summary>
    private void CheckAndSend(int type)
    {
        C2B_BodyTransform sendData = new C2B_BodyTransform();
        sendData.lUID = m_Uid;
        sendData.cType = (byte)type;
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData);
        if (result != DEFINE.RESULT.OK)
        {
            TalvoviaTool.SendNote(result);
        }
        else if (sendData.actionType == C2B_BodyTransform.ActionType.SAVE)
        {
            TalvoviaTool.Send(sendData);
        }
        else
        {
            YesNoWnd.Create(CheckSoldierPointOutOfLimitAskString(m_Uid), () => TalvoviaTool.Send(sendData));
        }
    }
}
