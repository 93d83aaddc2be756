/*
 * Lets the player queue extra points for three soldier stats (power, speed, judgement), each paid
 * for with its own item, and animates the gain after training. AddPoint keeps the pending counts
 * in m_AddPointNum and checks each change through CheckActionTask.SoldierPointCheck. SetInfomation
 * redraws the labels, bars and item costs from the soldier data plus those pending counts. SetData
 * must store the soldier uid before RefreshObj reloads the soldier. Clearing m_Ready, in
 * RefreshObj or TrainSuccess, blocks input; while it is false, Update calls
 * SetInfomation_TrainSuccess each frame to count pending points down and shown points up until
 * both settle and m_Ready returns.
 */
using UnityEngine;

public partial class SoldierPointWnd : GeneralWnd<SoldierPointWnd>
{
    public GameObject m_CloseBtn;
    /// <summary>
    /// Every per-stat array is indexed 0 power, 1 speed, 2 judgement, matching the item ids in
    /// m_ItemXid and the branches in AddPoint.
    /// </summary>
    public UILabel[] m_PointLabel = new UILabel[3];
    public UILabel[] m_AddPointLabel = new UILabel[3];
    public UILabel[] m_ItemLabel = new UILabel[3];
    public UISprite[] m_ItemSprite = new UISprite[3];
    public UISprite[] m_StatusBarO = new UISprite[3];
    public UISprite[] m_StatusBarX = new UISprite[3];
    public GameObject[] m_UpBtn = new GameObject[3];
    public GameObject[] m_DownBtn = new GameObject[3];
    public UISprite m_TrainBtn;
    /// <summary>
    /// Points queued per stat but not yet trained; the down button needs a positive count, so they
    /// do not go below zero through it.
    /// </summary>
    private int[] m_AddPointNum = new int[3];
    /// <summary>
    /// Stat values as shown: SetInfomation sets them to the real values, and ChangePoint steps them
    /// toward the new values after training.
    /// </summary>
    private int[] m_PointNum = new int[3];
    /// <summary>
    /// Item id charged for each stat, used for icons, tips and item counts; AddPoint uses the same
    /// three ids directly.
    /// </summary>
    private uint[] m_ItemXid = new uint[3] { 100001, 100002, 100003 };

    /// <summary>
    /// False while the window is loading or while the post-training count-up animation is running.
    /// While false, the train, up and down buttons are ignored.
    /// </summary>
    private bool m_Ready = false;

    /// <summary>
    /// Index of the item icon currently held down, or -1 when none; Update opens its tip after more
    /// than 0.3 s.
    /// </summary>
    private int m_PressItem = -1;

    private SYRIVO.Network.Protocols.DB_SOLDIER_DATA m_SoldierData = new SYRIVO.Network.Protocols.DB_SOLDIER_DATA();

    /// <summary>
    /// Hold timer shared by the item-tip long press and the up/down auto-repeat.
    /// </summary>
    private float m_Time = 0.0f;

    /// <summary>
    /// Status bar heights at zero points and at the rank cap; see GetBarSize.
    /// </summary>
    private int m_StatusBarMax = 88;
    private int m_StatusBarMin = 14;

    /// <summary>
    /// While an up or down button is held, Update repeats the step after a 0.3 s hold, at most once
    /// per m_DelayTime seconds counted from m_StartDelayTime, which AddPoint resets on every step.
    /// </summary>
    private bool[] m_KeepUp = new bool[3];
    private bool[] m_KeepDown = new bool[3];
    private float m_DelayTime = 0.2f;
    private float m_StartDelayTime;

    protected override void Ini()
    {
        base.Ini();
        UIEventListener.Get(m_CloseBtn).onClick = (GameObject go) =>
        {
            DestroyWnd();
        };
        UIEventListener.Get(m_TrainBtn.gameObject).onClick = (GameObject go) =>
        {
            if (m_Ready) Train();
        };
        for (int i = 0; i < 3; ++i)
        {
            // Copy of the loop index for the closures; a for loop shares one variable, so
            // capturing i would leave every handler seeing 3.
            int temp = i;
            m_ItemSprite[i].LoadIcon("ResDATA/ICON/", "icon", GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(m_ItemXid[i]).pPic);
            UIEventListener.Get(m_ItemSprite[i].gameObject).onPress = (GameObject go, bool bPress) =>
            {
                if (bPress)
                {
                    m_PressItem = temp;
                }
                else
                {
                    m_PressItem = -1;
                }
            };
            UIEventListener.Get(m_UpBtn[i]).onClick = (GameObject go) =>
            {
                if (m_Ready) AddPoint(temp, 1);
            };
            UIEventListener.Get(m_DownBtn[i]).onClick = (GameObject go) =>
            {
                // The down button does nothing when no points are queued for that stat.
                if (m_AddPointNum[temp] > 0 && m_Ready) AddPoint(temp, -1);
            };
            UIEventListener.Get(m_UpBtn[i]).onPress = (GameObject go, bool bPress) =>
            {
                if (m_Ready) m_KeepUp[temp] = bPress;
            };
            UIEventListener.Get(m_DownBtn[i]).onPress = (GameObject go, bool bPress) =>
            {
                if (m_Ready) m_KeepDown[temp] = bPress;
            };
        }
    }

    protected override void Update()
    {
        base.Update();
        if (!m_Ready)
        {
            // One animation step per frame after training; it sets m_Ready again when nothing is
            // left to move.
            SetInfomation_TrainSuccess();
        }
        // A held item icon takes priority over the up/down repeat; its tip opens once after more
        // than 0.3 s and the press is then cleared.
        if (m_PressItem != -1)
        {
            if (m_Time > 0.3f)
            {
                GeneralWnd<ItemTipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/IconTipWnd/ItemTipWnd");
                GeneralWnd<ItemTipWnd>.g_Self.SetData(GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(m_ItemXid[m_PressItem]));
                GeneralWnd<ItemTipWnd>.g_Self.ObjShow(true);

                m_Time = 0;
                m_PressItem = -1;
                m_StartDelayTime = Time.time;
            }
            else m_Time += Time.deltaTime;
        }
        else
        {
            // Only the first held button is served, lowest stat first and up before down; when no
            // button is held through the last stat, the hold timer is reset.
            for (int i = 0; i < 3; ++i)
            {
                if (m_KeepUp[i])
                {
                    m_Time += Time.deltaTime;
                    if (m_Time >= 0.3f && Time.time - m_StartDelayTime > m_DelayTime)
                    {
                        AddPoint(i, 1);
                    }
                    break;
                }
                else if (m_KeepDown[i] && m_AddPointNum[i] > 0)
                {
                    m_Time += Time.deltaTime;
                    if (m_Time >= 0.3f && Time.time - m_StartDelayTime > m_DelayTime)
                    {
                        AddPoint(i, -1);
                    }
                    break;
                }
                else if (i == 2) m_Time = 0;
            }
        }
    }

    protected override void RefreshObj()
    {
        base.RefreshObj();
        // Input is blocked while the window reloads.
        m_Ready = false;
        // Reloads by the uid stored through SetData; the old object is only used for its uid.
        m_SoldierData = GData.g_PlayerData.GetSoldier(m_SoldierData.lUID);
        if (m_SoldierData == null)
        {
            TalvoviaTool.SendNote(DEFINE.RESULT.RESULT_ERROR_SOLDIER_NO_DATA);
            DestroyWnd();
            return;
        }
        for (int i = 0; i < 3; ++i)
        {
            m_AddPointNum[i] = 0;
        }
        SetInfomation();
        CheckBtn();
        m_Ready = true;
    }

    public override void Refresh()
    {
        base.Refresh();
        RefreshObj();
    }

    public void SetData(long uid)
    {
        m_SoldierData.lUID = uid;
    }

    /// <summary>
    /// Queues addNum (+1 or -1) for stat i if SoldierPointCheck accepts the new pending total
    /// against the current stat value, the owned item count and the rank cap; otherwise the
    /// rejection result is shown as a note. Resetting m_StartDelayTime first paces the hold repeat
    /// in Update even when the step is rejected.
    /// </summary>
    private void AddPoint(int i, int addNum)
    {
        m_StartDelayTime = Time.time;
        int rankMax = DEFINE.ALL_DEFINE.g_RankMaxStatusTable[m_SoldierData.cRank];
        int pointNum;
        int itemNum;
        if (i == 0)
        {
            pointNum = m_SoldierData.nPower;
            itemNum = GData.g_PlayerData.GetItemNum(100001);
        }
        else if (i == 1)
        {
            pointNum = m_SoldierData.nSpeed;
            itemNum = GData.g_PlayerData.GetItemNum(100002);
        }
        else
        {
            pointNum = m_SoldierData.nJudgement;
            itemNum = GData.g_PlayerData.GetItemNum(100003);
        }
        DEFINE.RESULT result = CheckActionTask.SoldierPointCheck(m_AddPointNum[i] + addNum, pointNum, itemNum, rankMax);
        if (result == DEFINE.RESULT.RESULT_OK)
        {
            m_AddPointNum[i] += addNum;
            SetInfomation();
            CheckBtn();
        }
        else
        {
            TalvoviaTool.SendNote(result);
        }
    }

    /// <summary>
    /// Redraws all three stats from the soldier data and the pending counts. The point label turns
    /// red at or above the rank cap. m_StatusBarO shows the current value and m_StatusBarX the
    /// value after the pending points. The item label shows items left after paying for the pending
    /// points, green when some are pending, against the cost of one more point: with 10 owned, a
    /// pending cost of 4 and a next cost of 3, it reads 6/3 and the icon stays ungrayed.
    /// </summary>
    private void SetInfomation()
    {
        int[] point = new int[3] { m_SoldierData.nPower, m_SoldierData.nSpeed, m_SoldierData.nJudgement };
        for (int i = 0; i < 3; ++i)
        {
            if (m_AddPointLabel[i].text != "+" + m_AddPointNum[i].ToString())
            {
                // The sound plays only when the label changes and already had text, so filling an
                // empty label is silent.
                if (m_AddPointLabel[i].text.Length > 0) GeneralWnd<AudioManager>.g_Self.PlaySound("minus");
                m_AddPointLabel[i].text = "+" + m_AddPointNum[i];
            }
            m_PointNum[i] = point[i];
            m_PointLabel[i].text = point[i].ToString();
            if (m_PointNum[i] >= DEFINE.ALL_DEFINE.g_RankMaxStatusTable[m_SoldierData.cRank])
            {
                m_PointLabel[i].color = Color.red;
            }
            else m_PointLabel[i].color = Color.white;
            m_StatusBarO[i].height = GetBarSize(m_SoldierData.cRank, point[i]);
            m_StatusBarX[i].height = GetBarSize(m_SoldierData.cRank, point[i] + m_AddPointNum[i]);
            int itemNeed = CheckActionTask.GetTrainNum(point[i] + m_AddPointNum[i], 1);
            int trainNum = CheckActionTask.GetTrainNum(point[i], m_AddPointNum[i]);
            int totalItem = GData.g_PlayerData.GetItemNum(m_ItemXid[i]);
            int itemInfor = totalItem - trainNum;
            string inforItemColor = string.Empty;
            if (trainNum == 0)
            {
                inforItemColor = "[FFFFFF]";
            }
            else inforItemColor = "[00DD00]";
            if (itemInfor < itemNeed)
            {
                m_ItemSprite[i].Gray(true);
            }
            else if (itemInfor >= itemNeed)
            {
                m_ItemSprite[i].Gray(false);
            }
            m_ItemLabel[i].text = string.Format("{0}/{1}", inforItemColor + itemInfor + "[-]", itemNeed);
        }
    }

    /// <summary>
    /// Maps point linearly between m_StatusBarMin and m_StatusBarMax: the formula reduces to min +
    /// (max - min) * point / rankMax, so with a cap of 100, 50 points give 14 + 74 * 0.5 = 51.
    /// </summary>
    private int GetBarSize(byte rank, int point)
    {
        int rankMax = DEFINE.ALL_DEFINE.g_RankMaxStatusTable[rank];
        return (int)(m_StatusBarMin + (m_StatusBarMax - m_StatusBarMin) * (1.0f - (float)(rankMax - point) / (float)rankMax));
    }

    /// <summary>
    /// Reloads the soldier after training and clears m_Ready, which starts the count-up animation
    /// in Update; m_AddPointNum and m_PointNum still hold the values from before training.
    /// </summary>
    public void TrainSuccess()
    {
        m_SoldierData = GData.g_PlayerData.GetSoldier(m_SoldierData.lUID);
        if (m_SoldierData == null)
        {
            TalvoviaTool.SendNote(DEFINE.RESULT.RESULT_ERROR_CERTAINSOLDIER_NO_DATA);
            DestroyWnd();
        }
        m_Ready = false;
    }

    /// <summary>
    /// Runs one animation frame. While ChangePoint still moves anything, the point label and
    /// m_StatusBarO show the stepping m_PointNum, m_StatusBarX shows the final value, and the item
    /// label shows owned/needed for the next point. For example, 10 points with 3 pending trained
    /// to 13 gives frames (pending 2, shown 11), (1, 12), (0, 13); the next call finds nothing to
    /// change, sets m_Ready and refreshes the train button.
    /// </summary>
    public void SetInfomation_TrainSuccess()
    {
        int[] point = new int[3] { m_SoldierData.nPower, m_SoldierData.nSpeed, m_SoldierData.nJudgement };
        if (ChangePoint(point))
        {
            for (int i = 0; i < 3; ++i)
            {
                if (m_AddPointLabel[i].text != "+" + m_AddPointNum[i].ToString())
                {
                    if (m_AddPointLabel[i].text.Length > 0) GeneralWnd<AudioManager>.g_Self.PlaySound("minus");
                    m_AddPointLabel[i].text = "+" + m_AddPointNum[i];
                }
                m_PointLabel[i].text = m_PointNum[i].ToString();
                if (m_PointNum[i] >= DEFINE.ALL_DEFINE.g_RankMaxStatusTable[m_SoldierData.cRank])
                {
                    m_PointLabel[i].color = Color.red;
                }
                else m_PointLabel[i].color = Color.white;
                m_StatusBarO[i].height = GetBarSize(m_SoldierData.cRank, m_PointNum[i]);
                m_StatusBarX[i].height = GetBarSize(m_SoldierData.cRank, point[i]);
                int itemNeed = CheckActionTask.GetTrainNum(point[i], 1);
                int totalItem = GData.g_PlayerData.GetItemNum(m_ItemXid[i]);
                if (totalItem < itemNeed)
                {
                    m_ItemSprite[i].Gray(true);
                }
                else m_ItemSprite[i].Gray(false);

                m_ItemLabel[i].text = string.Format("{0}/{1}", totalItem, itemNeed);
            }
        }
        else
        {
            m_Ready = true;
            CheckBtn();
        }
    }

    /// <summary>
    /// Moves each positive pending count down by one and each shown value below cachePoint up by
    /// one; returns false once nothing moved.
    /// </summary>
    private bool ChangePoint(int[] cachePoint)
    {
        bool changed = false;
        for (int i = 0; i < 3; ++i)
        {
            if (m_AddPointNum[i] > 0)
            {
                m_AddPointNum[i]--;
                changed = true;
            }
            if (m_PointNum[i] < cachePoint[i])
            {
                m_PointNum[i]++;
                changed = true;
            }
        }
        return changed;
    }

    /// <summary>
    /// Grays the train button when no points are queued for any stat.
    /// </summary>
    private void CheckBtn()
    {
        if (m_AddPointNum[0] == 0 && m_AddPointNum[1] == 0 && m_AddPointNum[2] == 0)
        {
            m_TrainBtn.Gray(true);
        }
        else m_TrainBtn.Gray(false);
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        transform.localPosition = new Vector3(0, 0, -2450f);
    }
}
