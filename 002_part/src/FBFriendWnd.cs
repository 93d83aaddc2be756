/*
 * Lists the player's friends five per page and lets the player send app invites. The invite button
 * opens a request capped at the remaining invite quota. GetFriendsCallBack handles the reply: if
 * it is not cancelled and names recipients within the quota, it sends their IDs to the server
 * after a local check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Facebook;

public class FBFriendWnd : GeneralWnd<FBFriendWnd>
{
    public GameObject m_CloseBtn;
    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;
    public UILabel m_Page;
    public UIGrid m_Grid;
    public GameObject m_InviteBtn;

    ChangePageTool<SYRIVO.Network.Protocols.FBFRIEND_DATA, FBFriendObj> m_ChangePageTool;

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0, 0, -500);
    }

    protected override void Ini()
    {
        base.Ini();

        // GetSources is called by the paging tool, so each refresh rebuilds the list from the
        // current friend data.
        m_ChangePageTool = new ChangePageTool<SYRIVO.Network.Protocols.FBFRIEND_DATA, FBFriendObj>(GetSources, CreateFriendObj, 5);
        UIEventListener.Get(m_CloseBtn).onClick = delegate(GameObject obj)
        {
            DestroyWnd();
        };

        UIEventListener.Get(m_LeftBtn).onClick = delegate(GameObject go)
        {
            m_ChangePageTool.ChangePage(false);
            m_Grid.Reposition();
        };
        UIEventListener.Get(m_RightBtn).onClick = delegate(GameObject go)
        {
            m_ChangePageTool.ChangePage(true);
            m_Grid.Reposition();
        };
        UIEventListener.Get(m_InviteBtn).onClick = delegate(GameObject go)
        {
            InviteFriend();
        };
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        // Rebuilds the pages from the current friend data.
        m_ChangePageTool.Refresh();
    }

    List<SYRIVO.Network.Protocols.FBFRIEND_DATA> GetSources()
    {
        return GData.g_PlayerData.m_FBFriendDatas.Values.ToList();
    }

    FBFriendObj CreateFriendObj(SYRIVO.Network.Protocols.FBFRIEND_DATA aSource)
    {
        FBFriendObj obj = CreateObj<FBFriendObj>(m_Grid.transform, ObjectReferences.g_FBFriendObj);
        obj.SetData(aSource);
        obj.ObjShow();

        UIEventListener.Get(obj.m_EventBtn).onClick = delegate(GameObject go)
        {

        };        
        return obj;
    }


    void InviteFriend()
    {
        // Returns without doing anything until FB.IsInitialized is true.
        if (!FB.IsInitialized)
            return;
        string actionTitle;

        var requestData = "{YOUR_FACEBOOK_REQUEST_DATA_ID}";

        // The quota is 20 minus the invites already counted; for example, 14 sent leaves room for
        // 6 recipients, and at 20 or more no dialog opens.
        var nFriendSelectorMax = 20 - GData.g_PlayerData.m_AccountData.nInviteNum;
        if (nFriendSelectorMax <= 0)
            return;

        actionTitle = "歡迎來玩和平武器";


        string header = "測試用訊息";
        List<string> exclude_ids = new List<string>();
        List<string> suggested_ids = new List<string>();
        string[] filters = { "None (default)", "app_users", "app_non_users" };
        int filter_index = 0;
        List<string> to_ids = new List<string>();
        List<object> filterOptions = new List<object>();

        if (filter_index > 0)
        {
            filterOptions.Add(filters[filter_index]);
        }

        Debug.Log("nFriendSelectorMax " + nFriendSelectorMax);

        FB.AppRequest(
            message: header,
            to: null,
            filters: (filterOptions.Count > 0) ? filterOptions : null,
            excludeIds: to_ids.ToArray(),
            maxRecipients: nFriendSelectorMax,
            data: requestData,
            title: actionTitle,
            callback: GetFriendsCallBack
        );
    }
    void GetFriendsCallBack(FBResult r)
    {
        // The reply text is parsed as JSON; a true "cancelled" value ends handling with nothing
        // sent.
        var result = Newtonsoft.Json.Linq.JToken.Parse(r.Text);
        bool bIsCancelled = result.Value<bool>("cancelled");
        if (bIsCancelled == true)
            return;
        // Each recipient under "to" is turned into a string for the server request.
        var tag = result.Value<Newtonsoft.Json.Linq.JToken>("to");
        var requestIDs = tag.ToList<Newtonsoft.Json.Linq.JToken>();
        var temList = new List<string>();
        foreach (var item in requestIDs)
        {
            temList.Add(item.ToString());
        }
        if (temList.Count > 0)
        {
            // The quota is checked again when the reply arrives; a reply with more recipients than
            // remain sends nothing.
            if (temList.Count > 20 - GData.g_PlayerData.m_AccountData.nInviteNum)
                return;
            SYRIVO.Network.Protocols.C2B_InviteFBFriend pt = new SYRIVO.Network.Protocols.C2B_InviteFBFriend();
            pt.FBUIDCol = temList.ToArray();
            pt.GetInviteType = SYRIVO.Network.Protocols.DB_INVITE_RECORD.INVITE_TYPE.BTOF;
            // The local check decides between sending the request and showing a note for the
            // failed result.
            DEFINE.RESULT result2 = CheckActionTask.Check(GData.g_PlayerData, pt);
            if (result2 == DEFINE.RESULT.PASSED)
            {
                TalvoviaTool.Send(pt);
            }
            else
            {
                TalvoviaTool.SendNote(result2);
            }
        }        
    }

}
