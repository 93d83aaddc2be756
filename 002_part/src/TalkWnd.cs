/*
 * Shows a queued conversation one row per tap, then runs follow-up actions. StartTalk or
 * StartQuestCallBack append the talk rows for an ID to m_TalkDatas and raise m_bNext. Update calls
 * SetTalk every frame; it does nothing until m_bNext is set, then dequeues one row and updates the
 * portraits, speaker name, text and background. Tapping m_Bg raises m_bNext again, so each tap
 * advances one row. When a tap finds the queue empty, QuestAction runs first and m_CallBack, which
 * defaults to MainScreen.OpenDefaultWnd, runs last.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkWnd : GeneralWnd<TalkWnd>
{
    public TalkSprite[] m_PicSide;
    public UISprite m_Bg;
    public UILabel m_Comment;
    public UILabel m_TalkerName;

    /// <summary>
    /// Pending-advance flag shared by the click handler, both start methods and SetTalk. SetTalk
    /// clears it at its end, so several taps within one frame still advance only one row.
    /// </summary>
    private bool m_bNext;
    private GameDataReader._TALK_ m_PreTalk;
    /// <summary>
    /// Rows waiting to be shown, in the order GetTalk returns them. The start methods append
    /// without clearing, so a second call before the queue drains continues after the current
    /// conversation.
    /// </summary>
    private Queue<GameDataReader._TALK_> m_TalkDatas = new Queue<GameDataReader._TALK_>();

    /// <summary>
    /// If this is still null when the last row has passed, SetTalk assigns
    /// MainScreen.OpenDefaultWnd before invoking it.
    /// </summary>
    public System.Action m_CallBack;
    /// <summary>
    /// Built by StartQuestCallBack and invoked before m_CallBack once the conversation ends.
    /// </summary>
    public System.Action QuestAction;

    public TalkWnd()
    {
    }

    protected override void Ini()
    {
        base.Ini();

        // A background tap only raises the flag. The row itself changes on the next Update through
        // SetTalk, so every advance goes through one path.
        UIEventListener.Get(m_Bg.gameObject).onClick = delegate (GameObject go)
        {
            if (m_bNext == false)
                m_bNext = true;
        };

        IniTransform();
    }

    /// <summary>
    /// Appends every row returned for uTalkID and requests an advance, so the first row appears on
    /// the next frame without a tap.
    /// </summary>
    public void StartTalk(uint uTalkID)
    {
        GameDataReader._TALK_.GetTalk(uTalkID).ForEach(r => m_TalkDatas.Enqueue(r));
        m_bNext = true;
    }

    /// <summary>
    /// Chooses a follow-up action by quest ID, then starts the conversation the same way StartTalk
    /// does. IDs 1001, 1002 and 1003 each play a sound and switch focus to the compose, tech or
    /// make-item window. Any other ID leaves QuestAction as it was. QuestAction is only invoked
    /// after the last row, so the window switch waits for the whole conversation.
    /// </summary>
    public void StartQuestCallBack(uint uTalkID, uint QuestID)
    {
        switch (QuestID)
        {
            case 1001:
                QuestAction = delegate ()
                {
                    AudioManager.g_Self.PlaySound("design");

                    // Inside the focus-change callback the feature window is created whether or
                    // not the unlock flag is set. When the flag is not yet set, a TeachWnd
                    // tutorial is also opened. Only finishing its pages validates and sends the
                    // unlock request, and a failed check is reported through SendNote.
                    MainScreen.ChangeFocusWnd(delegate ()
                    {
                        if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.COMPOSE_UNLOCK) == false)
                        {
                            TeachWnd.Create(DEFINE.ALL_DEFINE.COMPOSE_TEACH_PIC, delegate ()
                            {
                                var aP = new SYRIVO.Network.Protocols.C2B_ComposeUnlock();
                                var result = CheckActionTask.Check(GData.g_PlayerData, aP);
                                if (result == DEFINE.RESULT.SUCCESS)
                                    TalvoviaTool.Send(aP);
                                else
                                    TalvoviaTool.SendNote(result);
                            });
                        }

                        var ComposeWnd = GeneralWnd<ComposeWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ComposeWnd/ComposeWnd");
                        ComposeWnd.ObjShow(true);
                    }, true);
                };
                break;
            case 1002:
                QuestAction = delegate ()
                {
                    AudioManager.g_Self.PlaySound("science");

                    // Same pattern as quest 1001, using the tech unlock flag, tutorial pictures
                    // and request.
                    MainScreen.ChangeFocusWnd(delegate ()
                    {
                        if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.TECH_UNLOCK) == false)
                        {
                            TeachWnd.Create(DEFINE.ALL_DEFINE.TECH_TEACH_PIC, delegate ()
                            {
                                var aP = new SYRIVO.Network.Protocols.C2B_TechUnlock();
                                var result = CheckActionTask.Check(GData.g_PlayerData, aP);
                                if (result == DEFINE.RESULT.SUCCESS)
                                    TalvoviaTool.Send(aP);
                                else
                                    TalvoviaTool.SendNote(result);
                            });
                        }

                        var TechWnd = GeneralWnd<TechWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/TechWnd/TechWnd");
                        TechWnd.ObjShow(true);
                    }, true);
                };
                break;
            case 1003:
                QuestAction = delegate ()
                {
                    AudioManager.g_Self.PlaySound("manufacture");
                    // Same pattern again, for the make-item window and its unlock flag.
                    MainScreen.ChangeFocusWnd(delegate ()
                    {
                        // 趕快將鎖解開
                        if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.MAKE_UNLOCK) == false)
                        {
                            TeachWnd.Create(DEFINE.ALL_DEFINE.MAKE_TEACH_PIC, delegate ()
                            {
                                var aP = new SYRIVO.Network.Protocols.C2B_MakeUnlock();
                                var result = CheckActionTask.Check(GData.g_PlayerData, aP);
                                if (result == DEFINE.RESULT.SUCCESS)
                                    TalvoviaTool.Send(aP);
                                else
                                    TalvoviaTool.SendNote(result);
                            });
                        }

                        var MakeItemWnd = GeneralWnd<MakeItemWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MakeItemWnd/MakeItemWnd");
                        MakeItemWnd.ObjShow(true);
                    }, true);
                };
                break;
            default:
                break;
        }

        GameDataReader._TALK_.GetTalk(uTalkID).ForEach(r => m_TalkDatas.Enqueue(r));
        m_bNext = true;
    }

    protected override void Update()
    {
        base.Update();
        SetTalk();
    }

    private void SetTalk()
    {
        if (m_bNext == false)
            return;

        // aTalkData stays null when the queue is empty, and that null marks the end of the
        // conversation.
        GameDataReader._TALK_ aTalkData = null;
        if (m_TalkDatas.Count > 0)
            aTalkData = m_TalkDatas.Dequeue();

        if (aTalkData == null)
        {
            // Defaulting here means a caller that sets no callback still leaves the talk by
            // opening the default window.
            if (m_CallBack == null)
                m_CallBack = MainScreen.OpenDefaultWnd;

            if (QuestAction != null)
                QuestAction();

            // Every caller's callback destroys this window, so this branch runs once a conversation.
            m_CallBack();
        }
        else
        {
            // m_Side is cast directly to an index into m_PicSide, so the array needs a slot for
            // each of LEFT, MIDDLE and RIGHT at their enum values. The speaking slot gets
            // SetTalker and the talker position. For a left speaker the middle slot is hidden and
            // the right one is set as a non-talker; a right speaker gets the reverse. For a middle
            // speaker both sides are hidden.
            switch (aTalkData.m_Side)
            {
                case GameDataReader._TALK_.SIDE.LEFT:
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].SetTalker();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].SetTalkerPos();
                    // A row's own picture ID takes priority. An empty one means the portrait comes
                    // from the player's first-team soldier for the row's arms type.
                    if (aTalkData.m_pPicID != string.Empty)
                    {
                        m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].m_Sprite.LoadIcon("ResDATA/SOLDIER/", aTalkData.m_pPicID, "body");
                    }
                    else
                    {
                        var aSoldierData = GetMyTalkSoldierData(aTalkData);
                        m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].m_Sprite.LoadIcon("ResDATA/SOLDIER/", aSoldierData.pPicID, "body");
                    }
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].SetUnShow();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].SetUnTalkerPos();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].SetUnTalker();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].SetUnTalkerPos();
                    break;
                case GameDataReader._TALK_.SIDE.RIGHT:
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].SetUnTalker();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].SetUnTalkerPos();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].SetUnShow();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].SetUnTalkerPos();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].SetTalker();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].SetTalkerPos();
                    if (aTalkData.m_pPicID != string.Empty)
                    {
                        m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].m_Sprite.LoadIcon("ResDATA/SOLDIER/", aTalkData.m_pPicID, "body");
                    }
                    else
                    {
                        var aSoldierData = GetMyTalkSoldierData(aTalkData);
                        m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].m_Sprite.LoadIcon("ResDATA/SOLDIER/", aSoldierData.pPicID, "body");
                    }
                    break;
                case GameDataReader._TALK_.SIDE.MIDDLE:
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].SetUnShow();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.LEFT].SetUnTalkerPos();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].SetTalker();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].SetTalkerPos();
                    if (aTalkData.m_pPicID != string.Empty)
                    {
                        m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].m_Sprite.LoadIcon("ResDATA/SOLDIER/", aTalkData.m_pPicID, "body");
                    }
                    else
                    {
                        var aSoldierData = GetMyTalkSoldierData(aTalkData);
                        m_PicSide[(int)GameDataReader._TALK_.SIDE.MIDDLE].m_Sprite.LoadIcon("ResDATA/SOLDIER/", aSoldierData.pPicID, "body");
                    }
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].SetUnShow();
                    m_PicSide[(int)GameDataReader._TALK_.SIDE.RIGHT].SetUnTalkerPos();
                    break;
                default:
                    // Any other side value hides every slot and clears its sprite name, leaving a
                    // text-only line.
                    foreach (var aPS in m_PicSide)
                    {
                        aPS.SetUnShow();
                        aPS.SetUnTalkerPos();
                        aPS.m_Sprite.spriteName = string.Empty;
                    }
                    break;
            }

            // The name label changes only when the row gives a name or an arms type. A row with
            // neither keeps the previous speaker's name.
            if (aTalkData.m_pTalkName.Length > 0)
                m_TalkerName.text = aTalkData.m_pTalkName;
            else if (aTalkData.aArms != DEFINE.ARMS.NONE)
                m_TalkerName.text = GetMyTalkSoldierData(aTalkData).pName;

            // Row id 1 is a format string whose {0} receives the player's name. For example,
            // "Welcome, {0}" becomes "Welcome, Hero" for a player named Hero.
            if (aTalkData.id == 1)
                m_Comment.text = string.Format(aTalkData.m_pInfo, GData.g_PlayerData.Name);
            else
                m_Comment.text = aTalkData.m_pInfo;

            // An empty background field keeps whatever background was loaded before.
            if (aTalkData.m_pTalkBg != string.Empty)
                m_Bg.LoadIcon("ResDATA/BG/", aTalkData.m_pTalkBg, "bg");

            m_PreTalk = aTalkData;
        }

        // This runs in both branches, so after the final row the flag is down even though the
        // end-of-talk callbacks have already run.
        m_bNext = false;
    }

    /// <summary>
    /// Maps the row's arms type to a slot in the first team. aArms is 1-based, so aArms 3 reads
    /// lSoldierID[2]. The player's soldier record gives the table ID uXID, and the static soldier
    /// table row for that ID is returned, or null when the table has none.
    /// </summary>
    public GameDataReader._SOLDIERDATA_ GetMyTalkSoldierData(GameDataReader._TALK_ aTalkData)
    {
        var aTeam = GData.g_PlayerData.GetTeamDatas()[0];
        var aSoldierData = GData.g_PlayerData.GetSoldier(aTeam.lSoldierID[(int)aTalkData.aArms - 1]);
        var aSoldier = GameDataReader._SOLDIERDATA_.GetData(aSoldierData.uXID);
        if (aSoldier == null)
            return null;

        return aSoldier;
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        // Places the window at world z -3001 after the base setup, whereas TeachWnd and TechSubWnd
        // use local z values of -2600 and -2500.
        transform.position = new Vector3(0f, 0f, -3001f);
    }
}
