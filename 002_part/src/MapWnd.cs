/*
 * Builds and runs the map screen for one map group. The static nGroup picks a list of map objects
 * from _MAPSET_, and IniDatas turns each entry into a background, background effect, map-change
 * button, stage node or sub-window button, keeping every spawned object in m_GoCol so a rebuild
 * can destroy them. Change-map buttons and Return rebuild the same window with another group. A
 * sub-window button instead keeps the current window in g_OldSelf and opens a new MapWnd that
 * tweens in from the button. Clicking a stage node opens a StageInfoWnd, whose battle event checks
 * a battle request and then sends it.
 */
using UnityEngine;
using System.Collections.Generic;
using DEFINE;
using GameDataReader;
using SYRIVO.Network.Protocols;

public class MapWnd : GeneralWnd<MapWnd>
{
    /// <summary>
    /// Group whose map objects Ini builds. Return, change-map buttons and sub-window buttons
    /// overwrite it, and because it is static the value carries over from one window to the next.
    /// </summary>
    public static int nGroup = 1;

    #region KEEP SCENE
    /// <summary>
    /// Previous window, kept alive while a newly opened sub-window tweens in. It is destroyed when
    /// a later sub-window opens, when the position tween finishes, or in DestroyWnd.
    /// </summary>
    private static MapWnd g_OldSelf;

    #region REFERENCES
    /// <summary>
    /// Every object spawned by IniDatas, in spawn order. IniDatas destroys and empties it before
    /// building, and GetGoCol reads it by index.
    /// </summary>
    private List<GameObject> m_GoCol = new List<GameObject>();
    #endregion

    public static void DestroyWnd()
    {
        if (MapWnd.g_Self != null) MapWnd.g_Self.DestroySelf();
        if (MapWnd.g_OldSelf != null) MapWnd.g_OldSelf.DestroySelf();
    }
    #endregion

    #region DEFINE
    [Header("Prefabs")]
    public UISprite m_PrefabsMapWndBg;
    public UISprite m_PrefabsMapWndBgEff;
    public ChangeMapBtn m_PrefabsChangeMapBtn;
    public SubWndBtn m_PrefabsSubWndBtn;
    public StageObj m_PrefabsStageObj;
    public StageInfoWnd m_PrefabStageInfoWnd;

    /// <summary>
    /// Group that Return goes back to. Zero means the current list had no RETURN entry, so Return
    /// opens the main screen's default window instead.
    /// </summary>
    private int m_nReturnGroup = 0;

    /// <summary>
    /// Sub-window button clicked last, unselected when another sub-window button is clicked.
    /// </summary>
    private SubWndBtn m_Selector;

    [Header("Tween")]
    public TweenPosition m_TweenPosSelf;
    public TweenScale m_TweenScaleSelf;

    [Header("ShineLine")]
    public ShineLineObj shineLineObj;

    /// <summary>
    /// Both callbacks run at the end of every IniDatas, after all objects exist. A StageObj sets
    /// currentStageAction during the build, so its callback can find nodes listed after it. They
    /// stay set across rebuilds until replaced.
    /// </summary>
    private System.Action currentStageAction;
    private System.Action BigMapStageAction;
    #endregion

    #region INITIAL
    protected override void IniTransform()
    {
        // Puts the window at z -300, the same z the sub-window position tween ends at.
        transform.localPosition = new Vector3(0, 0, -300);
    }

    protected override void Ini()
    {
        base.Ini();

        List<MapObj> aMapObjs = null;
        _MAPSET_.m_MapObjs.TryGetValue(nGroup, out aMapObjs);

        ReturnBtn.Create(transform, Return, new Vector3(-444F, -239F, -1300F), true);

        IniDatas(aMapObjs);

        AudioManager.g_Self.PlayBGM("bgm_mapwnd");
    }

    private void Return()
    {
        StageInfoWnd.DestroyWnd();
        // A nonzero return group rebuilds this same window in place with that group and updates
        // the resource window's name check, instead of leaving the map.
        if (m_nReturnGroup != 0)
        {
            nGroup = m_nReturnGroup;
            List<MapObj> aMapObjs = null;
            _MAPSET_.m_MapObjs.TryGetValue(nGroup, out aMapObjs);
            IniDatas(aMapObjs);
            ResourcesWnd.g_Self.CheckWndName<MapWnd>(MapWnd.g_Self);
        }
        else
        {
            MainScreen.OpenDefaultWnd();
        }
    }

    public void setCurrentStageAction(System.Action act)
    {
        currentStageAction = act;
    }
    public void setBigMapStageAction(System.Action act)
    {
        BigMapStageAction = act;
    }

    private void IniDatas(List<MapObj> mapObjs)
    {
        // Reset first so that only a RETURN entry in the new list can set the return group.
        m_nReturnGroup = 0;

        // Both registries are static and refilled during the build. StageObj.SetData adds with
        // Dictionary.Add, which throws on a repeated ID, so they must be emptied before
        // rebuilding.
        StageObj.m_AllStageObjCol.Clear();
        SubWndBtn.m_AllSubWndBtnCol.Clear();

        // DestroyImmediate removes the old objects at once rather than at the end of the frame, so
        // they are gone before the new ones are created.
        foreach (var go in m_GoCol) DestroyImmediate(go);
        m_GoCol.Clear();

        // Collects the start of each background-effect drift, so all drifts begin together, 0.5
        // seconds after the build.
        System.Action act = null;
        foreach (var obj in mapObjs)
        {
            switch (obj.m_Type)
            {
                case MAP_OBJ_TYPE.BG:
                    {
                        MapObjBg bg = obj as MapObjBg;
                        UISprite bgSprite = Instantiate(m_PrefabsMapWndBg) as UISprite;
                        bgSprite.transform.parent = transform;
                        // The z values set the layering: backgrounds at 0, effects at -10, buttons
                        // at -30, stage nodes at -100.
                        bgSprite.transform.localPosition = new Vector3(bg.m_x, bg.m_y, 0);
                        bgSprite.transform.localScale = Vector3.one;
                        bgSprite.LoadIcon("ResDATA/BG/", bg.m_pPicID, "bg", true);
                        // Each BG entry also sets the shine line sprite, so with several BG
                        // entries the last one wins.
                        shineLineObj.LineUI.spriteName = bg.m_pLinePicID;
                        m_GoCol.Add(bgSprite.gameObject);
                    }
                    break;
                case MAP_OBJ_TYPE.BGEFF:
                    {
                        MapObjBgEff bg = obj as MapObjBgEff;
                        UISprite bgSprite = Instantiate(m_PrefabsMapWndBgEff) as UISprite;
                        bgSprite.transform.parent = transform;
                        Vector3 vFrom = new Vector3(bg.m_x, bg.m_y, -10);
                        bgSprite.transform.localPosition = vFrom;
                        bgSprite.LoadIcon("ResDATA/BG/", bg.m_pPicID, "bg", true);
                        bgSprite.transform.localScale = Vector3.one;

                        TweenPosition tween = bgSprite.GetComponent<TweenPosition>();
                        act += delegate()
                        {
                            // Drifts the effect by (-10, 10) from its start over 0.5 seconds, e.g.
                            // from (200, 100) to (190, 110).
                            if (tween != null) tween.SetByTime(vFrom, vFrom + new Vector3(-10, 10, 0), 0.5F, null);
                        };

                        m_GoCol.Add(bgSprite.gameObject);
                    }
                    break;

                case MAP_OBJ_TYPE.CHANGEMAPBTN:
                    {
                        MapObjChangeMap obj_change = obj as MapObjChangeMap;
                        var changeMapObj = Instantiate(m_PrefabsChangeMapBtn) as ChangeMapBtn;
                        {
                            changeMapObj.transform.parent = transform;
                            changeMapObj.transform.localPosition = new Vector3(obj_change.m_x, obj_change.m_y, -30);
                            changeMapObj.transform.localScale = Vector3.one;
                        }
                        changeMapObj.m_Text.text = obj_change.m_pString;
                        // Button sprites are set only after the atlas loads. The button for the
                        // map already shown uses the pressed sprite in every state.
                        changeMapObj.m_Sprite.LoadIcon("ResDATA/ATLAS/", obj_change.m_pPicID, obj_change.m_pNormalSprite, delegate()
                        {
                            if (obj_change.m_bCurrentPosition == false)
                            {
                                changeMapObj.m_Button.normalSprite = obj_change.m_pNormalSprite;
                                changeMapObj.m_Button.hoverSprite = obj_change.m_pNormalSprite;
                                changeMapObj.m_Button.pressedSprite = obj_change.m_pPressSprite;
                                changeMapObj.m_Button.disabledSprite = obj_change.m_pNormalSprite;
                            }
                            else
                            {
                                changeMapObj.m_Button.normalSprite = obj_change.m_pPressSprite;
                                changeMapObj.m_Button.hoverSprite = obj_change.m_pPressSprite;
                                changeMapObj.m_Button.pressedSprite = obj_change.m_pPressSprite;
                                changeMapObj.m_Button.disabledSprite = obj_change.m_pPressSprite;
                            }
                        }, false);
                        // Only buttons for other maps get a click handler. It switches nGroup and
                        // rebuilds this same window with that group.
                        if (!obj_change.m_bCurrentPosition)
                        {
                            changeMapObj.m_Event += delegate()
                            {
                                MapWnd.nGroup = obj_change.m_nGroup;
                                List<MapObj> mapObjs_2 = null;
                                _MAPSET_.m_MapObjs.TryGetValue(obj_change.m_nGroup, out mapObjs_2);
                                IniDatas(mapObjs_2);
                            };
                        }
                        changeMapObj.ObjShow(true);
                        m_GoCol.Add(changeMapObj.gameObject);
                    }
                    break;

                case MAP_OBJ_TYPE.STAGEOBJ:
                    {
                        MapObjStageObj obj_stage = obj as MapObjStageObj;

                        List<System.DayOfWeek> daysOfWeek = obj_stage.m_ShowDay;
                        // The node appears only on the days listed in m_ShowDay, judged by the day
                        // of week of the player data's time. The continue skips straight to the
                        // next map entry.
                        System.DateTime dt = GData.g_PlayerData.GetTime();

                        if (daysOfWeek.Contains(dt.DayOfWeek) == false) continue;

                        {
                            StageObj addObj = Instantiate(m_PrefabsStageObj) as StageObj;
                            {
                                addObj.transform.parent = transform;
                                addObj.transform.localPosition = new Vector3(obj_stage.m_x, obj_stage.m_y, -100);
                                addObj.transform.localScale = Vector3.one;
                            }
                            {
                                // The click passes both the map object ID, later sent as the
                                // battle key, and the stage ID, used for the info display.
                                addObj.m_Event += delegate()
                                {
                                    AudioManager.g_Self.PlaySound("general_click");
                                    ShowStageInfo(obj_stage.m_ID, obj_stage.m_uStageID);
                                };
                            }
                            addObj.ObjShow(true);
                            addObj.SetData(obj_stage);

                            m_GoCol.Add(addObj.gameObject);
                        }
                    }
                    break;

                case MAP_OBJ_TYPE.SUBWNDBTN:
                    {
                        MapObjSubWndBtn obj_subWnd = obj as MapObjSubWndBtn;

                        // A sub-window button is skipped when today is not a shown day, when it is
                        // the battle-test button and the account's battle-test flag is set, or
                        // when its prerequisite stages are not passed.
                        if (obj_subWnd.m_ShowDay.Contains(GData.g_PlayerData.GetTime().DayOfWeek) == false)
                        {
                            break;
                        }

                        //Hide Button if clear stage.
                        if (obj_subWnd.m_uClearStage == (uint)STAGE.BATTLE_TEST && TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)ACCOUNT_FLAG.BATTLE_TEST))
                        {
                            break;
                        }

                        if ((obj_subWnd.m_uPreStage.Length > 0) && !GData.g_PlayerData.IsStagePass(obj_subWnd.m_uPreStage))
                        {
                            break;
                        }

                        {
                            SubWndBtn addObj = Instantiate(m_PrefabsSubWndBtn) as SubWndBtn;
                            {
                                addObj.transform.parent = transform;
                                addObj.transform.localPosition = new Vector3(obj_subWnd.m_x, obj_subWnd.m_y, -30);
                                addObj.transform.localScale = Vector3.one;
                            }
                            addObj.SetData(obj_subWnd);
                            addObj.m_Event += delegate()
                            {
                                // Moves the selection from the previously clicked button to this
                                // one.
                                if (m_Selector != null) m_Selector.UnSelect();
                                AudioManager.g_Self.PlaySound("general_click");
                                m_Selector = addObj;
                                m_Selector.Select();

                                // The clicked button is hidden in the window that is about to
                                // become g_OldSelf.
                                addObj.gameObject.SetActive(false);

                                // Only one old window is kept: any older one is destroyed before
                                // the current window takes its place and is moved to the center.
                                if (MapWnd.g_OldSelf != null) MapWnd.g_OldSelf.DestroySelf();
                                MapWnd.g_OldSelf = MapWnd.g_Self;

                                MapWnd.g_OldSelf.transform.localPosition = Vector3.zero;
                                // g_Self is cleared before Create, and Create then sets it to the
                                // new window that the following lines configure.
                                MapWnd.g_Self = null;
                                MapWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MapWnd/MapWnd");

                                MapWnd.nGroup = obj_subWnd.m_nGroup;

                                // Starts at zero scale, and the scale tween below then runs it
                                // from m_fSubWndDefaultSize up to 1.
                                MapWnd.g_Self.transform.localScale = new Vector3(0F, 0F, 1F);
                                MapWnd.g_Self.ObjShow(true);

                                // The new window moves from the clicked button's position to the
                                // center with duration 0. When that finishes, the old window is
                                // destroyed.
                                MapWnd.g_Self.m_TweenPosSelf.SetByTime(new Vector3(obj_subWnd.m_x, obj_subWnd.m_y, -300), new Vector3(0, 0, -300), 0F, delegate()
                                {
                                    if (MapWnd.g_OldSelf != null) MapWnd.g_OldSelf.DestroySelf();
                                });

                                MapWnd.g_Self.m_TweenScaleSelf.SetByTime(new Vector3(obj_subWnd.m_fSubWndDefaultSize, obj_subWnd.m_fSubWndDefaultSize, 1F), Vector3.one, 0F, null);

                                ResourcesWnd.g_Self.SetWndName(obj_subWnd.m_pString);
                            };
                            addObj.ObjShow(true);
                            m_GoCol.Add(addObj.gameObject);
                        }
                    }
                    break;

                case MAP_OBJ_TYPE.RETURN:
                    Return obj_return = obj as Return;
                    // RETURN entries spawn nothing; they only record the group that Return goes
                    // back to.
                    m_nReturnGroup = obj_return.m_nReturnID;
                    break;
            }
        }

        if (act != null)
        {
            // The Countdown attached to this window runs all collected drift starts after 0.5
            // seconds.
            Countdown.Set(gameObject, 0.5F, act, null);
        }

        if (currentStageAction != null)
            currentStageAction();

        if (BigMapStageAction != null)
            BigMapStageAction();
    }

    private void ShowStageInfo(uint uStageObjXid, uint uStageXid)
    {
        // Only one info window exists at a time, so the previous one is destroyed first.
        StageInfoWnd.DestroyWnd();
        StageInfoWnd addWnd = StageInfoWnd.Create(transform, m_PrefabStageInfoWnd);
        addWnd.SetData(uStageXid);
        addWnd.m_BattleEvent += delegate()
        {
            C2B_CreateBattle packet = new C2B_CreateBattle();
            packet.uKey = uStageObjXid;
            packet.GetSetSourceType = C2B_CreateBattle.SOURCE_TYPE.MAP;
            // The request is checked locally before sending. Success shows a loading window and
            // sends it, lack of team energy opens ApWnd with strings 342 and 343, and any other
            // result goes to SendNote.
            RESULT result = CheckActionTask.Check(GData.g_PlayerData, packet);
            if (result == RESULT.SUCCESS)
            {
                LoadingWnd.Create(transform, "ResGUI/LoadingWnd/LoadingWnd");
                LoadingWnd.g_Self.ObjShow(true);
                TalvoviaTool.Send(packet);
            }
            else if (result == RESULT.ERR_LACK_TEAM_ENERGY_POINT)
            {
                ApWnd.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ApWnd/ApWnd");
                ApWnd.g_Self.SetData(_STRINGDATA_.GetString(342), _STRINGDATA_.GetString(343));
                ApWnd.g_Self.ObjShow(true);
            }
            else TalvoviaTool.SendNote(result);
        };
        addWnd.ObjShow(true);
    }
    #endregion

    public GameObject GetGoCol(int num)
    {
        // Returns null when num is past the end. Indices follow spawn order, which skips filtered
        // and RETURN entries, so they need not match positions in the map list.
        if (num < m_GoCol.Count)
        {
            return m_GoCol[num];
        }

        return null;
    }
}
