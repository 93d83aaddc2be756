/*
 * Shows one incoming friend invite with the inviter's name, portrait, and Yes and No buttons.
 * SetData stores the inviter's id and name, and the buttons then send an allow or delete request
 * built from those values after a local check. Both buttons read the name from the label when
 * clicked, so SetData must run first.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;

public class FriendInviteObj : GeneralObj
{
    public UILabel m_InviteName;
    public GameObject m_YesBtn;
    public GameObject m_NoBtn;
    public Transform m_HeadTransform;

    /// <summary>
    /// Set by SetData and stays 0 until then.
    /// </summary>
    long lFriendAid;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_YesBtn).onClick = delegate(GameObject go)
        {
            C2B_FriendInviteAllow allow = new C2B_FriendInviteAllow();
            allow.lFriendAid = lFriendAid;
            allow.pName = m_InviteName.text;
            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, allow);

            if (result == DEFINE.RESULT.PASSED)
            {
                TalvoviaTool.Send(allow);
            }
            else
            {
                // The result code also serves as a string id. If that string has a format slot, a
                // tip window fills it with the inviter's name; otherwise the plain note for the
                // result is shown.
                string temStr = GameDataReader._STRINGDATA_.GetString((uint)result);
                if (TalvoviaTool.NeedStringFormat(temStr))
                {
                    TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString((uint)result), m_InviteName.text));
                }
                else
                {
                    TalvoviaTool.SendNote(result);
                }
            }
        };
        UIEventListener.Get(m_NoBtn).onClick = delegate(GameObject go)
        {
            C2B_FriendInviteDelete refuse = new C2B_FriendInviteDelete();
            refuse.lFriendAid = lFriendAid;
            refuse.pName = m_InviteName.text;
            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, refuse);
            if (result == DEFINE.RESULT.PASSED)
            {
                TalvoviaTool.Send(refuse);
            }
            else
            {
                // Failures are handled the same way as for the Yes button.
                string temStr = GameDataReader._STRINGDATA_.GetString((uint)result);
                if(TalvoviaTool.NeedStringFormat(temStr))
                {
                    TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString((uint)result), m_InviteName.text));
                }
                else
                {
                    TalvoviaTool.SendNote(result);
                }
            }
        };
    }

    public void SetData(DB_FRIEND_DATA aData)
    {
        lFriendAid = aData.lFriendAID;
        m_InviteName.text = aData.pName;
        // Each call creates a new portrait under m_HeadTransform.
        SoldierObj soldierObj = CreateObj<SoldierObj>(m_HeadTransform, ObjectReferences.g_SoldierObj);
        soldierObj.SetData(aData.pHeadPic, aData.cHeadRank);
        soldierObj.ObjShow();
    }
}
