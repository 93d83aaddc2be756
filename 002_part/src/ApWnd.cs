/*
 * Builds a refill window with one tile per AP_ITEM entry, created in reverse table order, followed
 * by one coin purchase tile. Item tiles open a quantity picker and send a use-item request after a
 * local check. The coin tile asks for confirmation, starts a purchase and closes the window when
 * success is reported. Refresh passes through to each item tile kept in ApItemList.
 */
using UnityEngine;
using System.Collections.Generic;
using SYRIVO.Network.Protocols;

/// <summary>
/// Window for refilling action points: one tile per AP_ITEM entry (items the player lacks get a
/// grey, disabled button), plus one tile for buying with coins.
/// </summary>
public class ApWnd : GeneralWnd<ApWnd>
{
    public UISprite m_Box;
    public BoxCollider m_BgCollider;
    public UILabel m_Title;
    public UILabel m_Comment;
    public UISprite m_Bg;
    public GameObject m_CloseBtn;
    public Transform m_GridTransfrom;


    private static UIEventListener.VoidDelegate hs;

    /// <summary>
    /// Holds only the item tiles, not the coin tile, so Refresh reaches just those.
    /// </summary>
    List<ApItem> ApItemList = new List<ApItem>();


    protected override void Ini()
    {
        base.Ini();

        UIEventListener.Get(m_CloseBtn).onClick = (GameObject go) =>
        {
            DestroyWnd();
        };
    }

    public void SetData(string Title, string Comment)
    {
        m_Title.text = Title;
        m_Comment.text = Comment;
        uint[] AP_ITEM = DEFINE.ALL_DEFINE.AP_ITEM;

        // Walking backwards means the last table entry is added to the grid first.
        for (int i = AP_ITEM.Length - 1; i >= 0; i--)
        {
            CreateChooseApItem(AP_ITEM[i]);
        }

        GameDataReader._SHOP_ shop_cost = GameDataReader._SHOP_.GetData(3u);

        CreateBuyApOption(shop_cost);
        // The frame widens by 130 units for each item beyond the first, so three items make it 260
        // wider.
        m_Box.width += ((AP_ITEM.Length - 1) * 130);
        m_BgCollider.size = m_Box.localSize;
    }

    void CreateBuyApOption(GameDataReader._SHOP_ data)
    {
        ApItem obj = GeneralObj.CreateObj<ApItem>(m_GridTransfrom, ObjectReferences.g_ApItem);

        obj.SetData("coinIcon0", data.uValue.ToString(), 0, (int)data.fPrice, 0);
        UIEventListener.Get(obj.Btn).onClick = (GameObject go) =>
        {
            GeneralWnd<AudioManager>.g_Self.PlaySound("gold");

            // The price and amount are filled into string 83, and the ApWarning text is appended
            // when it applies.
            string Comment = GameDataReader._STRINGDATA_.GetString(83u, new object[] { data.fPrice.ToString(), ((int)data.uValue).ToString() }) + ApWarning();
            YesNoWnd.Create(Comment, () =>
            {
                GData.g_Iap.PurchaseProduct(data.Idx, data.uValue);
                // The success listener destroys this window, so it closes once the purchase is
                // reported done.
                GData.g_Iap.RegisterListenPurchaseSucceed((str) =>
                {
                    DestroyWnd();
                });
            },
            null
            ,"gold");

        };
        obj.ObjShow(true);
    }

    void CreateChooseApItem(uint itemID)
    {
        ApItem obj = GeneralObj.CreateObj<ApItem>(m_GridTransfrom, ObjectReferences.g_ApItem);
        ApItemList.Add(obj);
        obj.SetData(itemID);
        // This lookup runs once, when the tile is made. A null result, such as for an item the
        // player lacks, makes the click below do nothing.
        SYRIVO.Network.Protocols.DB_ITEM_DATA data = GData.g_PlayerData.GetItem(itemID);

        UIEventListener.Get(obj.Btn).onClick = (go) =>
        {
            if (data == null)
            {
                return;
            }
            GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
            // The picker never offers more than 50: holding 80 gives 50, and holding 12 gives 12.
            int nMax = (data.nNum > 50) ? 50 : data.nNum;

            SelectNumWnd.Create(SelectNumWnd.SelectNumType.USE, data.uXID, 1, nMax, 1, (selectNum) =>
            {
                List<uint> xidList = new List<uint>();
                List<int> numList = new List<int>();

                xidList.Add(data.uXID);
                numList.Add(selectNum);

                C2B_UseItem send = new C2B_UseItem() { uXid = data.uXID, nNum = selectNum };
                // The request is checked locally first, and a failing result is shown to the
                // player as a note instead of being sent.
                DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, send);
                if (result == DEFINE.RESULT.SUCCESS)
                    TalvoviaTool.Send(send);
                else
                    TalvoviaTool.SendNote(result);

            });
        };

        obj.ObjShow(true);
    }

    string ApWarning()
    {
        GameDataReader._SHOP_ shop_data = GameDataReader._SHOP_.GetData(3u);

        // Warns when current AP already exceeds the amount bought: AP 120 against 100 gives 1.2,
        // so string 87 is appended.
        if (GData.g_PlayerData.GetAP() / (float)shop_data.uValue <= 1f)
        {
            return string.Empty;
        }
        else
        {
            return GameDataReader._STRINGDATA_.GetString(87u);
        }
    }

    public override void Refresh()
    {
        base.Refresh();
        uint[] allItem = DEFINE.ALL_DEFINE.AP_ITEM;

        for (int i = 0; i < ApItemList.Count; i++)
        {
            ApItemList[i].Refresh();
        }
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        this.transform.localPosition = new Vector3(0, 0, -1600f);
    }
}
