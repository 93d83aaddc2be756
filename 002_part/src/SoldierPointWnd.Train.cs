using SYRIVO.Network.Protocols;

public partial class SoldierPointWnd
{
    private void Train()
    {
        Train(false);
    }

    /// <summary>
    /// The tutorial's training, which the tutorial confirms through the YesNoWnd this opens.
    /// </summary>
    public void BeginerTrain()
    {
        Train(true);
    }

    /// <summary>
    /// Asks to spend items on the pending points; the reply goes to TrainSuccess.
    /// </summary>
    private void Train(bool bBeginer)
    {
        C2B_Train sendData = new C2B_Train();
        sendData.lUID = m_SoldierData.lUID;
        sendData.nNum = (int[])m_AddPointNum.Clone();
        sendData.bBeginer = bBeginer;
        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, sendData);
        if (result == DEFINE.RESULT.OK)
        {
            YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString((uint)STRING.TRAIN_ASK), () => TalvoviaTool.Send(sendData));
        }
        else
        {
            TalvoviaTool.SendNote(result);
        }
    }
}
