/*
 * Builds the quest list screen: QuestWnd filters the player's quest records by the selected quest
 * type and creates one QuestObj row for each. Each QuestObj fills its icon, texts and rewards from
 * the quest's XML entry and binds its button. Finished quests get a claim button that sends a
 * finish request. Unfinished ones get a go button that opens the matching feature window and
 * closes the quest window. A null record becomes an empty slot whose click asks to take an
 * organization quest. QuestResources shows the money and round-point amounts in fixed slots above
 * the reward grid.
 */
using UnityEngine;
using SYRIVO.Network.Protocols;
using System.Collections.Generic;
using System;
using System.Linq;




/// <summary>
/// One row of the quest list; SetData must be called after creation, and a null record switches the
/// row into its empty-slot form.
/// </summary>
public class QuestObj : GeneralObj
{
	public UISprite m_Pic;
	public GameObject m_Commplish;

	public UILabel m_QuestName;
	public UILabel m_QuestComment;
	public UILabel m_BtnName;

	public UIButton m_Button;
	
	public GameObject m_Empty;
	public GameObject m_EmptySprite;

	public UIGrid m_RewardGrid;

	/// <summary>
	/// Fixed slots for currency rewards: index 0 holds money, or round points when there is no
	/// money reward; index 1 holds round points when money is also present.
	/// </summary>
	public List<QuestResources> resources;

	
	
	/// <summary>
	/// Reads display data from the quest XML keyed by the record's uXID and works out completion
	/// once against the current player data. It then binds the button's onClick, replacing any
	/// earlier handler on that button.
	/// </summary>
	public void SetData(DB_QUEST_DATA questDBData)
	{
		if (questDBData != null)
		{
			var questxml = GameDataReader.XmlData<uint, GameDataReader._QUEST_>.GetData(questDBData.uXID);
			m_Pic.LoadIcon("ResDATA/ATLAS/", "ui000", questxml.pPic, false);
			m_QuestName.text = questxml.pName;
			m_QuestComment.text = questxml.pComment;

			var bFinish = CheckActionTask.CheckQuestFinish(GData.g_PlayerData, questDBData, questxml);

			
			foreach (var reward in questxml.m_RewardCol)
			{
				// Money and round-point rewards go into the fixed resource slots rather than the
				// reward grid.
				if (reward.Key == DEFINE.BOX_TYPE.BT_MONEY)
				{
					resources[0].SetData(reward.Key,(int)reward.Value);
					resources[0].gameObject.SetActive(true);
				}
				else if (reward.Key == DEFINE.BOX_TYPE.BT_ROUND_POINT)
				{
					var position = 0;

					// The slot depends on whether a money reward exists anywhere in the list, not
					// on iteration order. With rewards money 500 and round points 20, money lands
					// in slot 0 and round points in slot 1. With only round points 20, they take
					// slot 0.
					if (questxml.m_RewardCol.ConvertAll(x => x.Key).Contains(DEFINE.BOX_TYPE.BT_MONEY))
					{
						position = 1;
					}

					resources[position].SetData(reward.Key, (int)reward.Value);
					resources[position].gameObject.SetActive(true);
				}
				else
				{
					// All other reward kinds get their own Obj in the grid. The drag component
					// lets a drag that starts on the reward icon still scroll the list.
					Obj obj = GeneralObj.CreateObj<Obj>(m_RewardGrid.transform, ObjectReferences.g_Obj);
					obj.m_EventBtn.AddComponent<UIDragScrollView>();
				switch (reward.Key)
				{
					case DEFINE.BOX_TYPE.BT_STEEL:
						obj.SetSteel((int)reward.Value);
						break;
					case DEFINE.BOX_TYPE.BT_ITEM:

						obj.SetData(GameDataReader.XmlData<uint, GameDataReader._ITEM_>.GetData(reward.Value), string.Empty);
						break;
					case DEFINE.BOX_TYPE.BT_EQUIP:
						obj.SetData(GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(reward.Value), false, 1);
						break;
					case DEFINE.BOX_TYPE.BT_POINT:
						obj.SetPoint((int)reward.Value);
						break;
					case DEFINE.BOX_TYPE.BT_POWER:
						obj.SetMech(reward.Value);
						break;
					
					}
					obj.ObjShow(true);
				}
		}


			// Runs once after every reward Obj is added, so the grid lays them out together.
			m_RewardGrid.Reposition();
			
			

			// bFinish is worked out once, when the row is built. The claim handler still checks
			// the quest again through CheckActionTask.Check before anything is sent.
			if (bFinish)
			{
				Commplish();

				// The claim handler checks the request locally first. It sends only on SUCCEED;
				// otherwise it shows the failure result as a note.
				UIEventListener.Get(m_Button.gameObject).onClick = delegate (GameObject go)
				{
					GeneralWnd<AudioManager>.g_Self.PlaySound("receive");

					C2B_FinishQuest netSend = new C2B_FinishQuest();
					netSend.uXID = questDBData.uXID;

					var result = CheckActionTask.Check(GData.g_PlayerData, netSend);
					if (result == DEFINE.RESULT.SUCCEED)
					{

						// Only quest 1001 also creates a plugin component on a new GameObject and
						// reports the mission. Any exception is written to the console and to the
						// debug label, and the finish request is still sent.
						if (netSend.uXID == 1001)
						{
							try
							{
								GameObject fmcObj = new GameObject("FreeMyCard_SDK_Plugin");
								FreeMyCard_SDK_Plugin fmcSdkPlugin = fmcObj.AddComponent<FreeMyCard_SDK_Plugin>();
								fmcSdkPlugin.Ini();
								fmcSdkPlugin.SubmitMissionComplete();
							}
							catch (Exception ex)
							{
								System.Console.WriteLine(ex.ToString());
								GameMainObj.g_DeBug.text = ex.ToString();
							}
						}

						TalvoviaTool.Send(netSend);
					}
					else
					{
						TalvoviaTool.SendNote(result);


					}
				};

			}
			else
			{
				UnCommplish();
				UIEventListener.Get(m_Button.gameObject).onClick = delegate (GameObject go)
				{



					// Each go-type plays its own sound and opens its window through
					// MainScreen.ChangeFocusWnd. Unknown types open nothing.
					switch (questxml.eGO_TYPE)
					{
						case GameDataReader._QUEST_.GO_TYPE.COMBAT:
							{

								GeneralWnd<AudioManager>.g_Self.PlaySound("fighting");

								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<MapWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MapWnd/MapWnd");
									MapWnd.nGroup = 1;
									GeneralWnd<MapWnd>.g_Self.ObjShow(true);

								});
							}
							break;
						case GameDataReader._QUEST_.GO_TYPE.NUCLEAR_FUSION:
							{
								GeneralWnd<AudioManager>.g_Self.PlaySound("manufacture");
								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<MakeItemWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MakeItemWnd/MakeItemWnd");
									GeneralWnd<MakeItemWnd>.g_Self.ObjShow(true);

								});

							}
							break;

						case GameDataReader._QUEST_.GO_TYPE.DEFINE:
							{
								GeneralWnd<AudioManager>.g_Self.PlaySound("design");
								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<ComposeWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ComposeWnd/ComposeWnd");
									GeneralWnd<ComposeWnd>.g_Self.ObjShow(true);

								});

							}

							break;
						case GameDataReader._QUEST_.GO_TYPE.DRAW:
							{
								GeneralWnd<AudioManager>.g_Self.PlaySound("rationing");
								MainScreen.ChangeFocusWnd(() =>
								{
									// A draw group is due for refresh when it has no record and is
									// either uncooled (CD 0) or unlocked by the cleared stage
									// m_uCDV (CD 1). It is also due when its record's update time,
									// in ticks, is not later than the player's current time.
									List<byte> refreshTypes = new List<byte>();
									foreach (var i in GameDataReader._DRAW_.GetGroupIDs)
									{
										var groupData = GameDataReader._DRAW_.GetGroupData(i);
										var drawRecord = GData.g_PlayerData.GetDrawRecord(i);
										if (drawRecord == null)
										{
											if (groupData.m_nCD == 0 || (groupData.m_nCD == 1 && GData.g_PlayerData.GetStage(groupData.m_uCDV) != null))
											{
												refreshTypes.Add(i);
											}
										}
										else
										{
											if (drawRecord.lUpdateTime <= GData.g_PlayerData.GetTime().Ticks)
											{
												refreshTypes.Add(i);
											}
										}
									}

									GeneralWnd<RationWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/RationWnd/RationWnd");



									// When any group is due, a refresh request is sent and the
									// ration window stays hidden. When none is due, the window is
									// shown at once.
									if (refreshTypes.Count > 0)
									{
										var netSend = new C2B_RefreshDrawRecord();
										netSend.cTypes = refreshTypes.ToArray();

										var result = CheckActionTask.Check(GData.g_PlayerData, netSend);
										if (result == DEFINE.RESULT.SUCCEED)
										{
											TalvoviaTool.Send(netSend);
										}
										else
										{
											TalvoviaTool.SendNote(result);
										}


										GeneralWnd<RationWnd>.g_Self.ObjShow(false);


									}
									else
									{
										GeneralWnd<RationWnd>.g_Self.ObjShow(true);
									}
								});

							}
							break;
						case GameDataReader._QUEST_.GO_TYPE.OPERATIONSHOP:
							{

								GeneralWnd<AudioManager>.g_Self.PlaySound("store");

								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<ExchangeWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ExchangeWnd/ExchangeWnd");
									GeneralWnd<ExchangeWnd>.g_Self.ObjShow(true);

								});

							}

							break;
						case GameDataReader._QUEST_.GO_TYPE.MECH:
							{
								GeneralWnd<AudioManager>.g_Self.PlaySound("mech");
								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<MechWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/MechWnd/MechWnd");
									GeneralWnd<MechWnd>.g_Self.ObjShow(true);

								});


							}

							break;
						case GameDataReader._QUEST_.GO_TYPE.ITEM:
							{


								GeneralWnd<AudioManager>.g_Self.PlaySound("props");
								MainScreen.ChangeFocusWnd(() =>
								{

									GeneralWnd<ItemWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/ItemWnd/ItemWnd");
									GeneralWnd<ItemWnd>.g_Self.ObjShow(true);

								});

							}
							break;
						case GameDataReader._QUEST_.GO_TYPE.CHARACTER:
							{
								GeneralWnd<AudioManager>.g_Self.PlaySound("character");
								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<SoldierChoiceWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/SoldierChoiceWnd");
									GeneralWnd<SoldierChoiceWnd>.g_Self.ObjShow(true);

								});
							}

							break;
						case GameDataReader._QUEST_.GO_TYPE.EQUIP:
							{
								GeneralWnd<AudioManager>.g_Self.PlaySound("equipment");
								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<EquipWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/EquipWnd/EquipWnd");
									GeneralWnd<EquipWnd>.g_Self.ObjShow(true);

								});
							}

							break;
						case GameDataReader._QUEST_.GO_TYPE.SCIENCE:
							{
								GeneralWnd<AudioManager>.g_Self.PlaySound("science");
								MainScreen.ChangeFocusWnd(() =>
								{
									GeneralWnd<TechWnd>.Create(GameMainObj.GetMainPanel.transform, "ResGUI/TechWnd/TechWnd");
									GeneralWnd<TechWnd>.g_Self.ObjShow(true);

								});
							}
							break;
						

						default:
							break;
					}


					// Runs for every go-type, including the default case, so the quest window
					// closes even when no feature window opens.
					GeneralWnd<QuestWnd>.DestroyWnd();
				};
			}

		}
		else
		{
			SetEmpty();
			// Clicking the empty slot asks for confirmation first. The take-quest request is
			// checked locally and sent only on SUCCEED.
			UIEventListener.Get(m_EmptySprite).onClick = delegate (GameObject go)
			{
				GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
				YesNoWnd.Create(TalvoviaTool.StringFormat(GameDataReader._STRINGDATA_.GetString(21u), 1), () =>
				{
					C2B_CatchOrganizationQuest netSend = new C2B_CatchOrganizationQuest();
					var result = CheckActionTask.Check(GData.g_PlayerData, netSend);
					if (result == DEFINE.RESULT.SUCCEED)
					{
						TalvoviaTool.Send(netSend);
					}
					else
					{
						TalvoviaTool.SendNote(result);
					}

				});

			};
		}
		

	}

	/// <summary>
	/// Hides the action button and clears the picture and label, leaving only the empty marker
	/// visible.
	/// </summary>
	void SetEmpty()
	{
		m_Pic.spriteName = string.Empty;
		m_Button.gameObject.SetActive(false);
		m_BtnName.text = string.Empty;
		
		m_Empty.SetActive(true);
	}

	/// <summary>
	/// Marks the row as claimable: shows the complete marker, switches button sprites and sets the
	/// claim caption.
	/// </summary>
	void Commplish()
	{
		m_Commplish.SetActive(true);

		m_Button.normalSprite = "052";
		m_Button.hoverSprite = "052";
		m_Button.pressedSprite = "053";
		m_Button.disabledSprite = "052";

		m_BtnName.text = GameDataReader._STRINGDATA_.GetString(274u);
	}
	/// <summary>
	/// Reverses Commplish for quests still in progress, with the go caption and its own sprite set.
	/// </summary>
	void UnCommplish()
	{	
		m_Commplish.SetActive(false);

		m_Button.normalSprite = "056";
		m_Button.hoverSprite = "057";
		m_Button.pressedSprite = "057";
		m_Button.disabledSprite = "056";

		m_BtnName.text = GameDataReader._STRINGDATA_.GetString(275u);
	}

	/// <summary>
	/// Rows start with both markers hidden; SetData decides which to show. The drag components let
	/// drags on the button or empty sprite scroll the parent list.
	/// </summary>
	protected override void Ini()
	{
		base.Ini();
		m_Empty.SetActive(false);
		m_Commplish.SetActive(false);

		m_Button.gameObject.AddComponent<UIDragScrollView>();

		m_EmptySprite.gameObject.AddComponent<UIDragScrollView>();
		
	}
}

/// <summary>
/// Displays one currency amount with its icon; SetData also activates the slot.
/// </summary>
public class QuestResources : GeneralObj
{
	public UILabel num;
	public UISprite Icon;

	public void SetData(DEFINE.BOX_TYPE type, int value)
	{
		num.text = value.ToString();

		// Only money and round points pick a sprite; other types leave the current sprite
		// unchanged.
		switch (type)
		{
			case DEFINE.BOX_TYPE.BT_MONEY:

				Icon.spriteName = "016";

				break;

			case DEFINE.BOX_TYPE.BT_ROUND_POINT:

				Icon.spriteName = "025";

				break;
		}

		// Resizes the icon to its atlas sprite's own size, so differently sized icons are not
		// stretched.
		Icon.width = Icon.GetAtlasSprite().width;
		Icon.height = Icon.GetAtlasSprite().height;

		gameObject.SetActive(true);
	}

}
public class QuestWnd : GeneralWnd<QuestWnd>
{
	public UISprite m_Bg;

	public UIGrid m_WndTypeTransform;


	public UIScrollView m_ScrollView;
	WndTypeObj m_WndTypeObj;
	public UIGrid m_ObjGrid;

	/// <summary>
	/// Collects one destroy callback for each row created; invoking it removes the rows built by
	/// earlier Refresh calls.
	/// </summary>
	private event Action m_RefreshEvent;

	DEFINE.QUEST_TYPE m_NowType;

	/// <summary>
	/// Returns true when the tab is already selected, so its click handler skips the refresh. The
	/// first selection passes false to Select because there is no previous tab to unselect.
	/// </summary>
	bool SelectWndTypeObj(WndTypeObj obj)
	{
		if (m_WndTypeObj == obj) return true;

		var init = m_WndTypeObj == null;

		if (!init)
		{
			m_WndTypeObj.UnSelect();
		}
		m_WndTypeObj = obj;
		m_WndTypeObj.Select(!init);

		return false;
	}

	protected override void Ini()
	{
		base.Ini();

		m_Bg.LoadIcon("ResDATA/BG/", "4", "bg", true);

		uint[] stringID = new uint[]
		{
			271, //作戰計畫
			272, //歸建計劃
			273, //組織獎勵
		};

		// Indexed in parallel with stringID by the loop below; the loop bound limits which entries
		// are turned into tabs.
		DEFINE.QUEST_TYPE[] QuestType = new DEFINE.QUEST_TYPE[]
		{
			DEFINE.QUEST_TYPE.COMBAT_PLAN, //作戰計畫
			DEFINE.QUEST_TYPE.GROUP_REWARD, //組織獎勵
			DEFINE.QUEST_TYPE.RETURN_PLAN, //歸建計劃
		};

		var list = new List<WndTypeObj>();
	
		// The bound of 1 creates a tab only for index 0.
		for (int i = 0; i < 1; ++i)
		{
			var questtype = QuestType[i];
			var tar = WndTypeObj.Create(GameDataReader._STRINGDATA_.GetString(stringID[i]), m_WndTypeTransform.transform, (obj) =>
			{
				if (SelectWndTypeObj(obj)) return;

				m_NowType = questtype;
				Refresh();
			});

			// The selected tab gets brighter text and outline colours than an unselected one.
			tar.m_SelectAction += (bool bSelect) =>
			{
				tar.m_Text.effectColor = bSelect ? new Color(0.2f, 0.2f, 0.2f) : new Color(0.149019603f, 0.149019603f, 0.149019603f);
				tar.m_Text.color = bSelect ? new Color(0.949019611f, 0.949019611f, 0.949019611f) : new Color(0.850980401f, 0.850980401f, 0.850980401f);
			};

			list.Add(tar);
		}


		// A simulated click on the first tab selects it, sets m_NowType and performs the window's
		// first Refresh.
		list[0].ClickEventBtn(null);

		ReturnBtn.Create(transform, () =>
		{
			MainScreen.OpenDefaultWnd();
		});
	}

	/// <summary>
	/// Clears the previous rows, then rebuilds the list from player quest data whose cType equals
	/// the selected quest type.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();

		if (m_RefreshEvent != null) m_RefreshEvent();

		var QuestDatas = GData.g_PlayerData.m_QuestDatas.Values.Where(tar => tar.cType == (byte)m_NowType).ToList();


		// The group-reward list always ends with one empty slot, shown through QuestObj's null
		// path.
		if (m_NowType == DEFINE.QUEST_TYPE.GROUP_REWARD) QuestDatas.Add(null);

		UnityEngine.Debug.Log(m_NowType);

		foreach (var questData in QuestDatas)
		{
			var tar = GeneralObj.CreateObj<QuestObj>(m_ObjGrid.transform, ObjectReferences.g_QuestObj);
			m_RefreshEvent += () =>
			{
				// Relies on Unity's null check, which also reports destroyed objects as null.
				if(tar != null)
				tar.DestroySelf();
			};

			tar.ObjShow(true);
			tar.SetData(questData);
		}

		// Resets the scroll position before repositioning the grid, so the rebuilt list starts at
		// the top.
		m_ScrollView.ResetPosition();
		m_ObjGrid.Reposition();
	}
}
