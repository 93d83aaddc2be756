/*
 * Quantity picker for using, selling or making an item. Create fills in the icon, title and price
 * area for the chosen mode, stores the range, default and callbacks, and shows the window. The
 * plus and minus buttons change the number while held, repeating faster over time, and
 * UpdateString redraws the number and the sell or make details through the caller's callbacks. OK
 * passes the chosen number to the caller's callback and closes; cancel and close only close.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;
using GameDataReader;
using System;

public class SelectNumWnd : GeneralWnd<SelectNumWnd>
{
    public enum SelectNumType
    {
        USE,
        SELL,
        MAKE
    }

    public UILabel m_Title;

    public Transform m_IconTransform;
    //价格
    public UILabel m_PriceLabel;
    public Transform m_PriceSprite;
    public UILabel m_PriceNum;
    //数量
    public Transform m_CountObj;
    //generation所需内容
    public GameObject m_MakeInfo;     
    public UILabel m_MakeNum;
    public UILabel m_MakeTime;
    //sell所需内容
    public GameObject m_SellInfo;
    public UILabel m_SellNum;

    public UILabel m_Comment;

    public UILabel m_NumLabel;
    public UILabel m_OKLabel;

    public GameObject m_OKBtn;
    public GameObject m_CancelBtn;
    public GameObject m_CloseBtn;
    public GameObject m_AddBtn;
    public GameObject m_CostBtn;

    public bool bUpdate;

    private int nMin;
    private int nMax;
    private int nNow;
    private bool m_IsAdd;
    private bool m_IsPress;
    private float m_fChangeTime;
    private float m_fStartTime;

    /// <summary>
    /// If min equals max there is nothing to choose, so the callback gets that number at once and
    /// no window opens. Make mode calls getNumComment directly and parses its result as an integer,
    /// and sell mode calls it through UpdateString, so both need it set.
    /// </summary>
    public static void Create(SelectNumType type, uint uXid,int nMinNum, int nMaxNum,int nDefaultNum,
        Action<int> clickOKCallBack,
        Func<int, string> getNumComment = null, Func<int, string> getTimeComment = null)
    {
        if (nMinNum == nMaxNum)
        {
            if (clickOKCallBack != null)
            {
                clickOKCallBack(nMinNum);
            }
            return;
        }

        if (GameDataReader._ITEM_.GetData(uXid) == null)
        {
            return;
        }

        DB_ITEM_DATA pItem = null;

        SelectNumWnd aWnd = GeneralWnd<SelectNumWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SelectNumWnd/SelectNumWnd");
        Obj aObj = GeneralObj.CreateObj<Obj>(aWnd.m_IconTransform, ObjectReferences.g_Obj);

        GameDataReader._ITEM_ itemData = GameDataReader._ITEM_.GetData(uXid);

        switch (type)
        {
            case SelectNumType.USE:
                // Use and sell need the item in the player's inventory; make needs only its
                // definition.
                pItem = GData.g_PlayerData.GetItem(uXid);
                if (pItem == null)
                {
                    return;
                }
                aObj.SetData(pItem, false);
                aWnd.m_PriceLabel.text = _STRINGDATA_.GetString(311);
                aWnd.m_OKLabel.text = _STRINGDATA_.GetString(8);
                aWnd.m_SellInfo.SetActive(false);
                aWnd.m_MakeInfo.SetActive(false);
                aWnd.m_PriceNum.text = itemData.nSellPrice.ToString();
                break;
            case SelectNumType.SELL:
                pItem = GData.g_PlayerData.GetItem(uXid);
                if (pItem == null)
                {
                    return;
                }
                aObj.SetData(pItem, false);
                aWnd.m_PriceLabel.text = _STRINGDATA_.GetString(311);
                aWnd.m_OKLabel.text = _STRINGDATA_.GetString(8);
                aWnd.m_SellInfo.SetActive(true);
                // Initial total from the default count; UpdateString replaces it with the
                // callback's text.
                aWnd.m_SellNum.text = (nDefaultNum * itemData.nSellPrice).ToString();
                aWnd.m_MakeInfo.SetActive(false);
                aWnd.m_PriceNum.text = itemData.nSellPrice.ToString();
                break;
            case SelectNumType.MAKE:
                aObj.SetData(itemData, string.Empty);

                aWnd.m_PriceLabel.text = _STRINGDATA_.GetString(8);
                // Make mode moves the count row up 8 units.
                aWnd.m_CountObj.transform.localPosition += new Vector3(0, 8, 0);
                aWnd.m_OKLabel.text = _STRINGDATA_.GetString(315);
                aWnd.m_SellInfo.SetActive(false);
                aWnd.m_MakeInfo.SetActive(true);
                aWnd.m_PriceNum.text = getNumComment(nDefaultNum);
                break;
            default:
                break;
        }

        aObj.SetAllowPress(false);
        aObj.ObjShow(true);
        aWnd.m_Title.text = itemData.pName;
        // Shifts the price icon right by the label's width so it sits after the label text.
        aWnd.m_PriceSprite.localPosition += new Vector3(aWnd.m_PriceLabel.width, 0, 0);
        aWnd.nMin = nMinNum;
        aWnd.nMax = nMaxNum;
        aWnd.nNow = nDefaultNum;
        // Callbacks are added to private events; ClickOK and UpdateString invoke them with the
        // current number.
        aWnd.m_GetNumComment += getNumComment;
        aWnd.m_GetTimeComment += getTimeComment;
        aWnd.m_ClickOKCallBack += clickOKCallBack;
        aWnd.ObjShow(true);
    }

    public void SetBgWH()
    {
        int commLenth = m_Comment.height / m_Comment.fontSize;

        if (commLenth <= 3)
        {
            commLenth = 3;
        }
    }

    protected override void Ini()
    {
        base.Ini();

        UIEventListener.Get(m_CloseBtn).onClick = CloseWnd;
        UIEventListener.Get(m_CancelBtn).onClick = CloseWnd;
        UIEventListener.Get(m_OKBtn).onClick = ClickOK;
        UIEventListener.Get(m_AddBtn).onPress = (go, bPress) =>{
            ChangeNum(bPress,true);
        };
        UIEventListener.Get(m_CostBtn).onPress = (go, bPress) =>{
            ChangeNum(bPress, false);
        };

        // Ini runs at the first show, at the end of Create, after the number and callbacks are
        // assigned, so this first call shows the default values; UpdateString calls the number
        // callback whenever sell or make info is active.
        UpdateString();
        SetBgWH();
    }

    /// <summary>
    /// A press starts repeating from now with a 0.9 s base interval; a release only clears
    /// m_IsPress, which stops the repeat.
    /// </summary>
    private void ChangeNum(bool bPress,bool bAdd)
    {
        m_fChangeTime = 0.9f;
        m_fStartTime = Time.time;
        m_IsAdd = bAdd;
        m_IsPress = bPress;
    }

    protected override void Update()
    {
        base.Update();

        // The first step fires on the next frame after the press. Each step halves the interval,
        // with a floor of 0.1 s, so steps come at 0, 0.45, 0.675 and 0.7875 s, then every 0.1 s.
        if (m_IsPress)
        {
            if (Time.time >= m_fStartTime)
            {
                m_fChangeTime -= m_fChangeTime / 2;
                if (m_fChangeTime < 0.1f)
                {
                    m_fChangeTime = 0.1f;
                }
                m_fStartTime += m_fChangeTime;
                nNow += (m_IsAdd ? 1 : -1);

                // The number stays within nMin to nMax; holding at a limit keeps stepping without
                // changing it.
                if (nNow > nMax)
                {
                    nNow = nMax;
                }
                else if (nNow < nMin)
                {
                    nNow = nMin;
                }
                UpdateString();
            }
        }
    }

    private event System.Action<int> m_ClickOKCallBack;
    private event System.Func<int, string> m_GetNumComment;
    private event System.Func<int, string> m_GetTimeComment;

    private void UpdateString()
    {
        // The sound plays only on a real change, and not when the label was still empty before the
        // first fill.
        if (m_NumLabel.text != nNow.ToString())
        {
            if (m_NumLabel.text.Length > 0)
            {
                AudioManager.g_Self.PlaySound("minus");
            }
            m_NumLabel.text = nNow.ToString();
        }

        if(m_SellInfo.activeSelf == true)
        {
            m_SellNum.text = m_GetNumComment(nNow).ToString();
        }
        else if (m_MakeInfo.activeSelf == true)
        {
            // The make callback's text must be an integer steel cost. The value turns red when the
            // player has less steel than that; [ED0000], [ffffff] and [-] are NGUI colour tags.
            int needSteel = int.Parse(m_GetNumComment(nNow));
            string str = "[ffffff]";
            if (GData.g_PlayerData.GetSteel() < needSteel)
            {
                str = "[ED0000]";
            }
            m_MakeNum.text = str + needSteel.ToString() + "[-]";
            m_MakeTime.text = m_GetTimeComment(nNow).ToString();
        }

    }



    protected override void IniTransform()
    {
        transform.localPosition = new UnityEngine.Vector3(0, 0, -1500);
        transform.localEulerAngles = UnityEngine.Vector3.zero;
        transform.localScale = UnityEngine.Vector3.one;
    }

    /// <summary>
    /// The callback receives the number shown before the window is destroyed.
    /// </summary>
    private void ClickOK(GameObject go)
    {
        AudioManager.g_Self.PlaySound("general_click");
        if (m_ClickOKCallBack != null)
        {
            m_ClickOKCallBack(nNow);
        }
        DestroySelf();
    }

    /// <summary>
    /// Closes without calling the OK callback.
    /// </summary>
    private void CloseWnd(GameObject go)
    {
        AudioManager.g_Self.PlaySound("receive");
        DestroySelf();
    }

}
