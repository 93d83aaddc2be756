/*
 * Runs the battle screen: Ini builds a BattleCalculate from the stage id, the two seeds and either
 * the test mech IDs or the player's mechs and team, and subscribes this window's handlers to its
 * events. Update then advances the calculator each frame, but only once m_bStartBattle is set. The
 * calculator calls back to lay out the background, spawn mechs, unit slots and soldier units,
 * refresh the GO gauge, the timer and the pause and auto state, and log actions into m_Record.
 * When the battle ends, the record goes into m_Send, and after 2.5 s Update resends it every 10 s
 * until ShowReport clears the flag.
 */
using SYRIVO.Network.Protocols;
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class BattleWnd : GeneralWnd<BattleWnd> {
  /// <summary>
  /// Width of the minimap in the same units as the background. IniBg derives m_fProportionalScale
  /// and the minimap box width from it.
  /// </summary>
  const float m_MapDisX = 500;
  SoldierUnit m_SoldierUnit;
  public Transform m_ParticalTransform;

  public UIGrid m_UnitsGrid;

  public Transform m_BgTransform;

  public Transform m_UnitTransform;
  public GameObject m_DragCollider;

  public GameObject m_GoBtnTransform;
  public GameObject m_GoEventBtn;

  public UILabel m_GO;
  public UILabel m_MaxGo;
  public UILabel m_NextNeedGO;
  GameDataReader._STAGE_ m_StageData;

  public UISprite m_GoSprite;
  public GameObject[] m_GoLvObjs;
  ParticleSystem m_GoPreEff;

  public UISprite m_PauseBtn;
  public UILabel m_BattleTimeLable;

  public UISprite m_MapBox;
  public GameObject m_DragMapBox;
  public GameObject m_MapEventBtn;
  public Transform m_ArrowPos;

  public Transform m_CutInTrasform;

  public Transform m_DamageTrasform;

  /// <summary>
  /// Clamp range for the background's local x. IniBg sets the minimum, and the maximum stays at its
  /// default of 0 here.
  /// </summary>
  float m_DragMinX, m_DragMaxX;

  public TweenAlpha m_ShockSprite;
  public TweenPosition m_ShockPos;

  public BossHPObj bossHPObj;

  bool bOpenBGM;
  bool bOpenSound;
  bool bOpenParticle;

  bool resetShock;

  /// <summary>
  /// Ratio of the total background width to m_MapDisX. Dividing a background x by it gives the
  /// matching minimap x, and multiplying reverses that.
  /// </summary>
  [HideInInspector]
  public float m_fProportionalScale;
  List<EnemyCreateData> m_EnemyCreateDatas;

  [HideInInspector]
  public uint m_uKey;
  [HideInInspector]
  public long m_lKey;
  [HideInInspector]
  public uint m_uStageID;
  [HideInInspector]
  public int m_nSeedA;
  [HideInInspector]
  public int m_nSeedB;

  BattleCalculate m_BattleCalculate;
  /// <summary>
  /// Unit slots in creation order, including empty ones, so GetUniObj indexes match slot positions.
  /// </summary>
  List<UnitObj> m_Units = new List<UnitObj>();
  /// <summary>
  /// A single request object serves both the quit path and the finish path. Ini stores lKey in it
  /// last.
  /// </summary>
  C2B_FinishBattle m_Send = new C2B_FinishBattle();
  List<BattleRecord> m_Record = new List<BattleRecord>();
  bool m_IsSendResult;
  /// <summary>
  /// Time.time after which Update may send m_Send again.
  /// </summary>
  float m_NextSendProtocolTime;

  [HideInInspector]
  public bool m_bStartBattle;
  string[] pSound_GameStart= new string[]
  {
      "gamestart_jp1",
      "gamestart_en1",
      "gamestart_en2",
  };
  bool m_StartParticleDone;

  public GameObject m_PauseWnd;
  public Transform m_PauseGrid;
  public GameObject m_QuitBattleBtn;
  public GameObject m_PauseBtn2;
  public GameObject m_PauseBtn3;

  public UISprite m_AutoBtn;

  bool m_IsShock;

  /// <summary>
  /// Reads m_uStageID, m_nSeedA, m_nSeedB, m_uKey and m_lKey, so these must already hold their
  /// values when Ini runs.
  /// </summary>
  protected override void Ini() {
    base.Ini();

    GeneralWnd<AudioManager>.g_Self.PlayBGM("fight");



    m_IsShock = false;

    // Load returns true when the key is missing, so each setting starts out on. Each toggle flips
    // its flag and persists it before acting.
    bOpenBGM = Load("bOpenBGM");
    SettingObj.Create(m_PauseGrid.transform, "091", "092", GameDataReader._STRINGDATA_.GetString(106), bOpenBGM, () => {
      bOpenBGM = !bOpenBGM;
      Save("bOpenBGM", bOpenBGM);
      GeneralWnd<AudioManager>.g_Self.PlayBGM("fight");
    });
    bOpenSound = Load("bOpenSound");
    SettingObj.Create(m_PauseGrid.transform, "093", "094", GameDataReader._STRINGDATA_.GetString(107), bOpenSound, () => {
      bOpenSound = !bOpenSound;
      Save("bOpenSound", bOpenSound);
      GeneralWnd<AudioManager>.g_Self.PlaySound("1");
    });
    bOpenParticle = Load("bOpenParticle");
    SettingObj.Create(m_PauseGrid.transform, "256", "257", GameDataReader._STRINGDATA_.GetString(382), bOpenParticle, () => {
      bOpenParticle = !bOpenParticle;
      Save("bOpenParticle", bOpenParticle);
    });
    m_PauseWnd.SetActive(false);

    uint[] mechIDs;
    // A test battle starts at once and needs at least five BattleIDs entries. Otherwise each mech
    // in use contributes uXid + uLv, for example 1000 + 3 gives 1003.
    if (GeneralWnd<GameMainObj>.g_Self.IsTestBattle) {
      m_bStartBattle = true;

      mechIDs = new uint[] {(uint)GeneralWnd<GameMainObj>.g_Self.BattleIDs[0], 
      (uint)GeneralWnd<GameMainObj>.g_Self.BattleIDs[1],
      (uint)GeneralWnd<GameMainObj>.g_Self.BattleIDs[2],
      (uint)GeneralWnd<GameMainObj>.g_Self.BattleIDs[3],
      (uint)GeneralWnd<GameMainObj>.g_Self.BattleIDs[4]};
    }
    else {
      mechIDs = GData.g_PlayerData.m_UseingMechs.Select(tar => new { tar, mech = GData.g_PlayerData.GetMech(tar.Value) }).Select(a => a.mech.uXid + a.mech.uLv).ToArray();
    }

    var soldierCalculates = new List<SoldierCalculate>();
    // Soldier data comes from the first three slots of team 0. The BATTLE_TEST stage uses the
    // beginner equipment for each slot instead of the team's gear. A test battle passes an empty
    // list.
    if (!GeneralWnd<GameMainObj>.g_Self.IsTestBattle) {
      var stageData = GameDataReader.XmlData<uint, GameDataReader._STAGE_>.GetData(m_uStageID);
      var team = GData.g_PlayerData.GetTeam(0);
      if (m_uStageID != (uint)DEFINE.STAGE.BATTLE_TEST) {
        for (int i = 0; i < 3; i++) {
          soldierCalculates.Add(new SoldierCalculate(GData.g_PlayerData, team.lSoldierID[i], team.lAFSID[i], team.lSystemID[i], team.lEngineID[i], team.lWeaponID[i], team.lArmorID[i], GData.g_PlayerData.m_TechEff, stageData.eTerrain));
        }
      }
      else {
        for (int i = 0; i < 3; i++) {
          soldierCalculates.Add(new SoldierCalculate(GData.g_PlayerData, team.lSoldierID[i], DEFINE.ALL_DEFINE.BEGINER_EQUIP[i]));
        }
      }

    }

    // Only the mech attack, defence and HP tech effects go to the calculator as a separate
    // dictionary. The player stats are passed to IniData instead.
    var mechTechEff = GData.g_PlayerData.m_TechEff.Where(tar => tar.Key == DEFINE.TECH_TYPE.ADD_MECH_ATK || tar.Key == DEFINE.TECH_TYPE.ADD_MECH_DEF || tar.Key == DEFINE.TECH_TYPE.ADD_MECH_HP).ToDictionary(r => r.Key, r => r.Value);

    m_BattleCalculate = new BattleCalculate(
      m_uStageID,
      m_nSeedA,
      m_nSeedB,
      !GeneralWnd<GameMainObj>.g_Self.IsTestBattle,
      mechTechEff
      );
    // The handlers are attached before IniData, because any of these events raised during IniData
    // would otherwise reach no handler.
    m_BattleCalculate.m_IniBgEvent += IniBg;
    m_BattleCalculate.m_CreateMechEvent += CreateMech;

    // In the BATTLE_TEST stage the Pause handler is never attached, so m_PauseWnd does not open
    // there, even though m_PauseBtn2 and m_PauseBtn3 still call Pause.
    if (m_uStageID != (uint)DEFINE.STAGE.BATTLE_TEST) { m_BattleCalculate.m_PauseEvent += Pause; }

    m_BattleCalculate.m_UpdateGoEvent += UpdateGo;
    m_BattleCalculate.m_IniUnitEvent += IniUnit;
    m_BattleCalculate.m_CountDownEvent += UpdateBattleTime;
    m_BattleCalculate.m_UpdateMaxGoEvent += UpdateMaxGo;
    m_BattleCalculate.m_AutoEvent += Auto;
    m_BattleCalculate.m_GCEvent += GC;
    m_BattleCalculate.m_FinishBattleEvent += FinishBattle;
    m_BattleCalculate.m_CreateDefaultAFS += CreateDefaultAFS;

    m_BattleCalculate.m_RecordEvent += RecordAction;
    m_BattleCalculate.IniData(
      mechIDs,
      soldierCalculates,
      GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE.UNIT_COOLDOWN],
      GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE.PLAYER_ATK],
      GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE.PLAYER_DEF],
      GData.g_PlayerData.m_TechEff[DEFINE.TECH_TYPE.PLAYER_HP]
      );

    UIEventListener.Get(m_DragCollider).onDrag = (go, v2) => {
      Drag(v2);
    };
    UIEventListener.Get(m_MapEventBtn).onClick = (go) => {
      MoveMap();
    };
    UIEventListener.Get(m_GoEventBtn).onClick = (go) => {
      m_BattleCalculate.PreLvUpGo();
    };


    if (m_uStageID != (uint)DEFINE.STAGE.BATTLE_TEST) {
      UIEventListener.Get(m_PauseBtn.gameObject).onClick = (go) => {
        m_BattleCalculate.Pause();
      };
    }
    if (m_uStageID != (uint)DEFINE.STAGE.BATTLE_TEST) {
      UIEventListener.Get(m_AutoBtn.gameObject).onClick = (go) => {
        m_BattleCalculate.Auto();
      };
    }

    UIEventListener.Get(m_PauseBtn2).onClick = (go) => {
      m_BattleCalculate.Pause();
    };
    UIEventListener.Get(m_PauseBtn3).onClick = (go) => {
      m_BattleCalculate.Pause();
    };
    // After the player confirms, sends m_Send with bIsQuit set right away, then returns to the
    // map. The stage's map entry under m_uKey gives the sub-window button, and that button's
    // string becomes the window name.
    UIEventListener.Get(m_QuitBattleBtn).onClick = (go) => {
      YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString(210), () => {
        m_Send.bIsQuit = true;
        TalvoviaTool.Send(m_Send);

        MainScreen.ChangeFocusWnd(() => {
          GeneralWnd<ResourcesWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ResourcesWnd/ResourcesWnd");
          GeneralWnd<ResourcesWnd>.g_Self.ObjShow(true);
          GeneralWnd<ResourcesWnd>.g_Self.CheckTopInfoType(false);

          GeneralWnd<MapWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MapWnd/MapWnd");
          GeneralWnd<MapWnd>.g_Self.ObjShow(true);
          var mapObj = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(m_uKey).m_Self as GameDataReader.MapObjStageObj;
          var mapObjSubWnd = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(mapObj.m_SubWndBtnID).m_Self as GameDataReader.MapObjSubWndBtn;
          var mapData = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(m_uKey);
          MapWnd.nGroup = mapData.nGroup;
          GeneralWnd<ResourcesWnd>.g_Self.SetWndName(mapObjSubWnd.m_pString);
        }, true);
      }, null, "general_click");

    };



    // Copied last so that both the quit send and the finish send carry the key.
    m_Send.lKey = m_lKey;
  }

  protected override void Start() {
    base.Start();
    // The integer overload of Random.Range excludes the upper bound, so one of the three names is
    // picked.
    int nSoundIndex = UnityEngine.Random.Range(0, pSound_GameStart.Length);
    GeneralWnd<AudioManager>.g_Self.PlaySound(pSound_GameStart[nSoundIndex]);
  }

  /// <summary>
  /// Stores the action type as a byte, in frame order of arrival. FinishBattle then snapshots these
  /// records.
  /// </summary>
  void RecordAction(int nFrame, BattleCalculate.BATTLE_ACTION eBattleAction, long lValue) {
    var br = new BattleRecord();
    br.nFrame = nFrame;
    br.cActionType = (byte)eBattleAction;
    br.lValue = lValue;
    m_Record.Add(br);
  }

  /// <summary>
  /// Wires a soldier unit both ways: status events drive its bars and cut-in, and its cast event
  /// calls back into TryCastSoldierSkill. The unit whose soldier ID is "2" is kept for
  /// GetSoldierUnit. If several match, the last one wins, and if none match it stays null.
  /// </summary>
  void CreateDefaultAFS(MechStatus mechStatus) {
    var s = GeneralObj.CreateObj<SoldierUnit>(transform, ObjectReferences.g_SoldierUnitObj);
    s.SetData(mechStatus.m_eArms, mechStatus.m_pSoldierID, mechStatus.m_pSpineID, mechStatus.m_pSoldierSkillName);
    s.ObjShow(true);
    mechStatus.m_ShowDead += s.EndUpdateCDBar;
    mechStatus.m_UpdateHp += s.UpdateBar;
    mechStatus.m_UpdateSoldierSkillCD += s.UpdateCDBar;
    mechStatus.m_CastSoldierSkillAction += s.SkillCutIn;
    s.m_CastSkillEvent += mechStatus.TryCastSoldierSkill;

    mechStatus.m_RecordEvent += RecordAction;

    if (mechStatus.m_pSoldierID == "2") { m_SoldierUnit = s; }
  }

  void FinishBattle(bool bIsWin) {
    Debug.Log("nFrame : " + m_BattleCalculate.m_nFrame);
    m_Send.bIsWin = bIsWin;
    // ToArray takes a snapshot, so actions recorded after this call are not sent.
    m_Send.record = m_Record.ToArray();

    // Update starts sending only after this 2.5 s delay sets m_IsSendResult.
    Countdown.Set(gameObject, 2.5f, () => {
      m_IsSendResult = true;
    });
  }

  public void ShowReport(B2C_FinishBattle report) {
    // Clearing the flag stops the repeated sends in Update.
    m_IsSendResult = false;

  }

  void GC() {

    System.GC.Collect();
    Resources.UnloadUnusedAssets();
  }

  void UpdateBattleTime(float fTime) {
    // The int cast truncates, so 59.9 shows as "59".
    m_BattleTimeLable.text = ((int)fTime).ToString();
  }
  /// <summary>
  /// A null create data gives an empty slot. The slot is still added, so later indexes stay
  /// aligned.
  /// </summary>
  void IniUnit(UnitCreateData unitCreateData) {
    var unit = GeneralObj.CreateObj<UnitObj>(m_UnitsGrid.transform, ObjectReferences.g_UnitObj);
    unit.ObjShow(true);
    if (unitCreateData != null) {
      unit.SetData(unitCreateData.m_UnitData);
      unitCreateData.m_Update += unit.OnUpdate;
      UIEventListener.Get(unit.m_EventBtn).onClick = (go) => {

        unitCreateData.PreCreateUnit();
      };
    }
    else {
      unit.SetEmpty();
    }
    m_Units.Add(unit);
  }

  public void CreateMech(MechStatus mechStatus, GameDataReader._SPINE_ mech, long lSoldier = 0) {
    var m = GeneralObj.CreateObj<Mech>(m_UnitTransform, ObjectReferences.g_Mech);
    var eff = GameDataReader.XmlData<uint, GameDataReader._SKILLPIC_>.GetData(mech.uEff);
    var p = mechStatus.m_Pos;

    // The spawn effect is skipped while the window is inactive in the hierarchy, but the mech is
    // still created and placed.
    if (gameObject.activeInHierarchy) {
      ParticlePlayer.PlayEff(GeneralWnd<BattleWnd>.g_Self, m_ParticalTransform, eff.m_TargetPicData, mechStatus.m_IsLeft, new Vector3(p.x, p.y, p.z), new Vector3(p.x, p.y, p.z));
    }

    m.SetStatus(mechStatus, mech, lSoldier);
    m.ObjShow(true);

    m.SetPos(p.x, p.y, p.z);
  }
  public void BeginerDrag(float speed) {
    // The speed is per second, and scaling by deltaTime turns it into this frame's offset.
    Drag(new Vector2(speed * Time.deltaTime, 0));
  }
  /// <summary>
  /// Clamps the background x to the drag range, then moves the minimap box to -x / scale. With
  /// three tiles the scale is 3069 / 500 = 6.138, so a background x of -1023 puts the box at about
  /// 166.7.
  /// </summary>
  void Drag(Vector2 v2) {
    var v3 = m_BgTransform.localPosition;
    var tarX = v3.x + v2.x;
    if (tarX > m_DragMaxX) {
      tarX = m_DragMaxX;
    }
    else if (tarX < m_DragMinX) {
      tarX = m_DragMinX;
    }
    m_BgTransform.localPosition = new Vector3(tarX, v3.y, v3.z);
    m_DragMapBox.transform.localPosition = new Vector3(-(tarX / m_fProportionalScale), 243, -30);
  }

  void MoveMap() {
    var pos = GeneralWnd<GameMainObj>.g_Self.m_MainCamera.ScreenToWorldPoint(Input.mousePosition);
    // Shifts the click point by 232 - width / 2, the same offset IniBg uses to place the arrow.
    pos.x += 232 - m_MapBox.width / 2;
    // The minimap range is the inverse of Drag's mapping. With three tiles it runs from 0 to 2046
    // / 6.138, about 333.3.
    var tarMaxX = -m_DragMinX / m_fProportionalScale;
    var tarMinX = -m_DragMaxX / m_fProportionalScale;
    if (pos.x > tarMaxX) {
      pos.x = tarMaxX;
    }
    else if (pos.x < tarMinX) {
      pos.x = tarMinX;
    }
    var v3 = m_BgTransform.localPosition;
    m_DragMapBox.transform.localPosition = new Vector3(pos.x, 243, -30);
    // Applies the inverse scaling, so the background ends up where Drag would have placed it for
    // this box position.
    m_BgTransform.localPosition = new Vector3(-pos.x * m_fProportionalScale, v3.y, v3.z);
  }

  void Auto(bool bAuto) {
    m_AutoBtn.spriteName = bAuto ? "208" : "207";
  }


  /// <summary>
  /// Only updates the UI; the calculator's own pause state is changed through
  /// m_BattleCalculate.Pause.
  /// </summary>
  void Pause(bool bPause) {
    m_PauseWnd.SetActive(bPause);
    m_PauseBtn.spriteName = bPause ? "107" : "106";
  }
  /// <summary>
  /// Used by scripted steps to drive the calculator directly, without going through the buttons.
  /// </summary>
  public void BeginerPause() {
    m_BattleCalculate.Pause();
  }
  public void BeginerPreLvUpGo() {
    m_BattleCalculate.PreLvUpGo();
  }

  public float BattleTime {
    get { return m_BattleCalculate.m_Battletime; }
  }


  public bool Get_bOpenParticle() {
    return bOpenParticle;
  }

  void UpdateGo(float fNow, float fMax) {
    // Shows only the current value followed by "/", since m_MaxGo holds the maximum. fMax should
    // be nonzero for the fill amount.
    m_GO.text = ((int)(fNow)).ToString() + "/";

    m_GoSprite.fillAmount = fNow / fMax;

    // Keeps at most one ready effect: it is created when PreLvUpGoCheck turns true and destroyed
    // when it turns false.
    if (!m_BattleCalculate.PreLvUpGoCheck() && m_GoPreEff != null) {
      UnityEngine.Object.Destroy(m_GoPreEff.gameObject);
    }
    else if (m_BattleCalculate.PreLvUpGoCheck() && m_GoPreEff == null) {
      m_GoPreEff = ParticlePlayer.PlayEffect("20026", m_GoEventBtn.transform, new Vector3(0, -9, -10));
    }

  }
  void UpdateMaxGo(float fLv, float fMaxGo) {
    m_MaxGo.text = fMaxGo.ToString();
    // The next cost is fLv * GetGOValue() * 0.8. For example, level 2 with a value of 100 shows
    // 160.
    m_NextNeedGO.text = ((fLv) * m_BattleCalculate.GetGOValue() * 0.8f).ToString();


    // Lights the first fLv of six level markers, so m_GoLvObjs needs at least six entries. At
    // level 2, indices 0 and 1 are lit.
    for (int i = 0; i < 6; i++) {
      m_GoLvObjs[i].SetActive(fLv > i);
    }
    if (m_GoPreEff != null) {
      UnityEngine.Object.Destroy(m_GoPreEff.gameObject);
    }

    // The sound and burst effect are skipped while m_bIni is false.
    if (m_bIni) {
      GeneralWnd<AudioManager>.g_Self.PlaySound("BattleBtn01");
      GeneralWnd<BattleWnd>.g_Self.StartCoroutine(ParticlePlayer.PlayEff("20027", m_GoEventBtn.transform, new Vector3(0, -9, -10), true, null, true));
    }
  }




  protected override void Update() {
    // Nothing runs, not even the calculator, until m_bStartBattle is set.
    if (m_bStartBattle) {
      if (!m_StartParticleDone) {
        StartCoroutine(ParticlePlayer.PlayEff("20001", m_ParticalTransform, new Vector3(0, 0, -1000), false, null, true));
        m_StartParticleDone = true;
      }
      m_BattleCalculate.Update(Time.deltaTime);

      if (m_IsSendResult) {
        var nowTime = Time.time;
        if (nowTime > m_NextSendProtocolTime) {

          TalvoviaTool.Send(m_Send);
          // A win on a stage that is not yet in m_StageDatas flags the first-clear animation. This
          // check repeats with every resend.
          if (m_Send.bIsWin) {
            if (!GData.g_PlayerData.m_StageDatas.ContainsKey(m_uStageID)) {

              GData.g_PlayerData.GetAccountData.bFirstStageAnim = true;
            }
          }
          // While no report arrives, the result is resent every 10 s.
          m_NextSendProtocolTime = nowTime + 10;
        }
      }
    }
  }

  /// <summary>
  /// Lays the background tiles 1023 apart and sets the drag minimum so the last tile can reach the
  /// origin. Three tiles give -2046, and a single tile gives 0.
  /// </summary>
  void IniBg(GameDataReader._STAGE_ stageData) {
    m_DragMinX = -(stageData.pPics.Count - 1) * 1023;
    for (var i = 0; i < stageData.pPics.Count; i++) {
      var go = new GameObject();
      var sp = go.AddComponent<UISprite>();
      sp.LoadIcon("ResDATA/BG/", stageData.pPics[i], "bg");
      go.transform.parent = m_BgTransform;
      go.transform.localPosition = new Vector3(i * 1023, 0, 0);
    }
    // With three tiles the total width is 0 + 2046 + 1023 = 3069, so the box is (int)(500 / 3069 *
    // 1023) = 166 wide.
    m_MapBox.width = (int)(m_MapDisX / (-m_DragMinX + 1023) * 1023);
    m_ArrowPos.localPosition = new Vector3(m_MapBox.width / 2 - 232, 0, 0);

    m_fProportionalScale = (m_DragMaxX - m_DragMinX + 1023) / m_MapDisX;
  }

  public UnitObj GetUniObj(int num)
  {
      return m_Units[num];
  }

  public SoldierUnit GetSoldierUnit {
    get { return m_SoldierUnit; }
  }

  /// <summary>
  /// Runs a shake as a chain of tweens that alternates diagonal ±16 offsets with shrinking scale,
  /// for 0.039 + 6 * 0.08 + 0.04 = 0.559 s in total. A call made while a shake is running only sets
  /// resetShock, and the next step then restarts the chain from the beginning.
  /// </summary>
  public void Shock() {
    if (m_IsShock) {
      resetShock = true;
      return;
    }

    m_IsShock = true;

    var pos1 = new Vector3(0, 0, 0);
    var pos2 = pos1 + new Vector3(16, 16, 0);
    var pos3 = pos1 - new Vector3(16, 16, 0);

    m_ShockSprite.SetByTime(0, 1, 0);
    m_ShockSprite.gameObject.SetActive(true);

    m_ShockPos.SetByTime(pos1, pos2, 0.039f, () => {
      if (ShockAgain()) { return; }
      m_ShockPos.SetByTime(pos2, pos3 * 0.85f, 0.08f, () => {
        if (ShockAgain()) { return; }
        m_ShockPos.SetByTime(pos3 * 0.85f, pos2 * 0.7f, 0.08f, () => {
          if (ShockAgain()) { return; }
          m_ShockPos.SetByTime(pos2 * 0.7f, pos3 * 0.65f, 0.08f, () => {
            if (ShockAgain()) { return; }
            m_ShockPos.SetByTime(pos3 * 0.65f, pos2 * 0.6f, 0.08f, () => {
              if (ShockAgain()) { return; }
              m_ShockPos.SetByTime(pos2 * 0.6f, pos3 * 0.5f, 0.08f, () => {
                if (ShockAgain()) { return; }
                m_ShockPos.SetByTime(pos3 * 0.5f, pos2 * 0.25f, 0.08f, () => {
                  if (ShockAgain()) { return; }
                  m_ShockPos.SetByTime(pos2 * 0.25f, pos1, 0.04f, () => {
                    if (ShockAgain()) { return; }
                    m_ShockSprite.gameObject.SetActive(false);
                    m_IsShock = false;
                  });
                });
              });
            });
          });
        });
      });
    });


  }

  /// <summary>
  /// Runs the stage's talk for this moment and then calls del. Talk is skipped, with del called at
  /// once, when the stage data is missing, when the talk is first-time only and the player already
  /// has this stage, or when the talk ID is 0. del must be non-null on these early paths, since
  /// only the callback checks it.
  /// </summary>
  public void CheckTalk(DEFINE.BATTLE_TALK type, Action del) {
    var stageData = GameDataReader.XmlData<uint, GameDataReader._STAGE_>.GetData(m_uStageID);
    if (stageData == null) { return; }

    if (stageData.m_TalkType == DEFINE.BATTLE_TALK_TYPE.ONLY_FIRST) {
      var stagePlayerData = GData.g_PlayerData.GetStage(m_uStageID);
      if (stagePlayerData != null) {
        del();
        return;
      }
    }

    uint talkID=0;
    switch (type) {
    case DEFINE.BATTLE_TALK.START:
      talkID = stageData.uStartTalk; break;
    case DEFINE.BATTLE_TALK.BOSS:
      talkID = stageData.uBossTalk; break;
    case DEFINE.BATTLE_TALK.END:
      talkID = stageData.uEndTalk; break;
    default:
      break;
    }

    if (talkID == 0) {
      del();
      return;
    }

    // For boss and end talks, m_BattleCalculate.Pause is called once here and once in the close
    // callback, pairing the calls around the talk. Pause(false) keeps the pause window hidden both
    // times.
    if (type != DEFINE.BATTLE_TALK.START) {
      m_BattleCalculate.Pause();
      Pause(false);
    }

    GeneralWnd<TalkWnd>.Create(transform, "ResGUI/TalkWnd/TalkWnd");
    GeneralWnd<TalkWnd>.g_Self.ObjShow(true);
    GeneralWnd<TalkWnd>.g_Self.m_CallBack = () => {
      if (type != DEFINE.BATTLE_TALK.START) {
        m_BattleCalculate.Pause();
        Pause(false);
      }
      if (del != null) {
        del();
      }

      GeneralWnd<TalkWnd>.DestroyWnd();
    };
    GeneralWnd<TalkWnd>.g_Self.StartTalk(talkID);
  }
  /// <summary>
  /// Clears both flags before Shock runs, so the restart is not treated as a shake already in
  /// progress.
  /// </summary>
  bool ShockAgain() {
    if (resetShock) {
      m_IsShock = false;
      resetShock = false;
      Shock();
      return true;
    }
    return false;
  }

  public void ShowBossHP() {
    bossHPObj.StartUp();
  }


  /// <summary>
  /// Stores 0 for on and 1 for off, which lets a missing key read as on in Load.
  /// </summary>
  void Save(string pName, bool bOpen) {
    PlayerPrefs.SetInt(pName, bOpen ? 0 : 1);
  }
  bool Load(string pName) {
    return PlayerPrefs.GetInt(pName, 0) == 0;
  }

}
