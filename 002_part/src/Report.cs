/*
 * Shows the after-battle report window and drives its reward animation. Create builds the window,
 * stores the battle result and map key, and sets up the Again and Next buttons. Ini fills in the
 * stage name, the win or loss layout, a soldier portrait and the button handlers. StartShowReport
 * then plays an effect and a shake, and the shake's last step sets the flags that Update reads.
 * Update counts steel, then tech points, then medals up to their totals, and finally reveals the
 * reward entries one at a time; SkipAllAnim can hurry this sequence along.
 */
using System;
using UnityEngine;

public class Report : GeneralWnd<Report>
{
	public UILabel m_SteelLabel;

	public UILabel m_TechPointLabel;

	public UILabel m_MedelLabel;

	/// <summary>
	/// Set by OpenReport from the battle result; Ini reads it to choose between the win and loss
	/// layouts.
	/// </summary>
	[HideInInspector]
	public bool m_IsWin;

	public GameObject m_B;

	public GameObject m_C;

	public GameObject m_D;

	public UILabel m_LoseLabel;

	public GameObject m_LoseSoldier;

	public GameObject m_LoseEquip;

	public GameObject m_LoseMech;

	public GameObject m_LoseRation;

	public GameObject m_WinGameObject;

	public GameObject m_CloseBtn;

	public UIGrid m_WinGrid;

	public GameObject m_SoldierEvent;

	public GameObject m_EquipEvent;

	public GameObject m_MechEvent;

	public GameObject m_RationEvent;

	public TweenPosition m_ShockPos;

	public GameObject m_AgainBtn;

	public GameObject m_NextBtn;

	public UISprite m_AgainBtnSprite;

	public UISprite m_NextBtnSprite;

	public GameObject m_WinItemObj;

	/// <summary>
	/// Declared tweens that nothing in this class assigns or reads.
	/// </summary>
	private TweenPosition tp;

	private TweenAlpha ta;

	public UILabel StageName;

	/// <summary>
	/// Reward entries built in Ini's delayed callback; they are shown later by Update or
	/// SkipAllAnim.
	/// </summary>
	private System.Collections.Generic.List<Obj> GetObjs = new System.Collections.Generic.List<Obj>();

	/// <summary>
	/// Assigned in Create and invoked at the end of Shock; it starts the counter animation in
	/// Update.
	/// </summary>
	private System.Action ShowPoint_Win;

	/// <summary>
	/// True from the end of the shake until SkipAllAnim reveals every reward; while it is false,
	/// SkipAllAnim does nothing.
	/// </summary>
	private bool bStartGetAnim;

	/// <summary>
	/// Only one of the three stage flags is true at a time, and each stage hands off to the next in
	/// Update in the order steel, tech points, medals.
	/// </summary>
	private bool bSteelResourcesRun;

	private bool bMedelResourcesRun;

	private bool bTechPointResourcesRun;

	private SYRIVO.Network.Protocols.B2C_FinishBattle m_ActionData;

	/// <summary>
	/// Amounts still left to count for each resource. They start at the full totals and are
	/// decremented toward zero; the labels show the total minus this value.
	/// </summary>
	private int nSteel;

	private int nMedel;

	private int nTechPoint;

	private ReturnBtn returnBtn;

	/// <summary>
	/// Key into the map set data for the finished battle, used to find the stage, its group and the
	/// next stage.
	/// </summary>
	private uint uFinishBattle_uKey;

	/// <summary>
	/// Reads uFinishBattle_uKey and m_IsWin, so both must be set before this runs.
	/// </summary>
	protected override void Ini()
	{
		base.Ini();
		GameDataReader.MapObjStageObj mapObjStageObj = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(this.uFinishBattle_uKey).m_Self as GameDataReader.MapObjStageObj;
		GameDataReader._STAGE_ data = GameDataReader.XmlData<uint, GameDataReader._STAGE_>.GetData(mapObjStageObj.m_uStageID);
		if (data != null)
		{
			this.StageName.text = data.pName;
		}
		GeneralWnd<AudioManager>.g_Self.WeakenBGM();
		// m_B stays hidden until StartShowReport turns it on; m_C and m_D are shown again below.
		this.m_B.SetActive(false);
		this.m_C.SetActive(false);
		this.m_D.SetActive(false);
		// On a loss the label gets a string-table entry; on a win it is empty.
		this.m_LoseLabel.text = ((!this.m_IsWin) ? GameDataReader._STRINGDATA_.GetString(0x115) : string.Empty);
		this.m_WinGameObject.SetActive(this.m_IsWin);
		this.m_LoseSoldier.SetActive(!this.m_IsWin);
		this.m_LoseEquip.SetActive(!this.m_IsWin);
		this.m_LoseMech.SetActive(!this.m_IsWin);
		this.m_LoseRation.SetActive(!this.m_IsWin);
		this.m_WinItemObj.SetActive(this.m_IsWin);
		this.m_C.SetActive(true);
		this.m_D.SetActive(true);
		long[] lSoldierID = GData.g_PlayerData.GetTeam(0).lSoldierID;
		// Picks a random member of team 0 to show as the portrait and to supply the win or loss
		// voice.
		long lSoldierUID = lSoldierID[BT.Utility.GetRandomInt(0, lSoldierID.Length - 1)];
		GameDataReader._SOLDIERDATA_ data2 = GameDataReader.XmlData<uint, GameDataReader._SOLDIERDATA_>.GetData(GData.g_PlayerData.GetSoldier(lSoldierUID).uXID);
		Npc npc = Npc.Create(data2.pPicID, base.transform, true);
		npc.GetComponent<BoxCollider>().enabled = true;
		if (this.m_IsWin)
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound(data2.pWinSound);
		}
		else
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound(data2.pLoseSound);
		}
		// Each of the four shortcut buttons switches focus to another window, reopening the
		// resources bar first.
		UIEventListener.Get(this.m_SoldierEvent).onClick = delegate(GameObject go)
		{
			MainScreen.ChangeFocusWnd(delegate
			{
				this.OpenResourcesWnd();
				GeneralWnd<SoldierChoiceWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/SoldierChoiceWnd");
				GeneralWnd<SoldierChoiceWnd>.g_Self.ObjShow(true);
			}, true);
		};
		UIEventListener.Get(this.m_EquipEvent).onClick = delegate(GameObject go)
		{
			MainScreen.ChangeFocusWnd(delegate
			{
				this.OpenResourcesWnd();
				GeneralWnd<EquipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/EquipWnd/EquipWnd");
				GeneralWnd<EquipWnd>.g_Self.ObjShow(true);
			}, true);
		};
		UIEventListener.Get(this.m_MechEvent).onClick = delegate(GameObject go)
		{
			MainScreen.ChangeFocusWnd(delegate
			{
				this.OpenResourcesWnd();
				GeneralWnd<MechWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MechWnd/MechWnd");
				GeneralWnd<MechWnd>.g_Self.ObjShow(true);
			}, true);
		};
		UIEventListener.Get(this.m_RationEvent).onClick = delegate(GameObject go)
		{
			MainScreen.ChangeFocusWnd(delegate
			{
				this.OpenResourcesWnd();
				GeneralWnd<ExchangeWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ExchangeWnd/ExchangeWnd");
				GeneralWnd<ExchangeWnd>.g_Self.ObjShow(true);
			}, true);
		};
		// Again replays the same map key; Next asks for the stage's next sub-window ID instead.
		UIEventListener.Get(this.m_AgainBtnSprite.gameObject).onClick = delegate(GameObject go)
		{
			this.RePlayOrPlayNext(this.uFinishBattle_uKey);
		};
		UIEventListener.Get(this.m_NextBtnSprite.gameObject).onClick = delegate(GameObject go)
		{
			this.RePlayOrPlayNext((GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(this.uFinishBattle_uKey).m_Self as GameDataReader.MapObjStageObj).m_NextSubWndIDAll);
		};
		// Runs after 0.5 seconds, creating the return button and filling the reward grid.
		Countdown.Set(base.gameObject, 0.5f, delegate
		{
			this.returnBtn = ReturnBtn.Create(base.transform, delegate
			{
				MainScreen.ChangeFocusWnd(delegate
				{
					GeneralWnd<MapWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MapWnd/MapWnd");
					// With no next-stage button, the map opens at the group named by the first
					// RETURN object in the finished stage's group. Otherwise it opens at the
					// stage's own group and titles the resources bar from the sub-window button.
					if ((GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(this.uFinishBattle_uKey).m_Self as GameDataReader.MapObjStageObj).m_NextStageBtnID == 0u)
					{
						System.Collections.Generic.List<GameDataReader.MapObj> list = GameDataReader._MAPSET_.m_MapObjs[GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(this.uFinishBattle_uKey).nGroup];
						foreach (GameDataReader.MapObj current in list)
						{
							if (current.m_Type == DEFINE.MAP_OBJ_TYPE.RETURN)
							{
								MapWnd.nGroup = (current as GameDataReader.Return).m_nReturnID;
								break;
							}
						}
					}
					else
					{
						// Uses the mapObjStageObj captured from the top of Ini, not a fresh
						// lookup.
						GameDataReader.MapObjSubWndBtn mapObjSubWndBtn = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(mapObjStageObj.m_SubWndBtnID).m_Self as GameDataReader.MapObjSubWndBtn;
						MapWnd.nGroup = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(this.uFinishBattle_uKey).nGroup;
						GeneralWnd<ResourcesWnd>.g_Self.SetWndName(mapObjSubWndBtn.m_pString);
					}
					GeneralWnd<MapWnd>.g_Self.ObjShow(true);
				}, true);
			}, false);
			// showItemID and showItemNum are read at the same index, so showItemNum must be at
			// least as long as showItemID.
			for (int i = 0; i < this.m_ActionData.showItemID.Length; i++)
			{
				Obj obj = GeneralObj.CreateObj<Obj>(this.m_WinGrid.transform, ObjectReferences.g_Obj);
				obj.SetData(GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(this.m_ActionData.showItemID[i]), this.m_ActionData.showItemNum[i].ToString());
				this.GetObjs.Add(obj);
			}
			foreach (SYRIVO.Network.Protocols.DB_EQUIP_DATA equipData in this.m_ActionData.equips)
			{
				Obj obj2 = GeneralObj.CreateObj<Obj>(this.m_WinGrid.transform, ObjectReferences.g_Obj);
				obj2.SetData(equipData, GData.g_PlayerData, false);
				this.GetObjs.Add(obj2);
			}
			foreach (SYRIVO.Network.Protocols.DB_MECH_DATA mechData in this.m_ActionData.mechs)
			{
				Obj obj3 = GeneralObj.CreateObj<Obj>(this.m_WinGrid.transform, ObjectReferences.g_Obj);
				obj3.SetMech(mechData.uXid);
				this.GetObjs.Add(obj3);
			}
		}, null);
		GeneralWnd<ResourcesWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ResourcesWnd/ResourcesWnd");
		GeneralWnd<ResourcesWnd>.g_Self.ObjShow(true);
		GeneralWnd<ResourcesWnd>.g_Self.CheckTopInfoType(false);
	}

	/// <summary>
	/// Builds a create-battle request tagged as coming from the report and checks it locally before
	/// sending. If the check passes, the loading window opens and the request goes out. If action
	/// points are short, the AP window opens. Any other result is sent as a note.
	/// </summary>
	public void RePlayOrPlayNext(uint uKey)
	{
		SYRIVO.Network.Protocols.C2B_CreateBattle c2B_CreateBattle = new SYRIVO.Network.Protocols.C2B_CreateBattle();
		c2B_CreateBattle.uKey = uKey;
		c2B_CreateBattle.GetSetSourceType = SYRIVO.Network.Protocols.C2B_CreateBattle.SOURCE_TYPE.REPORT;
		DEFINE.RESULT rESULT = CheckActionTask.Check(GData.g_PlayerData, c2B_CreateBattle);
		if (rESULT == DEFINE.RESULT.OK)
		{
			GeneralWnd<LoadingWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/LoadingWnd/LoadingWnd");
			GeneralWnd<LoadingWnd>.g_Self.ObjShow(true);
			TalvoviaTool.Send(c2B_CreateBattle);
		}
		else if (rESULT == DEFINE.RESULT.AP_ISNT_ENOUGH)
		{
			GeneralWnd<ApWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ApWnd/ApWnd");
			GeneralWnd<ApWnd>.g_Self.SetData(GameDataReader._STRINGDATA_.GetString(0x156), GameDataReader._STRINGDATA_.GetString(0x157));
			GeneralWnd<ApWnd>.g_Self.ObjShow(true);
		}
		else
		{
			TalvoviaTool.SendNote(rESULT);
		}
	}

	/// <summary>
	/// While counters are running, zeroing all three makes each remaining stage end on its next
	/// frame. For example, in the middle of steel, steel ends on the next frame, then tech points,
	/// then medals. Once all counters have stopped, every reward entry is shown at once and
	/// bStartGetAnim is cleared.
	/// </summary>
	public void SkipAllAnim()
	{
		if (!this.bStartGetAnim)
		{
			return;
		}
		if (!this.bSteelResourcesRun && !this.bMedelResourcesRun && !this.bTechPointResourcesRun)
		{
			System.Collections.Generic.List<Obj>.Enumerator enumerator = this.GetObjs.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Obj current = enumerator.Current;
				current.ObjShow(true);
			}
			this.bStartGetAnim = false;
		}
		else
		{
			this.nSteel = 0;
			this.nMedel = 0;
			this.nTechPoint = 0;
		}
	}

	/// <summary>
	/// For a stage already in the player's stage data that has a next stage, Next is enabled. For a
	/// stage not yet there, Next is grayed and its collider turned off. With no next stage in
	/// either case, Again moves to (0, -251) and Next is hidden.
	/// </summary>
	private void ShowAgainAndNextBtn()
	{
		GameDataReader.MapObjStageObj mapObjStageObj = GameDataReader.XmlData<uint, GameDataReader._MAPSET_>.GetData(this.uFinishBattle_uKey).m_Self as GameDataReader.MapObjStageObj;
		if (GData.g_PlayerData.m_StageDatas.ContainsKey(mapObjStageObj.m_uStageID))
		{
			if (mapObjStageObj.m_NextSubWndIDAll != 0u)
			{
				this.m_NextBtnSprite.Gray(false);
				this.m_NextBtnSprite.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				this.m_AgainBtn.transform.localPosition = new Vector3(0f, -251f, 0f);
				this.m_NextBtn.SetActive(false);
			}
		}
		else if (mapObjStageObj.m_NextSubWndIDAll != 0u)
		{
			this.m_NextBtnSprite.Gray(true);
			this.m_NextBtnSprite.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			this.m_AgainBtn.transform.localPosition = new Vector3(0f, -251f, 0f);
			this.m_NextBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Counts up one stage per frame. For example, with steel 10 the remaining count goes 7, 4, 1,
	/// so the label shows 3, 6, 9. On the next frame the count drops to -2, the label shows 10, and
	/// tech points start.
	/// </summary>
	protected override void Update()
	{
		if (this.bSteelResourcesRun)
		{
			if (this.ChangeNum(ref this.nSteel))
			{
				this.m_SteelLabel.text = (this.m_ActionData.steel - this.nSteel).ToString();
			}
			else
			{
				this.m_SteelLabel.text = this.m_ActionData.steel.ToString();
				this.bSteelResourcesRun = false;
				this.bTechPointResourcesRun = true;
			}
		}
		else if (this.bTechPointResourcesRun)
		{
			if (this.ChangeNum(ref this.nTechPoint))
			{
				this.m_TechPointLabel.text = (this.m_ActionData.techPoint - this.nTechPoint).ToString();
			}
			else
			{
				this.m_TechPointLabel.text = this.m_ActionData.techPoint.ToString();
				this.bMedelResourcesRun = true;
				this.bTechPointResourcesRun = false;
			}
		}
		else if (this.bMedelResourcesRun)
		{
			if (this.ChangeNum(ref this.nMedel))
			{
				this.m_MedelLabel.text = (this.m_ActionData.medal - this.nMedel).ToString();
			}
			else
			{
				this.m_MedelLabel.text = this.m_ActionData.medal.ToString();
				this.bMedelResourcesRun = false;
				// After the medal stage, entry i is revealed 0.5 × (i + 1) seconds later, so the
				// entries appear half a second apart.
				for (int i = 0; i < this.GetObjs.Count; i++)
				{
					Obj aObj = this.GetObjs[i];
					Countdown.Set(GeneralWnd<Report>.g_Self.gameObject, 0.5f * (float)(i + 1), delegate
					{
						aObj.ObjShow(true);
					}, null);
				}
				this.m_WinGrid.Reposition();
			}
		}
	}

	/// <summary>
	/// Lowers the remaining count by 3 and reports whether any is left. A count of 0 goes to -3 and
	/// returns false, so that stage shows its full total on its first frame.
	/// </summary>
	private bool ChangeNum(ref int Num)
	{
		Num -= 3;
		return Num > 0;
	}

	/// <summary>
	/// After 0.1 seconds, shows m_B and plays the win or loss effect and sound. Both branches end
	/// in Shock, which starts the counters.
	/// </summary>
	public void StartShowReport()
	{
		Countdown.Set(base.gameObject, 0.1f, delegate
		{
			this.m_B.gameObject.SetActive(true);
			if (this.m_IsWin)
			{
				GeneralWnd<GameMainObj>.g_Self.StartCoroutine(ParticlePlayer.PlayEff("20004", this.m_B.transform, new Vector3(0f, 0f, -5f), true, null, false, 0f));
				GeneralWnd<AudioManager>.g_Self.PlaySound("33");
				this.Shock();
			}
			else
			{
				base.StartCoroutine(ParticlePlayer.PlayEff("20006", this.m_B.transform, new Vector3(0f, 0f, -5f), true, null, false, 0f));
				GeneralWnd<AudioManager>.g_Self.PlaySound("44");
				this.Shock();
			}
		}, null);
	}

	private void OpenResourcesWnd()
	{
		GeneralWnd<ResourcesWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ResourcesWnd/ResourcesWnd");
		GeneralWnd<ResourcesWnd>.g_Self.ObjShow(true);
		GeneralWnd<ResourcesWnd>.g_Self.CheckTopInfoType(false);
	}

	/// <summary>
	/// Chains three tweens: from the origin to (10, 10), then to (-7, -7), which is pos3 scaled by
	/// 0.7, then back to the origin. The final callback calls ShowPoint_Win, so Create must have
	/// assigned it before this runs.
	/// </summary>
	private void Shock()
	{
		Vector3 pos = new Vector3(0f, 0f, 0f);
		Vector3 pos2 = pos + new Vector3(10f, 10f, 0f);
		Vector3 pos3 = pos + new Vector3(-10f, -10f, 0f);
		float time = 0.07f;
		this.m_ShockPos.SetByTime(pos, pos2, 0.039f, delegate
		{
			this.m_ShockPos.SetByTime(pos2, pos3 * 0.7f, time, delegate
			{
				this.m_ShockPos.SetByTime(pos3 * 0.7f, pos, 0.02f, delegate
				{
					this.ShowPoint_Win();
				});
			});
		});
	}

	/// <summary>
	/// Copies the result and seeds the remaining counts with the full totals, which Update counts
	/// down.
	/// </summary>
	public void OpenReport(SYRIVO.Network.Protocols.B2C_FinishBattle aResult)
	{
		this.m_IsWin = aResult.bIsWin;
		this.m_ActionData = aResult;
		this.nSteel = aResult.steel;
		this.nMedel = aResult.medal;
		this.nTechPoint = aResult.techPoint;
	}

	/// <summary>
	/// Sets the key and the result before ShowAgainAndNextBtn, which reads the key. ShowPoint_Win
	/// is assigned here so that Shock can start the counter animation.
	/// </summary>
	public static void Create(SYRIVO.Network.Protocols.B2C_FinishBattle actionData, Transform parent, uint uKey)
	{
		Report wnd = GeneralWnd<Report>.Create(parent, "ResGUI/BattleWnd/Report");
		wnd.uFinishBattle_uKey = uKey;
		wnd.OpenReport(actionData);
		wnd.ObjShow(true);
		wnd.ShowAgainAndNextBtn();
		wnd.ShowPoint_Win = delegate
		{
			wnd.bStartGetAnim = true;
			wnd.bSteelResourcesRun = true;
		};
	}

	protected override void IniTransform()
	{
		// Places the window at z = -1000, overriding the base placement.
		base.transform.localPosition = new Vector3(0f, 0f, -1000f);
	}
}
