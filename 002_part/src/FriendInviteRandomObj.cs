/*
 * Shows one suggested player with a name, a portrait and an invite button. SetData stores the
 * player's id and name; a click sends a random-invite request built from them after a local check.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;

public class FriendInviteRandomObj : GeneralObj
{
    public UILabel m_RandomName;
    public GameObject m_InviteBtn;
    public Transform m_HeadTransform;
    long lFriendAid;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_InviteBtn).onClick = delegate(GameObject go)
        {
            C2B_FriendRandomInvite invite = new C2B_FriendRandomInvite();
            invite.lFriendAid = lFriendAid;
            invite.pName = m_RandomName.text;
            DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, invite);
            if (result == DEFINE.RESULT.PASSED)
            {
                TalvoviaTool.Send(invite);
            }
            else
            {
                // On failure the result code is looked up as a string id. If that string needs
                // formatting, the player's name fills it in a tip window; otherwise the plain note
                // is shown.
                string temStr = GameDataReader._STRINGDATA_.GetString((uint)result);
                if(TalvoviaTool.NeedStringFormat(temStr))
                {
                    TipWnd.Create(string.Format(GameDataReader._STRINGDATA_.GetString((uint)result), m_RandomName.text));
                }
                else
                {
                    TalvoviaTool.SendNote(result);
                }

            }
        };
    }
    public void SetData(FRIEND_RANDOM_DATA aData)
    {
        m_RandomName.text = aData.pName;
        lFriendAid = aData.lFriendAID;
        SoldierObj soldierObj = CreateObj<SoldierObj>(m_HeadTransform, ObjectReferences.g_SoldierObj);
        soldierObj.SetData(aData.pHeadPic, aData.cHeadRank);
        soldierObj.ObjShow();
    }

}
