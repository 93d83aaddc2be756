/*
 * Runs a step-by-step beginner tutorial on top of the game's other windows. RefreshObj reads the
 * account flag bits, picks the first unfinished lesson (Part_1 to Part_7) and stores it in
 * m_Action. Update then runs that lesson once per frame and afterwards CalculateTime, which fires
 * at most one pending timed callback. Each lesson is a switch on m_Step: an active step does its
 * setup and at once moves to an empty waiting step, and a click, drag, talk, tip or timer callback
 * later moves it on. Lessons that need a server answer wait until SetProtocolBack(true) is called
 * from outside, then call Refresh to re-read the flags and start the next lesson.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BT.Battle;
using SYRIVO.Network.Protocols;
using GameDataReader;
using DEFINE;

/// <summary>
/// Single tutorial window, reached through the GeneralWnd base. All lesson state lives in m_Action,
/// m_Step, the one-slot timer and the highlighted object m_Obj, and these are reset together in
/// RefreshObj.
/// </summary>
public class BeginerWnd : GeneralWnd<BeginerWnd>
{
	/// <summary>
	/// Opacity levels. SetMask maps NONE, HALF and FULL to 0, 0.5 and 1. The story-title helpers
	/// and SmoothMask only handle NONE and FULL, so passing HALF to them changes nothing.
	/// </summary>
	private enum ALPHA
	{
		NONE,
		HALF,
		FULL,
	}

	/// <summary>
	/// Position inside the current lesson. Every lesson restarts at s_01 and uses the values its
	/// own way, so a value only has meaning together with the Part in m_Action. The empty cases are
	/// waiting states: they keep the per-frame switch from repeating a step's setup while a
	/// callback is pending.
	/// </summary>
	private enum STEP
	{
		s_01, s_02, s_03, s_04, s_05, s_06, s_07, s_08, s_09, s_10,
		s_11, s_12, s_13, s_14, s_15, s_16, s_17, s_18, s_19, s_20,
		s_21, s_22, s_23, s_24, s_25, s_26, s_27, s_28, s_29, s_30,
		s_31, s_32, s_33, s_34, s_35, s_36, s_37, s_38, s_39, s_40,
		s_41, s_42, s_43, s_44, s_45, s_46, s_47, s_48, s_49, s_50,
		s_51, s_52, s_53, s_54, s_55, s_56, s_57, s_58, s_59, s_60,
		s_61, s_62, s_63, s_64, s_65, s_66, s_67, s_68, s_69, s_70,
		s_71, s_72, s_73, s_74, s_75, s_76, s_77, s_78, s_79, s_80,
		s_81, s_82,
	}

	/// <summary>
	/// Collider on this window that SetCollider switches. It is on while a lesson runs, and off
	/// when no lesson is left or while Part_1 shows an error tip. Its drag events drive the swipe
	/// steps of Part_1, Part_4 and Part_5.
	/// </summary>
	public BoxCollider m_Collider;

	/// <summary>
	/// Dimming layer. SetMask and SmoothMask drive its alpha; SetAll sets it to half and ClearAll
	/// to zero.
	/// </summary>
	public UISprite m_Mask;
	/// <summary>
	/// Picture shown beside tips. Lessons swap spriteName, and SpriteShow hides or shows it by
	/// alpha 0 or 1 rather than by activating the object.
	/// </summary>
	public UISprite m_Sprite;
	/// <summary>
	/// Title image that Part_1 fades in and out before the story and then deactivates.
	/// </summary>
	public UISprite m_StoryTitle;

	/// <summary>
	/// Ring placed by SetFocus next to the highlighted object, and mirrored through localScale to
	/// suit the screen quadrant.
	/// </summary>
	public Transform m_Focus;
	/// <summary>
	/// Swipe hint shown by SetDragTip during the drag steps. ClearAll does not hide it; only
	/// ClearDragTip and RefreshObj do.
	/// </summary>
	public Transform m_DragTip;
	/// <summary>
	/// Tap hint placed in local coordinates by SetTouchTip, for tap areas that are moved away from
	/// the object itself.
	/// </summary>
	public Transform m_TouchTip;

	// Action.
	private Action m_Action;
	/// <summary>
	/// One-slot countdown shared by all lessons. SetTime fills m_TimeAction, m_Time and m_EndTime,
	/// CalculateTime advances m_Time and fires the action, and ClearTime empties the slot. Setting
	/// a new timer discards any pending one.
	/// </summary>
	private Action m_TimeAction;
	private float m_Time;
	/// <summary>
	/// Zero or less means no timer is running, and CalculateTime then returns at once.
	/// </summary>
	private float m_EndTime;
	/// <summary>
	/// Pause used between most steps. Longer waits add to it, such as m_BreakTime + 1.0f for 1.3 s
	/// or m_BreakTime + 0.5f for 0.8 s.
	/// </summary>
	private float m_BreakTime = 0.3f;

	// Step.
	private BeginerWnd.STEP m_Step;

	// Obj drag.
	private GameObject m_Obj;
	/// <summary>
	/// Widgets under m_Obj, collected by SetObj, so FocusObj and BackObj can call CheckDepth on
	/// each one after moving the object. m_Obj itself is the object currently highlighted or
	/// tracked; ClearAll does not reset it.
	/// </summary>
	private List<UIWidget> m_ObjWidget = new List<UIWidget>();
	/// <summary>
	/// World position m_Obj had when SetObj was called. FocusObj offsets from it, BackObj restores
	/// it, and SetFocus places the ring relative to it.
	/// </summary>
	private Vector3 m_ObjPosition = new Vector3(0.0f, 0.0f, 0.0f);

	// Other.
	private bool m_ProtocolBack;
	/// <summary>
	/// Set in Part_6 step s_19 when a tap handler is attached to a mech tip, and cleared by that
	/// handler. RefreshObj does not reset it.
	/// </summary>
	private bool m_bMechTipHooked;

	protected override void Ini()
	{
		base.Ini();
	}

	/// <summary>
	/// The order matters: the lesson runs before the timer, so a step change made by a timer
	/// callback is acted on in the next frame. RefreshObj assigns an empty delegate before it picks
	/// a lesson, so m_Action always holds something to call after a refresh.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		m_Action();
		CalculateTime();
	}

	/// <summary>
	/// 計算Action時間.
	/// </summary>
	private void CalculateTime()
	{
		// The check comes before the increment, so the action fires on the frame after m_Time
		// reaches m_EndTime. Example: at a steady 0.02 s per frame, SetTime(0.3f, a) makes m_Time
		// pass 0.3 after about 15 frames, and a runs on the next one. SetTime(0, a) never fires
		// because of this early return.
		if (m_EndTime <= 0.0f)
			return;

		if (m_Time >= m_EndTime)
		{
			if (m_TimeAction != null)
				m_TimeAction();

			// ClearTime runs after the callback, so a timer set inside a timer callback would be
			// wiped at once. The timer callbacks in this class only change the step.
			ClearTime();
		}
		else
		{
			m_Time += Time.deltaTime;
		}
	}

	/// <summary>
	/// Resets every overlay, hint and the timer, then chooses the lesson. SetProtocolBack(false)
	/// runs first, so a reply flagged before the refresh is not carried into the next lesson.
	/// </summary>
	protected override void RefreshObj()
	{
		base.RefreshObj();
		SetProtocolBack(false);

		SetMask(ALPHA.NONE);
		SetCollider(true);
		SpriteShow(false);

		ClearFocus();
		ClearDragTip();
		ClearTouchTip();
		ClearTime();

		SetAction(delegate() { });
		// The step is reset before the lesson is picked, so whichever lesson is chosen, including
		// the one just finished, starts again at s_01.
		SetStep(STEP.s_01);

		// Check step.
		long flag = GData.g_PlayerData.GetAccountData.lFlag;

		// The lessons are tried in a fixed order and the first one whose flag bit is clear wins.
		// Example: with SWIPE_WEAPON and ENTER_EXCHANGE set but MECH_LVUP clear, Part_3 runs.
		// Part_3 is entered while any of its three flags is missing, and it picks its own
		// sub-lesson at s_04.
		if (TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.SWIPE_WEAPON) == false)
		{
			// 導入 劇情影片
			SetAction(Part_1);
		}
		else if (TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.ENTER_EXCHANGE) == false)
		{
			// 導入 機甲兌換室
			SetAction(Part_2);
		}
		else if (TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.ENTER_MECHWND) == false ||
			     TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.MECH_LVUP) == false ||
			     TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.SELECT_MECH) == false)
		{
			// 導入 機甲界面
			SetAction(Part_3);
		}
		else if (TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.ENTER_WEAPON) == false)
		{
			// 士兵介紹
			SetAction(Part_4);
		}
		else if (TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.ENTER_EQWND) == false)
		{
			// 武裝分配
			SetAction(Part_5);
		}
		else if (TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.ENTER_GASHAPON) == false)
		{
			// 扭蛋教學
			SetAction(Part_6);
		}
		else if (TalvoviaTool.IsFlag(flag, (long)BEGINER_FLAG.ENTER_ITEMWND) == false)
		{
			// 道具使用
			SetAction(Part_7);
		}
		else
		{
			// close.
			SetCollider(false);
			// With every flag set the tutorial ends: input catching stops, the window destroys
			// itself, and the default window opens if the main window is not up.
			DestroyWnd();

			if (MainWnd.g_Self == null)
				MainScreen.OpenDefaultWnd();
		}
	}

	/// <summary>
	/// Beginer Part.
	/// </summary>
	public override void Refresh()
	{
		// Lessons call this at their last step to re-read the account flags and move on. It goes
		// through RefreshObj, so all overlays, the timer and the step are reset.
		base.Refresh();
		this.RefreshObj();
	}

	protected override void IniTransform()
	{
		base.IniTransform();
		// Puts the window at local z -3000. Part_4 and Part_5 move it to -1000 while a resources
		// overlay is shown, and put it back to -3000 when the highlighted button is clicked.
		transform.localPosition = new Vector3(0.0f, 0.0f, -3000.0f);
	}

	/// <summary>
	/// Public so that code handling server replies can report that the awaited answer arrived.
	/// Lessons read the flag through CheckProtocolBack, which consumes it. Only Part_1 step s_03
	/// reads m_ProtocolBack directly and leaves it set.
	/// </summary>
	public void SetProtocolBack(bool b)
	{
		m_ProtocolBack = b;
	}

	private bool CheckProtocolBack()
	{
		// Returns true at most once per report. A true read resets the flag, so two steps cannot
		// both react to the same reply.
		bool result = m_ProtocolBack;

		if (result == true)
			SetProtocolBack(false);

		return result;
	}

	#region Action Func.
	/// <summary>
	/// Swaps the handler that Update calls each frame. The new lesson starts on the next frame at
	/// whatever m_Step holds, which is why RefreshObj sets s_01 first.
	/// </summary>
	private void SetAction(Action action)
	{
		m_Action = action;
	}

	/// <summary>
	/// 導入 劇情影片.
	/// </summary>
	private void Part_1()
	{
		// Introductory lesson: an optional story, then a guided first battle on the map's normal
		// and boss stages, and a return to the main window. s_01 waits until MainWnd exists before
		// asking whether to play the story.
		switch (m_Step)
		{
		case STEP.s_01:
			if (MainWnd.g_Self == null)
				return;

			SetMask(ALPHA.FULL);
			SetStep(STEP.s_02);
			// The first callback plays the story from s_05. The second asks the server to skip the
			// intro. If the local check passes, the command is sent and s_03 waits for the reply.
			// If it fails, the result string is shown, the collider is turned off, and closing
			// that tip plays the story anyway.
			YesNoWnd.Create(_STRINGDATA_.GetString(183u),
				delegate()
				{
					SetStep(STEP.s_05);
				},
			                delegate()
				{
					SetStep(STEP.s_03);
					C2B_BeginerSkip cmd = new C2B_BeginerSkip();
					DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, cmd);

					if (result == DEFINE.RESULT.SUCCESS)
					{
						TalvoviaTool.Send(cmd);
					}
					else
					{
						SetCollider(false);
						TipWnd.Create(_STRINGDATA_.GetString((uint)result),
							delegate()
							{
								SetStep(STEP.s_05);
								SetCollider(true);
							});
					}
				}
				, "general_click");
			break;
		case STEP.s_02:
			break;
		case STEP.s_03:
			// m_ProtocolBack is read without being consumed; Refresh clears it through RefreshObj.
			// If the reply set SWIPE_WEAPON, the skip worked and the next lesson is chosen.
			// Otherwise, once a TipWnd is open, closing it sends the player to the story through
			// CheckCloseYesNo.
			if (m_ProtocolBack == true)
			{
				if (TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)BEGINER_FLAG.SWIPE_WEAPON) == true)
				{
					Refresh();
				}
				else if (GeneralWnd<TipWnd>.g_Self != null)
				{
					SetStep(STEP.s_04);
					SetCollider(false);
					// CheckCloseYesNo is added with +=, so the tip's own OK behaviour still runs
					// as well.
					UIEventListener.Get(GeneralWnd<TipWnd>.g_Self.m_OKEvent).onClick += CheckCloseYesNo;
				}
			}
			break;
		case STEP.s_04:
			break;
		case STEP.s_05:
			// The title setup runs once. Alpha starts at 0, so the fade-in in s_07 begins from
			// invisible.
			SetStep(STEP.s_06);
			SetStoryTitleAlpha(ALPHA.NONE);
			SetStoryTitle("story001");
			break;
		case STEP.s_06:
			SetStep(STEP.s_07);
			// Fade timeline. During the 2 s timer, s_07 adds deltaTime to the title alpha each
			// frame, so the title is fully visible after about 1 s and holds for the rest. The 1.5
			// s timer from s_08 then lets s_09 fade it out over about 1 s.
			SetTime(2.0f,
				delegate()
				{
					SetStep(STEP.s_08);
				});
			break;
		case STEP.s_07:
			SmoothStoryTitleAlpha(ALPHA.FULL);
			break;
		case STEP.s_08:
			SetStep(STEP.s_09);
			SetTime(1.5f,
				delegate()
				{
					SetStep(STEP.s_10);
				});
			break;
		case STEP.s_09:
			SmoothStoryTitleAlpha(ALPHA.NONE);
			break;
		case STEP.s_10:
			// The title is turned off before the story window opens. The story callback moves on
			// to s_12, and SetStory001 destroys the story window afterwards.
			m_StoryTitle.gameObject.SetActive(false);
			SetStep(STEP.s_11);
			SetStory001(
				delegate()
				{
					SetStep(STEP.s_12);
				});
			break;
		case STEP.s_11:
			break;
		case STEP.s_12:
			if (MainWnd.g_Self != null)
			{
				SetStep(STEP.s_13);
				SetTime(1.0f,
					delegate()
				    {
				        SetStep(STEP.s_14);
				    });

				// Brings the main background to this window's z plus 10 under a half mask. While
				// the 1 s timer runs, SmoothMask in s_13 lowers the mask at 1 per second, so 0.5
				// reaches zero after about 0.5 s.
				SetObj(MainWnd.g_Self.m_Bg.gameObject);
				FocusObj(new Vector3(0.0f, 0.0f, 10.0f));
				SetMask(ALPHA.HALF);
			}
			break;
		case STEP.s_13:
			SmoothMask(ALPHA.NONE);
			break;
		case STEP.s_14:
			SetStep(STEP.s_15);
			// Talk 1 ends by starting a 1 s timer and returning the background to the position
			// SetObj recorded.
			SetTalk(1,
				delegate()
				{
					SetTime(1.0f,
						delegate()
					    {
					        SetStep(STEP.s_16);

					    });
					BackObj();
				});
			break;
		case STEP.s_15:
			break;
		case STEP.s_16:
		{
			m_Sprite.spriteName = "323";
			SpriteShow(true);
			// A label object is created under this window for talk 2. The talk runs without its
			// own background (mask false), and the label and sprite are removed when it ends.
			BeginerLabelObj obj = GeneralObj.CreateObj<BeginerLabelObj>(transform, ObjectReferences.g_BeginerLabelObj, new Vector3(0.0f, -10.0f, 0.0f));
			obj.ObjShow(true);

			SetStep(STEP.s_17);
			SetTalk(2,
				delegate()
				{
					obj.DestroySelf();
					SetTime(m_BreakTime,
						delegate()
					    {
					        SetStep(STEP.s_18);
					    });

					SpriteShow(false);
				}, false);
			break;
		}
		case STEP.s_17:
			break;
		case STEP.s_18:
			MainWndBtn changeBtn = MainWnd.g_Self.m_BattleBtn;
			// Highlights the battle button with the ring offset by (30, 35). Its drag handler is
			// removed so only a click advances. The click handler is added with +=, so the
			// button's own click behaviour also runs, and s_20 then waits for MapWnd.
			SetAll(changeBtn.gameObject, new Vector2(30.0f, 35.0f));

			SetStep(STEP.s_19);
			UIEventListener listener = UIEventListener.Get(changeBtn.m_EventBtn);
			listener.onDrag = null;
			listener.onClick += delegate(GameObject go)
			{
				ClearAll();
				SetStep(STEP.s_20);
			};
			break;
		case STEP.s_19:
			break;
		case STEP.s_20:
		{
			if (MapWnd.g_Self == null)
				return;

			// Waits for MapWnd and its normal-stage object. If either is missing, the step stays
			// at s_20 and is tried again next frame.
			GameObject nextCol = MapWnd.g_Self.GetGoCol((int)STAGE_TYPE.NORMAL);

			if (nextCol != null)
			{
				SetObj(nextCol);

				SetStep(STEP.s_21);
			}
			break;
		}
		case STEP.s_21:
			// Holds until the stage widget is fully opaque before dimming and ringing it. SetObj
			// already recorded its position in s_20.
			if (m_Obj.GetComponent<UIWidget>().alpha < 1.0f)
				return;

			SetMask(ALPHA.HALF);
			FocusObj();
			SetFocus(new Vector2(0, 30));

			SetStep(STEP.s_22);
			UIEventListener.Get(m_Obj.GetComponent<SubWndBtn>().m_EventBtn).onClick +=
				delegate(GameObject go)
			{
				SetStep(STEP.s_23);
				ClearAll();
			};
			break;
		case STEP.s_22:
			break;
		case STEP.s_23:
		{
			Vector3 mapScale = MapWnd.g_Self.transform.localScale;

			// Waits until the map's x scale is exactly 1.0, then pauses for m_BreakTime before
			// highlighting the boss stage in s_25.
			if (mapScale.x == 1.0f)
			{
				SetStep(STEP.s_24);
				SetTime(m_BreakTime,
					delegate()
				    {
				        SetStep(STEP.s_25);
				    });
			}
			break;
		}
		case STEP.s_24:
			break;
		case STEP.s_25:
		{
			GameObject nextCol = MapWnd.g_Self.GetGoCol((int)STAGE_TYPE.BOSS);

			if (nextCol != null)
			{
				SetStep(STEP.s_26);
				SetAll(nextCol);
				UIEventListener.Get(nextCol.GetComponent<StageObj>().m_EventBtn).onClick +=
					delegate(GameObject go)
				{
					SetStep(STEP.s_27);
					ClearAll();
				};
			}
			break;
		}
		case STEP.s_26:
			break;
		case STEP.s_27:
			// Waits for the stage info window to exist, then pauses before ringing its start
			// button.
			if (StageInfoWnd.g_Self != null)
			{
				SetStep(STEP.s_28);
				SetTime(m_BreakTime,
					delegate()
				    {
					    SetStep(STEP.s_29);
				    });
			}
			break;
		case STEP.s_28:
			break;
		case STEP.s_29:
			SetStep(STEP.s_30);
			SetAll(StageInfoWnd.g_Self.m_StartBattleBtn);
			// SetAll made the start button m_Obj, so the click handler is attached to it directly.
			UIEventListener.Get(m_Obj).onClick +=
			delegate(GameObject go)
			{
				SetStep(STEP.s_31);
				ClearAll();
			};
			break;
		case STEP.s_30:
			break;
		case STEP.s_31:
			// Battle steps poll BattleWnd every frame. Nothing advances until the battle reports
			// m_bStartBattle, and then a 1 s delay leads to the first tip.
			if (BattleWnd.g_Self == null)
				return;

			if (BattleWnd.g_Self.m_bStartBattle == true)
			{
				SetStep(STEP.s_32);
				SetTime(1.0f, delegate() { SetStep(STEP.s_33); });
			}
			break;
		case STEP.s_32:
			break;
		case STEP.s_33:
			SetStep(STEP.s_34);
			// BeginerPause calls come in pairs in this lesson: one when a prompt appears and one
			// when the player is done with it, for example here and in the callback of the tip
			// from s_35. Tips created with noMask true have their background hidden.
			BattleWnd.g_Self.BeginerPause();
			m_Sprite.spriteName = "345";
			SpriteShow(true);
			CreatTipWnd(216, delegate() { SetStep(STEP.s_35); },true);
			break;
		case STEP.s_34:
			break;
		case STEP.s_35:
			SetStep(STEP.s_36);
			m_Sprite.spriteName = "342";
			CreatTipWnd(214, delegate()
			            {
			                SetStep(STEP.s_37);
							BattleWnd.g_Self.BeginerPause();
							SpriteShow(false);
			            }, true);
			break;
		case STEP.s_36:
			break;
		case STEP.s_37:
		{
			// Polls unit 1 each frame until its shine background shows sprite "132". It then
			// records the unit as m_Obj, pauses and shows tip 215.
			UnitObj robot = BattleWnd.g_Self.GetUniObj(1);
			if (robot.m_ShineBg.spriteName == "132")
			{
				SetStep(STEP.s_38);
				SetObj(robot.gameObject);
				BattleWnd.g_Self.BeginerPause();
				m_Sprite.spriteName = "343";
				SpriteShow(true);
				CreatTipWnd(215, delegate() { SetStep(STEP.s_39); }, true);
			}
			break;
		}
		case STEP.s_38:
			break;
		case STEP.s_39:
			SetStep(STEP.s_40);
			m_Sprite.spriteName = "344";
			CreatTipWnd(229, delegate() { SetStep(STEP.s_41); SpriteShow(false);}, true);
			break;
		case STEP.s_40:
			break;
		case STEP.s_41:
			SetStep(STEP.s_42);
			FocusObj();
			SetFocus();
			SetMask(ALPHA.HALF);
			// The handler stays on the unit's button for good. The m_Step check stops later
			// clicks, made during other steps, from calling BeginerPause again.
			UIEventListener.Get(m_Obj.GetComponent<UnitObj>().m_EventBtn).onClick += delegate(GameObject go)
			{
				if (m_Step == STEP.s_42)
				{
					SetStep(STEP.s_43);
					BattleWnd.g_Self.BeginerPause();
				}
			};
			break;
		case STEP.s_42:
			break;
		case STEP.s_43:
			// Continues once the unit's shine sprite is no longer "132" after the click, then puts
			// the unit back where SetObj recorded it.
			if (m_Obj.GetComponent<UnitObj>().m_ShineBg.spriteName != "132")
			{
				SetStep(STEP.s_44);
				ClearAll();
			}
			break;
		case STEP.s_44:
			// BattleTime is polled each frame. At 12 or more, the battle pauses for the next pair
			// of prompts.
			if (BattleWnd.g_Self.BattleTime >= 12.0f)
			{
				SetStep(STEP.s_45);
				BattleWnd.g_Self.BeginerPause();
				m_Sprite.spriteName = "346";
				SpriteShow(true);
				CreatTipWnd(217, delegate() { SetStep(STEP.s_46); SpriteShow(false); }, true);
			}
			break;
		case STEP.s_45:
			break;
		case STEP.s_46:
			SetStep(STEP.s_47);
			CreatTipWnd(320, delegate()
			            {
				            SetDragTip();
				            SetMask(ALPHA.HALF);
				            // Swipe detection: a drag on this window's collider with a negative x
				            // delta, while the step is s_47, advances the lesson, and the handler
				            // then removes itself. Drags to the right are ignored.
				            UIEventListener.Get(m_Collider.gameObject).onDrag =
					            delegate(GameObject go, Vector2 v2)
				            {
				                if (m_Step == STEP.s_47 && v2.x < 0)
				                {
				                    SetStep(STEP.s_48);
				                    SetMask(ALPHA.NONE);
				                    ClearDragTip();
				                    UIEventListener.Get(m_Collider.gameObject).onDrag = null;
				                }
				            };
			            }, false);
			break;
		case STEP.s_47:
			break;
		case STEP.s_48:
		{
			// Scrolls the battle background by calling BeginerDrag(-300f) every frame until its
			// local x is -1023 or less, then pauses. How far one call moves it is decided by
			// BeginerDrag.
			Vector3 localPos = BattleWnd.g_Self.m_BgTransform.localPosition;
			if (localPos.x <= -1023.0f)
			{
				SetStep(STEP.s_49);
				BattleWnd.g_Self.BeginerPause();
			}
			else
			{
				BattleWnd.g_Self.BeginerDrag(-300f);
			}
			break;
		}
		case STEP.s_49:
			if (BattleWnd.g_Self.BattleTime >= 15.0f)
			{
				SetStep(STEP.s_50);
				BattleWnd.g_Self.BeginerPause();
				CreatTipWnd(332, delegate()
				            {
					            SetStep(STEP.s_51);
				            }, false);
			}
			break;
		case STEP.s_50:
			break;
		case STEP.s_51:
		{
			// Same pattern as s_37 to s_43, here for unit 0: wait for the shine sprite, highlight
			// the unit, and react only to a click made at s_52.
			UnitObj unit = BattleWnd.g_Self.GetUniObj(0);
			if (unit.m_ShineBg.spriteName == "132")
			{
				SetStep(STEP.s_52);
				SetAll(unit.gameObject);
				UIEventListener.Get(m_Obj.GetComponent<UnitObj>().m_EventBtn).onClick +=
					delegate(GameObject go)
				{
					if (m_Step == STEP.s_52)
					{
						SetStep(STEP.s_53);
						BattleWnd.g_Self.BeginerPause();
						ClearAll();
					}
				};
			}
			break;
		}
		case STEP.s_52:
			break;
		case STEP.s_53:
			SetStep(STEP.s_54);
			SetTime(m_BreakTime, delegate()
			        {
						SetStep(STEP.s_55);
			        });
			break;
		case STEP.s_54:
			break;
		case STEP.s_55:
		{
			// Unit 3 follows the same pattern, except that the battle is paused before the
			// highlight is shown rather than only after the click.
			UnitObj unit = BattleWnd.g_Self.GetUniObj(3);
			if (unit.m_ShineBg.spriteName == "132")
			{
				BattleWnd.g_Self.BeginerPause();
				SetStep(STEP.s_56);
				SetAll(unit.gameObject);
				UIEventListener.Get(m_Obj.GetComponent<UnitObj>().m_EventBtn).onClick +=
					delegate(GameObject go)
				{
					if (m_Step == STEP.s_56)
					{
						SetStep(STEP.s_57);
						BattleWnd.g_Self.BeginerPause();
						ClearAll();
					}
				};
			}
			break;
		}
		case STEP.s_56:
			break;
		case STEP.s_57:
			// Two-part wait: s_57 waits for an AssemblyCutInEff to exist and s_58 waits for it to
			// be gone, so tip 399 appears only after that effect has finished.
			if (AssemblyCutInEff.g_Current != null)
			{
				SetStep(STEP.s_58);
			}
			break;
		case STEP.s_58:
			if (AssemblyCutInEff.g_Current == null)
			{
				SetStep(STEP.s_59);
				BattleWnd.g_Self.BeginerPause();
				CreatTipWnd(399,
				            delegate()
				            {
					            SetStep(STEP.s_60);
				            }, false);
			}
			break;
		case STEP.s_59:
			break;
		case STEP.s_60:
			SetStep(STEP.s_61);
			m_Sprite.spriteName = "383";
			SpriteShow(true);
			CreatTipWnd(400,
			            delegate()
			            {
				            SetStep(STEP.s_62);
				            SpriteShow(false);
			            }, true);
			break;
		case STEP.s_61:
			break;
		case STEP.s_62:
			SetStep(STEP.s_63);
			m_Sprite.spriteName = "384";
			SpriteShow(true);
			CreatTipWnd(401,
			            delegate()
						{
							SetStep(STEP.s_64);
							SpriteShow(false);
							BattleWnd.g_Self.BeginerPause();
						}, true);
			break;
		case STEP.s_63:
			break;
		case STEP.s_64:
			// Polls for a BossCutInEff. As soon as one exists, the battle pauses and tip 213 is
			// shown over it.
			if (BossCutInEff.g_Current != null)
			{
				SetStep(STEP.s_65);
				BattleWnd.g_Self.BeginerPause();
				m_Sprite.spriteName = "341";
				SpriteShow(true);
				CreatTipWnd(213, delegate() { SetStep(STEP.s_66); SpriteShow(false); }, true);
			}
			break;
		case STEP.s_65:
			break;
		case STEP.s_66:
		{
			SoldierUnit obj = BattleWnd.g_Self.GetSoldierUnit;
			// Waits until the soldier cooldown bar's fillAmount is exactly 1.0. The soldier is
			// highlighted only in the tip's callback, with the ring offset by (0, 45).
			if (obj.m_CDBar.fillAmount == 1.0f)
			{
				SetStep(STEP.s_67);
				m_Sprite.spriteName = "385";
				SpriteShow(true);
				CreatTipWnd(226, delegate()
						  {
							SetStep(STEP.s_68);
							SpriteShow(false);
							SetAll(obj.gameObject, new Vector2(0.0f, 45.0f));
						  }, true);
			}
			break;
		}
		case STEP.s_67:
			break;
		case STEP.s_68:
			SetStep(STEP.s_69);
			// SetAll in the s_66 tip callback made the soldier m_Obj. The click is only acted on
			// while the step is still s_69.
			UIEventListener.Get(m_Obj.GetComponent<SoldierUnit>().m_EventBtn).onClick +=
				delegate(GameObject go)
				{
					if (m_Step == STEP.s_69)
					{
						SetStep(STEP.s_70);
						BattleWnd.g_Self.BeginerPause();
						ClearAll();
					}
				};
			break;
		case STEP.s_69:
			break;
		case STEP.s_70:
			// Waits for the Report window, then 3 s, before highlighting ReturnBtn in s_72.
			if (Report.g_Self != null)
			{
				SetStep(STEP.s_71);
				SetTime(3,
					delegate()
				    {
				        SetStep(STEP.s_72);
				    });
			}
			break;
		case STEP.s_71:
			break;
		case STEP.s_72:
			if (Report.g_Self != null)
			{
				SetStep(STEP.s_73);
				SetAll(ReturnBtn.g_Self.gameObject);
				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
				    {
						if (m_Step == STEP.s_73)
						{
							SetStep(STEP.s_74);
							ClearAll();
						}
				    };
			}
			break;
		case STEP.s_73:
			break;
		case STEP.s_74:
			SetStep(STEP.s_75);
			SetTime(m_BreakTime, delegate()
			        {
				        SetStep(STEP.s_76);
			        });
			break;
		case STEP.s_75:
			break;
		case STEP.s_76:
			// After the first return, both ReturnBtn and MapWnd must exist before the second
			// return is highlighted.
			if (ReturnBtn.g_Self != null &&
				MapWnd.g_Self != null)
			{
				SetStep(STEP.s_77);
				SetAll(ReturnBtn.g_Self.gameObject);
				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
				    {
						SetStep(STEP.s_78);
						ClearAll();
				    };
			}
			break;
		case STEP.s_77:
			break;
		case STEP.s_78:
			// Finishes once the main window is up and a server reply has been reported; Refresh
			// then moves to the next lesson. CheckProtocolBack is only called, and so only
			// consumes the flag, while MainWnd exists.
			if (MainWnd.g_Self != null)
			{
				if (CheckProtocolBack() == true)
				{
					Refresh();
				}
			}
			break;
		}
	}

	/// <summary>
	/// 導入 機甲兌換室.
	/// </summary>
	private void Part_2()
	{
		// Exchange-room lesson: open the exchange, pick the second filter tab, switch the type to
		// mech if needed, open the first offer, close its tip and return twice.
		switch (m_Step)
		{
		case STEP.s_01:
			if (MainWnd.g_Self != null)
			{
				SetStep(STEP.s_02);
				SetTalk(3,
				delegate()
				{
					SetTime(m_BreakTime,
						delegate()
				        {
				            SetStep(STEP.s_03);
				        });
				});
			}
			break;
		case STEP.s_02:
			break;
		case STEP.s_03:
			SetStep(STEP.s_04);
			MainWndBtn changeBtn = MainWnd.g_Self.m_ExchangeBtn;

			SetAll(changeBtn.gameObject);

			UIEventListener listener = UIEventListener.Get(changeBtn.m_EventBtn);
			listener.onDrag = null;
			listener.onClick += delegate(GameObject go)
			{
				ClearAll();
				SetStep(STEP.s_05);
			};
			break;
		case STEP.s_04:
			break;
		case STEP.s_05:
			if (ExchangeWnd.g_Self != null)
			{
				SetStep(STEP.s_06);

				SetTime(m_BreakTime,
					delegate()
				    {
				        SetStep(STEP.s_07);
				    });
			}
			break;
		case STEP.s_06:
			break;
		case STEP.s_07:
		{
			SetStep(STEP.s_08);

			GameObject newBg1 = null;
			// Dims the first and third tabs by cloning each tab background, moving the clone 100
			// units lower in z and tinting it black at alpha 128 (half of 255). The clones are
			// captured by the click handler, which destroys them.
			Transform firstTab = ExchangeWnd.g_Self.m_WndNeedTypeTransform.GetChild(0);
			if (firstTab != null)
			{
				GameObject bg = firstTab.GetComponent<WndNeedTypeObj>().m_BG.gameObject;

				if (bg != null)
				{
					newBg1 = UnityEngine.Object.Instantiate(bg) as GameObject;
					newBg1.transform.parent = bg.transform.parent;
					newBg1.transform.position = bg.transform.position + new Vector3(0, 0, -100);
					newBg1.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
				}
			}

			GameObject newBg2 = null;
			Transform thirdTab = ExchangeWnd.g_Self.m_WndNeedTypeTransform.GetChild(2);
			if (thirdTab != null)
			{
				GameObject bg = thirdTab.GetComponent<WndNeedTypeObj>().m_BG.gameObject;

				if (bg != null)
				{
					newBg2 = UnityEngine.Object.Instantiate(bg) as GameObject;
					newBg2.transform.parent = bg.transform.parent;
					newBg2.transform.position = bg.transform.position + new Vector3(0, 0, -100);
					newBg2.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
				}
			}

			Transform secondTab = ExchangeWnd.g_Self.m_WndNeedTypeTransform.GetChild(1);

			if (secondTab != null)
			{
				// Only the second tab is highlighted. Its click clears the highlight and removes
				// both dimming clones.
				SetAll(secondTab.gameObject);
				UIEventListener.Get(secondTab.GetComponent<WndNeedTypeObj>().m_EventBtn).onClick +=
					delegate(GameObject go)
					{
						SetStep(STEP.s_09);
						ClearAll();

						if (newBg1 != null)
							UnityEngine.Object.Destroy(newBg1);

						if (newBg2 != null)
							UnityEngine.Object.Destroy(newBg2);
				    };
			}
			break;
		}
		case STEP.s_08:
			break;
		case STEP.s_09:
			SetStep(STEP.s_10);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_11);
				});
			break;
		case STEP.s_10:
			break;
		case STEP.s_11:
		{
			// If the type label already shows the mech string, the type selection is skipped and
			// the lesson goes straight to s_14.
			if (ExchangeWnd.g_Self.WndTypeObj.m_Text.text != _STRINGDATA_.GetString(ExchangeWnd.g_Self.MechStrID))
			{
				SetStep(STEP.s_12);
			}
			else
			{
				SetStep(STEP.s_14);
			}
			break;
		}
		case STEP.s_12:
			SetStep(STEP.s_13);

			Transform InfoTrans = ExchangeWnd.g_Self.m_Info;
			Vector3 InfoPos = InfoTrans.position;

			// Moves the info panel to this window's z so the dimming does not cover it. Its
			// original position is kept in InfoPos and restored by the click handler.
			InfoTrans.position = new Vector3(InfoPos.x, InfoPos.y, transform.position.z);

			GameObject tempObj = null;
			foreach (Transform wndType in ExchangeWnd.g_Self.m_WndTypeTransform.GetChildList())
			{
				if (wndType.GetComponent<WndTypeObj>().m_Text.text == _STRINGDATA_.GetString(ExchangeWnd.g_Self.MechStrID))
				{
					tempObj = wndType.gameObject;
					break;
				}
			}

			// If no type entry shows the mech string, the case ends here with the step already at
			// s_13, and no highlight or handler is set.
			if (tempObj == null)
				break;

			SetAll(tempObj);

			GameObject infoBgObj = ExchangeWnd.g_Self.m_InfoBg.gameObject;
			// A dark copy of the info background, parented to this window 50 units lower in z. It
			// carries a trigger BoxCollider sized to the widget, which takes taps on the info
			// panel while the type entry is highlighted.
			GameObject tempMask = UnityEngine.Object.Instantiate(infoBgObj, infoBgObj.transform.position + new Vector3(0.0f, 0.0f, -50.0f), infoBgObj.transform.rotation) as GameObject;
			tempMask.transform.parent = transform;
			UIWidget mask = tempMask.GetComponent<UISprite>();
			mask.color = new Color32(0, 0, 0, 128);

			BoxCollider bc = tempMask.AddComponent<BoxCollider>();
			bc.size = mask.localSize;
			bc.isTrigger = true;

			UIEventListener.Get(m_Obj.GetComponent<WndTypeObj>().m_EventBtn).onClick +=
				delegate(GameObject go)
				{
					if (m_Step == STEP.s_13)
					{
						SetStep(STEP.s_14);
						UnityEngine.Object.Destroy(tempMask);

						InfoTrans.position = new Vector3(InfoPos.x, InfoPos.y, InfoPos.z);
						ClearAll();
					}
				};
			break;
		case STEP.s_13:
			break;
		case STEP.s_14:
			SetStep(STEP.s_15);
			SetTime(m_BreakTime,
			        delegate()
				    {
				        SetStep(STEP.s_16);
				    });
			break;
		case STEP.s_15:
			break;
		case STEP.s_16:
			SetStep(STEP.s_17);

			ExchangeObj firstIcon = ExchangeWnd.g_Self.m_Grid.GetChild(0).GetComponent<ExchangeObj>();
			SetAll(firstIcon.m_Button.gameObject);
			// Rings the first offer's button and switches that offer into its beginner mode. The
			// click on m_Obj then waits for MechTipWnd in s_18.
			firstIcon.SetBeginer();

			UIEventListener.Get(m_Obj).onClick +=
				delegate(GameObject go)
			    {
					SetStep(STEP.s_18);
					ClearAll();
			    };
			break;
		case STEP.s_17:
			break;
		case STEP.s_18:
		{
			if (MechTipWnd.g_Self != null)
			{
				SetStep(STEP.s_19);

				SetTime(m_BreakTime,
					delegate()
			        {
				        SetStep(STEP.s_20);
			        });
				// Turns off the tip's tap collider for the m_BreakTime pause, so the tip cannot be
				// closed before it is highlighted; s_20 turns it back on.
				MechTipWnd.g_Self.m_Event.GetComponent<BoxCollider>().enabled = false;
			}
			break;
		}
		case STEP.s_19:
			break;
		case STEP.s_20:
		{
			SetStep(STEP.s_21);
			SetObj(MechTipWnd.g_Self.m_Event);
			FocusObj();
			SetTouchTip(new Vector2(300.0f, 0.0f));
			BoxCollider box = MechTipWnd.g_Self.m_Event.GetComponent<BoxCollider>();
			box.enabled = true;
			// Re-enables the tap area with centre (300, 0) and size (600, 768), a 600-wide box
			// whose left edge is at the object's local x 0, matching the touch hint at (300, 0).
			box.center = new Vector3(300, 0.0f, 0.0f);
			box.size = new Vector3(600, 768, 0.0f);

			UIEventListener.Get(MechTipWnd.g_Self.m_Event).onClick +=
				delegate(GameObject go)
			    {
					if (m_Step == STEP.s_21)
					{
						// The step stays at s_21 until the timer fires, so another tap in that
						// time restarts the timer.
						SetTime(m_BreakTime, delegate()
						        {
						            SetStep(STEP.s_22);
						        });
						ClearAll();
					}
			    };
		}
			break;
		case STEP.s_21:
			break;
		case STEP.s_22:
			SetStep(STEP.s_23);
			SetAll(ReturnBtn.g_Self.gameObject);

			// Resets the offer scroll view and the tab grid before the first return is offered.
			ExchangeWnd.g_Self.m_ScrollView.ResetPosition();
			ExchangeWnd.g_Self.m_WndNeedTypeTransform.Reposition();

			UIEventListener.Get(m_Obj).onClick += delegate(GameObject go)
			{
				if (m_Step == STEP.s_23)
				{
					SetStep(STEP.s_24);
					ClearAll();
				}
			};
			break;
		case STEP.s_23:
			break;
		case STEP.s_24:
			SetStep(STEP.s_25);
			SetTime(m_BreakTime,
			        delegate()
			        {
				        SetStep(STEP.s_26);
			        });
			break;
		case STEP.s_25:
			break;
		case STEP.s_26:
		{
			SetStep(STEP.s_27);
			SetAll(ReturnBtn.g_Self.gameObject);

			// Before the second return all three tabs are dimmed. The clones are removed only when
			// the return click comes at s_27.
			GameObject newBg1 = null;
			Transform firstTab = ExchangeWnd.g_Self.m_WndNeedTypeTransform.GetChild(0);
			if (firstTab != null)
			{
				GameObject bg = firstTab.GetComponent<WndNeedTypeObj>().m_BG.gameObject;

				if (bg != null)
				{
					newBg1 = UnityEngine.Object.Instantiate(bg) as GameObject;
					newBg1.transform.parent = bg.transform.parent;
					newBg1.transform.position = bg.transform.position + new Vector3(0, 0, -100);
					newBg1.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
				}
			}

			GameObject newBg2 = null;
			Transform secondTab = ExchangeWnd.g_Self.m_WndNeedTypeTransform.GetChild(1);
			if (secondTab != null)
			{
				GameObject bg = secondTab.GetComponent<WndNeedTypeObj>().m_BG.gameObject;

				if (bg != null)
				{
					newBg2 = UnityEngine.Object.Instantiate(bg) as GameObject;
					newBg2.transform.parent = bg.transform.parent;
					newBg2.transform.position = bg.transform.position + new Vector3(0, 0, -100);
					newBg2.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
				}
			}

			GameObject newBg3 = null;
			Transform thirdTab = ExchangeWnd.g_Self.m_WndNeedTypeTransform.GetChild(2);
			if (thirdTab != null)
			{
				GameObject bg = thirdTab.GetComponent<WndNeedTypeObj>().m_BG.gameObject;

				if (bg != null)
				{
					newBg3 = UnityEngine.Object.Instantiate(bg) as GameObject;
					newBg3.transform.parent = bg.transform.parent;
					newBg3.transform.position = bg.transform.position + new Vector3(0, 0, -100);
					newBg3.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
				}
			}

			UIEventListener.Get(m_Obj).onClick +=
				delegate(GameObject go)
			    {
					if (m_Step == STEP.s_27)
					{
						SetStep(STEP.s_28);
						ClearAll();

						if (newBg1 != null)
							UnityEngine.Object.Destroy(newBg1);

						if (newBg2 != null)
							UnityEngine.Object.Destroy(newBg2);

						if (newBg3 != null)
							UnityEngine.Object.Destroy(newBg3);
					}
			    };
			break;
		}
		case STEP.s_27:
			break;
		case STEP.s_28:
			// MainWnd is checked first, so the reply flag is consumed only once the main window
			// exists.
			if (MainWnd.g_Self != null &&
			    CheckProtocolBack() == true)
			{
				Refresh();
			}
			break;
		}
	}

	/// <summary>
	/// 機甲界面.
	/// </summary>
	private void Part_3()
	{
		// Mech-window lesson, with three sub-lessons for entering, levelling up and selecting
		// mechs. s_04 picks where to start.
		switch (m_Step)
		{
		case STEP.s_01:
			if (MainWnd.g_Self != null)
			{
				SetStep(STEP.s_02);
				SetTalk(4,
				delegate()
				{
					SetTime(m_BreakTime,
						delegate()
				        {
				            SetStep(STEP.s_03);
				        });
				});
			}
			break;
		case STEP.s_02:
			break;
		case STEP.s_03:
		{
			SetStep(STEP.s_04);
			MainWndBtn changeBtn = MainWnd.g_Self.m_MechBtn;

			// The Vector3 offset is converted to the Vector2 that SetAll takes, dropping z. The
			// click handler only clears the highlight; s_04 moves on by polling for MechWnd.
			SetAll(changeBtn.gameObject, new Vector3(-40.0f, -70.0f, 0.0f));

			UIEventListener listener = UIEventListener.Get(changeBtn.m_EventBtn);
			listener.onDrag = null;
			listener.onClick += delegate(GameObject go)
			{
				ClearAll();
			};
			break;
		}
		case STEP.s_04:
			if (MechWnd.g_Self != null)
			{
				SetStep(STEP.s_05);

				// The flags are read when the 0.6 s timer fires. The first missing flag picks the
				// sub-lesson: ENTER_MECHWND goes to s_06, MECH_LVUP to s_20, SELECT_MECH to s_30.
				// When none is missing the step stays at s_05.
				SetTime(m_BreakTime + 0.3f,
					delegate()
				{
					if (!TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)BEGINER_FLAG.ENTER_MECHWND))
					{
						SetStep(STEP.s_06);
					}
					else if (!TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)BEGINER_FLAG.MECH_LVUP))
					{
						SetStep(STEP.s_20);
					}
					else if (!TalvoviaTool.IsFlag(GData.g_PlayerData.GetAccountData.lFlag, (long)BEGINER_FLAG.SELECT_MECH))
					{
						SetStep(STEP.s_30);
					}
					
				});
			}
			break;
		case STEP.s_05:
			break;
		case STEP.s_06:
		{
			// Highlights the first mech entry in the grid with the ring offset by (0, 50). Its
			// click clears the highlight and moves on to s_08.
			Transform obj = MechWnd.g_Self.m_SetMechObjGrid.GetChild(0);
			if (obj != null)
			{
				SetStep(STEP.s_07);
				SetAll(obj.gameObject, new Vector2(0.0f, 50.0f));
				UIEventListener.Get(obj.GetComponent<SetMechobj>().m_EventBtn).onClick +=
					delegate(GameObject go)
				{
					ClearAll();
				    SetStep(STEP.s_08);
				};
			}
			break;
		}
		case STEP.s_07:
			break;
		case STEP.s_08:
			SetStep(STEP.s_09);
			SetTime(m_BreakTime,
			        delegate()
			        {
				        SetStep(STEP.s_10);
			        });
			break;
		case STEP.s_09:
			break;
		case STEP.s_10:
		{
			Transform mech = MechWnd.g_Self.m_SetMechObjGrid.GetChild(0);
			if (mech != null)
			{
				SetStep(STEP.s_11);
				// The step moves to s_11 before the lookups, so a null at any level leaves the
				// case with no highlight and no handler.
				GameObject obj = null;

				Transform TempBtnGroupTrans = mech.GetComponent<SetMechobj>().m_BtnGroupTransform;
				if (TempBtnGroupTrans == null)
					break;

				Transform groupTrans = TempBtnGroupTrans.GetChild(0);
				if (groupTrans == null)
					break;

				obj = groupTrans.GetComponent<MechWndBtnGroup>().m_StatusBtn;

				if (obj == null)
					break;

				SetAll(obj);
				UIEventListener.Get(obj).onClick +=
					delegate(GameObject go)
				{
					ClearAll();
					SetStep(STEP.s_12);
				};
			}
			break;
		}
		case STEP.s_11:
			break;
		case STEP.s_12:
			if (MechStatusWnd.g_Self != null)
			{
				SetStep(STEP.s_13);
				SetTime(m_BreakTime,
				        delegate()
				        {
					        SetStep(STEP.s_14);
				        });
			}
			break;
		case STEP.s_13:
			break;
		case STEP.s_14:
			SetStep(STEP.s_15);

			GameObject lvUpBtn = MechStatusWnd.g_Self.m_LvUpBtn;
			SetAll(lvUpBtn);

			// The level-up button is ringed, and the status window is switched to its beginner
			// mode before the click is awaited.
			MechStatusWnd.g_Self.SetBeginer();

			UIEventListener.Get(lvUpBtn).onClick +=
				delegate(GameObject go)
				{
					SetStep(STEP.s_16);
					ClearAll();
				};
			break;
		case STEP.s_15:
			break;
		case STEP.s_16:
			// Waits for the server reply to the level-up before the status view is closed.
			if (CheckProtocolBack() == true)
			{
				SetStep(STEP.s_17);
				SetTime(m_BreakTime,
				        delegate()
				        {
					        SetStep(STEP.s_18);
				        });
			}
			break;
		case STEP.s_17:
			break;
		case STEP.s_18:
			SetStep(STEP.s_19);
			GameObject mechStBg = MechStatusWnd.g_Self.m_Bg;

			if (mechStBg == null)
				break;

			BoxCollider bc = mechStBg.GetComponent<BoxCollider>();

			if (bc == null)
				break;

			SetObj(mechStBg);
			FocusObj();
			// Moves the background collider's centre to (770, 0) and points the touch hint at
			// (370, 0), which shifts the tap area off the object's centre. The click clears the
			// highlight and waits m_BreakTime before s_20; the step stays at s_19 meanwhile.
			bc.center = new Vector3(770.0f, 0, 0);
			SetTouchTip(new Vector2(370.0f, 0.0f));

			UIEventListener.Get(mechStBg).onClick +=
			delegate(GameObject go)
			{
				ClearAll();
				SetTime(m_BreakTime,
					delegate()
				{
					SetStep(STEP.s_20);
				});
			};
			break;
		case STEP.s_19:
			break;
		case STEP.s_20:
			SetStep(STEP.s_21);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_22);
				});
			break;
		case STEP.s_21:
			break;
		case STEP.s_22:
		{
			// Second part starts from the second mech entry (child 1), again with the ring offset
			// by (0, 50).
			Transform mech = MechWnd.g_Self.m_SetMechObjGrid.GetChild(1);
			if (mech != null)
			{
				SetStep(STEP.s_23);
				SetAll(mech.gameObject, new Vector2(0.0f, 50.0f));
				UIEventListener.Get(mech.GetComponent<SetMechobj>().m_EventBtn).onClick +=
					delegate(GameObject go)
					{
						ClearAll();
						SetStep(STEP.s_24);
					};
			}
			break;
		}
		case STEP.s_23:
			break;
		case STEP.s_24:
			SetStep(STEP.s_25);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_26);
				});
			break;
		case STEP.s_25:
			break;
		case STEP.s_26:
		{
			Transform mech = MechWnd.g_Self.m_SetMechObjGrid.GetChild(1);
			if (mech != null)
			{
				SetStep(STEP.s_27);

				Transform TempBtnGroupTrans = mech.GetComponent<SetMechobj>().m_BtnGroupTransform;
				if (TempBtnGroupTrans == null)
					break;

				Transform groupTrans = TempBtnGroupTrans.GetChild(0);
				if (groupTrans == null)
					break;

				MechWndBtnGroup btnGroup = groupTrans.GetComponent<MechWndBtnGroup>();
				if (btnGroup == null)
					break;
				
				GameObject obj = btnGroup.m_ActionBtn.gameObject;

				if (obj == null)
					break;

				SetAll(obj);
				// Assignment replaces the button's existing click handlers. This handler alone
				// sends C2B_SetMech with bBeginer true for the group's uid, reports a failed local
				// check with SendNote, and destroys the button group. s_28 then waits for the
				// reply.
				UIEventListener.Get(obj).onClick =
					delegate(GameObject go)
					{
						ClearAll();
						SetStep(STEP.s_28);

						C2B_SetMech oCmd = new C2B_SetMech();
						oCmd.lUID = btnGroup.GetUid;
						oCmd.bBeginer = true;
						DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, oCmd);

						if (result == DEFINE.RESULT.SUCCESS)
						{
							TalvoviaTool.Send(oCmd);
						}
						else
						{
							TalvoviaTool.SendNote(result);
						}

						btnGroup.DestroySelf();
					};
			}
			break;
		}
		case STEP.s_27:
			break;
		case STEP.s_28:
			if (CheckProtocolBack() == true)
			{
				SetStep(STEP.s_29);
				SetTime(m_BreakTime + 1.0f,
					delegate()
				    {
				        SetStep(STEP.s_30);
				    });
			}
			break;
		case STEP.s_29:
			break;
		case STEP.s_30:
		{
			SetStep(STEP.s_31);

			// The mech at index 4 in the mech window is the one the player is guided to select.
			MechObj mechObj = MechWnd.g_Self.GetMechObj(4);
			SetAll(mechObj.gameObject);
			UIEventListener.Get(mechObj.m_EventBtn).onClick +=
				delegate(GameObject go)
				{
					ClearAll();
					SetStep(STEP.s_32);
				};
			break;
		}
		case STEP.s_31:
			break;
		case STEP.s_32:
			SetStep(STEP.s_33);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_34);
				});
			break;
		case STEP.s_33:
			break;
		case STEP.s_34:
		{
			SetStep(STEP.s_35);

			MechWndBtnGroup btn = MechWndBtnGroup.g_Self;
			// The parent of the action button is highlighted, while the replacing click handler
			// sits on the button itself. It sends the same C2B_SetMech as s_26.
			SetAll(btn.m_ActionBtn.transform.parent.gameObject);
			UIEventListener.Get(btn.m_ActionBtn.gameObject).onClick = delegate(GameObject go)
			{
				ClearAll();

				C2B_SetMech oCmd = new C2B_SetMech();
				oCmd.lUID = btn.GetUid;
				oCmd.bBeginer = true;
				DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, oCmd);

				if (result == DEFINE.RESULT.SUCCESS)
				{
					TalvoviaTool.Send(oCmd);
				}
				else
				{
					TalvoviaTool.SendNote(result);
				}

				btn.DestroySelf();
			};
			break;
		}
		case STEP.s_35:
			if (CheckProtocolBack() == true)
			{
				SetStep(STEP.s_36);
				// After the reply, waits 0.8 s (m_BreakTime + 0.5f) before offering the return
				// button.
				SetTime(m_BreakTime + 0.5f,
					delegate()
				    {
				        SetStep(STEP.s_37);
				    });
			}
			break;
		case STEP.s_36:
			break;
		case STEP.s_37:
			if (ReturnBtn.g_Self != null)
			{
				SetStep(STEP.s_38);

				GameObject btn = ReturnBtn.g_Self.gameObject;
				SetAll(btn);
				UIEventListener.Get(btn).onClick +=
					delegate(GameObject go)
					{
						ClearAll();
					};
			}
			break;
		case STEP.s_38:
			// Ends without waiting for a server reply: the main window being up is enough to
			// refresh.
			if (MainWnd.g_Self != null)
			{
				Refresh();
			}
			break;
		}
	}

	/// <summary>
	/// 士兵介紹
	/// </summary>
	private void Part_4()
	{
		// Soldier lesson: swipe the main window, open the soldier list, pick the first soldier,
		// spend a point, train, confirm, close and return.
		switch (m_Step)
		{
		case STEP.s_01:
			if (MainWnd.g_Self != null)
			{
				SetStep(STEP.s_02);
				SetTalk(5,
				delegate()
				{
					SetStep(STEP.s_03);
				});
			}
			break;
		case STEP.s_02:
			break;
		case STEP.s_03:
			SetStep(STEP.s_04);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_05);
				});
			break;
		case STEP.s_04:
			break;
		case STEP.s_05:
			SetStep(STEP.s_06);
			SetDragTip();
			SetMask(ALPHA.HALF);
			// A leftward drag on this window's collider advances the lesson. There is no step
			// check here, because the handler removes itself on the first leftward drag.
			UIEventListener.Get(m_Collider.gameObject).onDrag =
				delegate(GameObject go, Vector2 v2)
				{
			        if (v2.x < 0)
			        {
			            SetStep(STEP.s_07);
						SetMask(ALPHA.NONE);
						ClearDragTip();
						UIEventListener.Get(m_Collider.gameObject).onDrag = null;
			        }
				};
			break;
		case STEP.s_06:
			break;
		case STEP.s_07:
		{
			// Scrolls the main window with BeginerDrag(-300f) each frame until the drag object's
			// world x is -512 or less.
			Vector3 dragObjPos = MainWnd.g_Self.m_DragObj.transform.position;
			if (dragObjPos.x <= -512.0f)
			{
				SetStep(STEP.s_08);
			}
			else
			{
				MainWnd.g_Self.BeginerDrag(-300f);
			}
			break;
		}
		case STEP.s_08:
			SetStep(STEP.s_09);
			SetTime(m_BreakTime, delegate()
			        {
			            SetStep(STEP.s_10);
			        });
			break;
		case STEP.s_09:
			break;
		case STEP.s_10:
		{
			if (ResourcesWnd.g_Self == null)
				return;

			SetStep(STEP.s_11);

			// Dims ResourcesWnd with a black half-alpha copy 100 units lower in z, carrying a
			// trigger collider sized to its widget. This window moves to local z -1000 meanwhile;
			// the click handler restores -3000 and destroys the copy.
			GameObject bg = ResourcesWnd.g_Self.m_Bg;
			GameObject newBg = UnityEngine.Object.Instantiate(bg) as GameObject;
			newBg.transform.parent = bg.transform.parent;
			newBg.transform.position = bg.transform.position + new Vector3(0, 0, -100);
			newBg.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);

			BoxCollider bc = newBg.AddComponent<BoxCollider>();
			bc.isTrigger = true;
			bc.size = newBg.GetComponent<UIWidget>().localSize;

			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1000.0f);

			MainWndBtn boardBtn = MainWnd.g_Self.m_BoardBtn;
			// The board button stops taking clicks while the soldier button is highlighted.
			boardBtn.m_EventBtn.GetComponent<Collider>().enabled = false;

			MainWndBtn soldierBtn = MainWnd.g_Self.m_SoldierBtn;

			SetAll(soldierBtn.gameObject, new Vector2(0.0f, -120.0f));

			UIEventListener listener = UIEventListener.Get(soldierBtn.m_EventBtn);
			listener.onDrag = null;
			listener.onClick += delegate(GameObject go)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3000.0f);
				ClearAll();
				SetStep(STEP.s_12);
				UnityEngine.Object.Destroy(newBg);
			};

			// BoardWnd
			Vector3 boardPos = MainWnd.g_Self.m_BoardBtn.gameObject.transform.position;
			// The board button is placed 20 units below the highlighted button's z, and its sprite
			// is greyed to (110, 110, 110).
			MainWnd.g_Self.m_BoardBtn.gameObject.transform.position = new Vector3(boardPos.x, boardPos.y, m_Obj.transform.position.z - 20);
			MainWnd.g_Self.m_BoardSprite.color = new Color32(110, 110, 110, 255);
			break;
		}
		case STEP.s_11:
			break;
		case STEP.s_12:
			if (GeneralWnd<SoldierChoiceWnd>.g_Self != null)
			{
				SetStep(STEP.s_13);

				List<SoldierChoiceObj> soldierList = GeneralWnd<SoldierChoiceWnd>.g_Self.GetSoldierObj();
				for (int i = 0; i < soldierList.Count; ++i)
				{
					// All soldier entries stop taking clicks until s_15 turns the first one back
					// on.
					soldierList[i].collider.enabled = false;
				}
			}
			break;
		case STEP.s_13:
			SetStep(STEP.s_14);
			SetTime(m_BreakTime + 0.2f,
				delegate()
				{
				    SetStep(STEP.s_15);
				});
			break;
		case STEP.s_14:
			break;
		case STEP.s_15:
			SetStep(STEP.s_16);

			List<SoldierChoiceObj> soldier = GeneralWnd<SoldierChoiceWnd>.g_Self.GetSoldierObj();
			for (int i = 0; i < soldier.Count; ++i)
			{
				if (i == 0)
				{
					// Only the first soldier gets its collider back and loses drag-scrolling. The
					// other owned soldiers are greyed to 100 and turned white again when the first
					// is clicked. Soldiers not owned are left as they are.
					SetObj(soldier[i].gameObject);
					m_Obj.collider.enabled = true;
					SetFocus(new Vector2(0.0f, -200.0f));
					SetMask(ALPHA.HALF);
					m_Obj.GetComponent<UIDragScrollView>().enabled = false;

					UIEventListener.Get(m_Obj).onClick +=
						delegate(GameObject go)
						{
							SetStep(STEP.s_17);
							SetMask(ALPHA.NONE);
							ClearFocus();
							m_Obj.collider.enabled = false;

							for (int j = 1; j < soldier.Count; ++j)
							{
								if (soldier[j].have == true)
									soldier[j].m_Sprite.color = new Color32(255, 255, 255, 255);
							}
						};
				}
				else if (soldier[i].have == true)
				{
					soldier[i].m_Sprite.color = new Color32(100, 100, 100, 255);
				}
			}
			break;
		case STEP.s_16:
			break;
		case STEP.s_17:
			SetStep(STEP.s_18);
			SetTime(m_BreakTime + 0.5f,
				delegate()
				{
				    SetStep(STEP.s_19);
				});
			break;
		case STEP.s_18:
			break;
		case STEP.s_19:
			SetStep(STEP.s_20);
			SetAll(GeneralWnd<SoldierChoiceWnd>.g_Self.m_PointBtn);

			UIEventListener.Get(m_Obj).onClick +=
				delegate(GameObject go)
				{
					SetStep(STEP.s_21);
					ClearAll();
				};
			break;
		case STEP.s_20:
			break;
		case STEP.s_21:
			if (GeneralWnd<SoldierPointWnd>.g_Self != null)
			{
				SetStep(STEP.s_22);
				SetTime(m_BreakTime,
					delegate()
				    {
				        SetStep(STEP.s_23);
				    });
			}
			break;
		case STEP.s_22:
			break;
		case STEP.s_23:
			SetStep(STEP.s_24);
			SetAll(GeneralWnd<SoldierPointWnd>.g_Self.m_UpBtn[0]);

			UIEventListener.Get(m_Obj).onClick +=
				delegate(GameObject go)
				{
					SetStep(STEP.s_25);
					ClearAll();
				};
			// Clears the up button's press handler after adding the click handler, leaving the
			// click as the only way to advance.
			UIEventListener.Get(m_Obj).onPress = null;
			break;
		case STEP.s_24:
			break;
		case STEP.s_25:
			SetStep(STEP.s_26);
			SetTime(m_BreakTime, delegate()
			        {
				        SetStep(STEP.s_27);
			        });
			break;
		case STEP.s_26:
			break;
		case STEP.s_27:
			SetStep(STEP.s_28);
			SetAll(GeneralWnd<SoldierPointWnd>.g_Self.m_TrainBtn.gameObject);

			// Assignment replaces the train button's click handlers, and BeginerTrain is called
			// instead. If a YesNoWnd is open, its three colliders are turned off until s_31 turns
			// on only OK.
			UIEventListener.Get(m_Obj).onClick =
				delegate(GameObject go)
				{
					ClearAll();
					SetStep(STEP.s_29);
					GeneralWnd<SoldierPointWnd>.g_Self.BeginerTrain();

					if (GeneralWnd<YesNoWnd>.g_Self != null)
					{
						GeneralWnd<YesNoWnd>.g_Self.m_CancelEvent.collider.enabled = false;
						GeneralWnd<YesNoWnd>.g_Self.m_OKEvent.collider.enabled = false;
						GeneralWnd<YesNoWnd>.g_Self.m_CloseBtn.collider.enabled = false;
					}
				};
			break;
		case STEP.s_28:
			break;
		case STEP.s_29:
			SetStep(STEP.s_30);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_31);
				});
			break;
		case STEP.s_30:
			break;
		case STEP.s_31:
			if (GeneralWnd<YesNoWnd>.g_Self != null)
			{
				SetStep(STEP.s_32);
				SetMask(ALPHA.NONE);
				SetObj(GeneralWnd<YesNoWnd>.g_Self.m_OKBtn);
				FocusObj();
				SetFocus();
				// Moves the dialog background 20 units lower in z, after FocusObj has brought the
				// OK button to this window's z.
				GeneralWnd<YesNoWnd>.g_Self.m_Bg.transform.position += new Vector3(0.0f, 0.0f, -20.0f);
				GeneralWnd<YesNoWnd>.g_Self.m_OKEvent.collider.enabled = true;

				UIEventListener.Get(GeneralWnd<YesNoWnd>.g_Self.m_OKEvent).onClick +=
					delegate(GameObject go)
					{
						ClearAll();
						SetStep(STEP.s_33);
					};
			}
			break;
		case STEP.s_32:
			break;
		case STEP.s_33:
			SetStep(STEP.s_34);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_35);
				});
			break;
		case STEP.s_34:
			break;
		case STEP.s_35:
			// CheckProtocolBack runs first, so it clears the flag on any frame it is true, whether
			// or not SoldierPointWnd exists then.
			if (CheckProtocolBack() == true &&
				GeneralWnd<SoldierPointWnd>.g_Self != null)
			{
				SetStep(STEP.s_36);
				SetObj(GeneralWnd<SoldierPointWnd>.g_Self.m_CloseBtn);
				FocusObj();

				SetTouchTip(new Vector2(420.0f, 50.0f));
				BoxCollider bc = m_Obj.GetComponent<BoxCollider>();
				// Enlarges the close button's collider to 250 by 800 around local (400, 0), with
				// the touch hint at (420, 50).
				bc.center = new Vector3(400.0f, 0, 0);
				bc.size = new Vector3(250, 800, 0);

				UIEventListener.Get(m_Obj).onClick += 
					delegate(GameObject go)
					{
						SetStep(STEP.s_37);
						ClearAll();
					};
			}
			break;
		case STEP.s_36:
			break;
		case STEP.s_37:
			if (GeneralWnd<ReturnBtn>.g_Self != null)
			{
				SetStep(STEP.s_38);
				SetAll(GeneralWnd<ReturnBtn>.g_Self.gameObject);

				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
				    {
				        SetStep(STEP.s_39);
				        ClearAll();
				    };
			}
			break;
		case STEP.s_38:
			break;
		case STEP.s_39:
			SetStep(STEP.s_40);
			SetTime(m_BreakTime + 0.5f,
				delegate()
				{
				    SetStep(STEP.s_41);
				});
			break;
		case STEP.s_40:
			break;
		case STEP.s_41:
			if (GeneralWnd<ReturnBtn>.g_Self != null)
			{
				SetStep(STEP.s_42);

				// Owned soldiers are greyed again before the last return is highlighted.
				List<SoldierChoiceObj> obj = GeneralWnd<SoldierChoiceWnd>.g_Self.GetSoldierObj();
				for (int i = 0; i < obj.Count; ++i)
				{
					if (obj[i].have == true)
						obj[i].m_Sprite.color = new Color32(100, 100, 100, 255);
				}

				SetAll(GeneralWnd<ReturnBtn>.g_Self.gameObject);
				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
				    {
				        SetStep(STEP.s_43);
				        ClearAll();
				    };
			}
			break;
		case STEP.s_42:
			break;
		case STEP.s_43:
			if (MainWnd.g_Self != null)
			{
				Refresh();
			}
			break;
		}
	}

	/// <summary>
	/// 武裝分配.
	/// </summary>
	private void Part_5()
	{
		// Equipment lesson: swipe, open the equip window, pick the first team unit, choose armour,
		// select it and return twice.
		switch (m_Step)
		{
		case STEP.s_01:
			if (MainWnd.g_Self != null)
			{
				SetStep(STEP.s_02);
				SetTalk(6,
				delegate()
				{
					SetStep(STEP.s_03);
				});
			}
			break;
		case STEP.s_02:
			break;
		case STEP.s_03:
			SetStep(STEP.s_04);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_05);
				});
			break;
		case STEP.s_04:
			break;
		case STEP.s_05:
			SetStep(STEP.s_06);
			SetDragTip();
			SetMask(ALPHA.HALF);
			UIEventListener.Get(m_Collider.gameObject).onDrag =
				delegate(GameObject go, Vector2 v2)
				{
			        if (v2.x < 0)
			        {
			            SetStep(STEP.s_07);
						SetMask(ALPHA.NONE);
						ClearDragTip();
						UIEventListener.Get(m_Collider.gameObject).onDrag = null;
			        }
				};
			break;
		case STEP.s_06:
			break;
		case STEP.s_07:
		{
			Vector3 dragObjPos = MainWnd.g_Self.m_DragObj.transform.position;
			// Same scroll as Part_4 s_07, but here reaching -512 also starts the pause before the
			// resources overlay.
			if (dragObjPos.x <= -512.0f)
			{
				SetStep(STEP.s_08);
				SetTime(m_BreakTime, delegate()
				        {
				            SetStep(STEP.s_09);
				        });
			}
			else
			{
				MainWnd.g_Self.BeginerDrag(-300f);
			}
			break;
		}
		case STEP.s_08:
			break;
		case STEP.s_09:
			if (ResourcesWnd.g_Self == null)
				return;

			SetStep(STEP.s_10);

			GameObject bg = ResourcesWnd.g_Self.m_Bg;
			GameObject newBg = UnityEngine.Object.Instantiate(bg) as GameObject;
			newBg.transform.parent = bg.transform.parent;
			newBg.transform.position = bg.transform.position + new Vector3(0, 0, -100);
			newBg.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);

			BoxCollider bc = newBg.AddComponent<BoxCollider>();
			bc.isTrigger = true;
			bc.size = newBg.GetComponent<UIWidget>().localSize;

			// Same overlay and depth swap as Part_4 s_10, with the equip button highlighted
			// instead of the soldier button.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1000.0f);

			MainWndBtn changeBtn = MainWnd.g_Self.m_EquipBtn;

			SetAll(changeBtn.gameObject, new Vector2(0.0f, -120.0f));

			UIEventListener listener = UIEventListener.Get(changeBtn.m_EventBtn);
			listener.onDrag = null;
			listener.onClick += delegate(GameObject go)
			{
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3000.0f);
				ClearAll();
				SetStep(STEP.s_11);
				UnityEngine.Object.Destroy(newBg);
			};

			// BoardWnd
			Vector3 boardPos = MainWnd.g_Self.m_BoardBtn.transform.position;
			MainWnd.g_Self.m_BoardBtn.gameObject.transform.position = new Vector3(boardPos.x, boardPos.y, m_Obj.transform.position.z - 20);
			MainWnd.g_Self.m_BoardSprite.color = new Color32(110, 110, 110, 255);
			break;
		case STEP.s_10:
			break;
		case STEP.s_11:
			if (GeneralWnd<EquipWnd>.g_Self != null)
			{
				SetStep(STEP.s_12);
				SetTime(m_BreakTime, delegate()
				        {
				            SetStep(STEP.s_13);
				        });
			}
			break;
		case STEP.s_12:
			break;
		case STEP.s_13:
			if (TeamUnitGroup.g_self != null)
			{
				SetStep(STEP.s_14);

				TeamUnit teamUnit = TeamUnitGroup.g_self.GetTeamUnitCol(0);
				SetObj(teamUnit.gameObject);
				// Focuses the first team unit at this window's z minus 5 with a centred ring. The
				// UISprite is added to the event button after SetObj has collected the widgets, so
				// it is not in m_ObjWidget.
				FocusObj(new Vector3(0, 0, -5));
				SetFocus();
				SetMask(ALPHA.HALF);
				teamUnit.m_EventBtn.AddComponent<UISprite>();

				UIEventListener.Get(teamUnit.m_EventBtn).onClick +=
					delegate(GameObject go)
					{
						ClearAll();
						SetStep(STEP.s_15);
					};
			}
			break;
		case STEP.s_14:
			break;
		case STEP.s_15:
			if (GeneralWnd<SetEquipWnd>.g_Self != null)
			{
				SetStep(STEP.s_16);
				SetTime(m_BreakTime,
					delegate()
				    {
				        SetStep(STEP.s_17);
				    });
			}
			break;
		case STEP.s_16:
			break;
		case STEP.s_17:
			if (GeneralWnd<SetEquipWnd>.g_Self != null)
			{
				SetStep(STEP.s_18);
				SetAll(GeneralWnd<SetEquipWnd>.g_Self.m_ArmorTransform.gameObject);
				// The first Obj under the armour group and, when there are at least two children,
				// the second child's Obj both have presses turned off while the group is
				// highlighted.
				m_Obj.transform.GetComponentInChildren<Obj>().SetAllowPress(false);
				int count = GeneralWnd<SetEquipWnd>.g_Self.m_ArmorTransform.childCount;
				if (count >= 2)
				{
					GameObject secEquip = SetEquipWnd.g_Self.m_ArmorTransform.GetChild(1).gameObject;
					Obj secObj = secEquip.GetComponent<Obj>();
					if (secObj != null)
					{
						secObj.SetAllowPress(false);
					}
				}
			}
			break;
		case STEP.s_18:
			// Two-stage wait on the selector value: s_18 clears the highlight once it leaves zero,
			// and s_19 goes on once it equals (1, 1, 1). Unity's Vector3 == compares
			// approximately, so a value within a tiny tolerance counts as equal.
			if (GeneralWnd<SetEquipWnd>.g_Self.m_Seletetor.value != new Vector3(0.0f, 0.0f, 0.0f))
			{
				ClearAll();
				SetStep(STEP.s_19);
			}
			break;
		case STEP.s_19:
			if (GeneralWnd<SetEquipWnd>.g_Self.m_Seletetor.value == new Vector3(1.0f, 1.0f, 1.0f))
			{
				SetStep(STEP.s_20);
				SetTime(m_BreakTime, delegate()
				        {
					        SetStep(STEP.s_21);
				        });
			}
			break;
		case STEP.s_20:
			break;
		case STEP.s_21:
			if (GeneralWnd<SetEquipWnd>.g_Self != null)
			{
				SetStep(STEP.s_22);

				GameObject secondEquip = GeneralWnd<SetEquipWnd>.g_Self.m_Grid.GetChild(1).gameObject;
				SetAll(secondEquip);
				secondEquip.GetComponent<Obj>().SetAllowPress(false);

				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
					{
						if (m_Step == STEP.s_22)
						{
							SetStep(STEP.s_23);
							ClearAll();
						}
					};
			}
			break;
		case STEP.s_22:
			break;
		case STEP.s_23:
			SetStep(STEP.s_24);
			SetTime(m_BreakTime, delegate()
			        {
				        SetStep(STEP.s_25);
			        });
			break;
		case STEP.s_24:
			break;
		case STEP.s_25:
			SetStep(STEP.s_26);

			SetAll(GeneralWnd<SetEquipWnd>.g_Self.m_SelectBtn.gameObject);

			UIEventListener.Get(m_Obj).onClick +=
				delegate(GameObject go)
				{
					SetStep(STEP.s_27);
					ClearAll();
				};
			break;
		case STEP.s_26:
			break;
		case STEP.s_27:
			SetStep(STEP.s_28);
			SetTime(m_BreakTime,
			        delegate()
			        {
				        SetStep(STEP.s_29);
			        });
			break;
		case STEP.s_28:
			break;
		case STEP.s_29:
			if (ReturnBtn.g_Self != null)
			{
				SetStep(STEP.s_30);
				SetAll(ReturnBtn.g_Self.gameObject);

				UIEventListener.Get(m_Obj).onClick += delegate(GameObject go)
				{
					SetStep(STEP.s_31);
					ClearAll();
				};
				// The team group is switched to its beginner mode at the same time as the first
				// return is highlighted.
				TeamUnitGroup.g_self.SetBeginer();
			}
			break;
		case STEP.s_30:
			break;
		case STEP.s_31:
			SetStep(STEP.s_32);
			SetTime(m_BreakTime, delegate()
			        {
				        SetStep(STEP.s_33);
			        });
			break;
		case STEP.s_32:
			break;
		case STEP.s_33:
			SetStep(STEP.s_34);
			SetAll(ReturnBtn.g_Self.gameObject);
			UIEventListener.Get(m_Obj).onClick += delegate(GameObject go)
			{
				SetStep(STEP.s_35);
				ClearAll();
			};
			break;
		case STEP.s_34:
			break;
		case STEP.s_35:
			// MainWnd is checked first, so the reply flag is only consumed once the main window
			// exists.
			if (MainWnd.g_Self != null &&
			    CheckProtocolBack() == true)
			{
				Refresh();
			}
			break;
		}
	}

	/// <summary>
	/// 扭蛋教學
	/// </summary>
	private void Part_6()
	{
		// Gashapon lesson: open the gashapon window, pick one machine, buy ten, confirm, tap
		// through the mech tips, confirm the result and return twice.
		switch (m_Step)
		{
		case STEP.s_01:
			if (MainWnd.g_Self != null)
			{
				SetStep(STEP.s_02);
				SetTalk(7,
				delegate()
				{
					SetStep(STEP.s_03);
				});
			}
			break;
		case STEP.s_02:
			break;
		case STEP.s_03:
			SetStep(STEP.s_04);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_05);
				});
			break;
		case STEP.s_04:
			break;
		case STEP.s_05:
		{
			// 點擊轉蛋.
			SetStep(STEP.s_06);

			MainWndBtn btn = MainWnd.g_Self.m_GashaponBtn;

			SetAll(btn.gameObject);

			UIEventListener listener = UIEventListener.Get(btn.m_EventBtn);
			listener.onDrag = null;
			listener.onClick += delegate(GameObject go)
			{
				ClearAll();
				SetStep(STEP.s_07);
			};
			break;
		}
		case STEP.s_06:
			break;
		case STEP.s_07:
			if (GashaponWnd.g_Self != null)
			{
				foreach (Transform obj in GashaponWnd.g_Self.m_Grid.GetChildList())
				{
					GashaponObj gObj = obj.GetComponent<GashaponObj>();
					GameObject eventObj = gObj.m_EventBtn;
					// Every machine's button stops taking clicks until s_09 turns one back on.
					eventObj.GetComponent<Collider>().enabled = false;
				}

				SetStep(STEP.s_08);
				SetTime(m_BreakTime,
				        delegate()
				        {
					        SetStep(STEP.s_09);
				        });
			}
			break;
		case STEP.s_08:
			break;
		case STEP.s_09:
			if (GashaponWnd.g_Self != null)
			{
				// Returns until the gashapon window reports m_Ready, so the step stays at s_09
				// until then.
				if (!GashaponWnd.g_Self.m_Ready)
					return;

				SetStep(STEP.s_10);
				int count = GashaponWnd.g_Self.m_Grid.GetChildList().Count;
				List<GameObject> temp = new List<GameObject>();
				for (int i = 0; i < count; ++i)
				{
					Transform child = GashaponWnd.g_Self.m_Grid.transform.GetChild(i);

					// Highlights the second-to-last child and dims every other one with a black
					// copy 100 units lower in z, kept in temp. Example: with 4 children, index 2
					// is highlighted and 0, 1 and 3 are dimmed. With a single child no index
					// matches and nothing is highlighted.
					if (i == count - 2)
					{
						GashaponObj gObj = child.GetComponent<GashaponObj>();
						GameObject eventObj = gObj.m_EventBtn;
						eventObj.GetComponent<Collider>().enabled = true;
						child.GetComponent<UIDragScrollView>().enabled = false;

						SetAll(child.gameObject);

						UIEventListener.Get(m_Obj).onClick +=
							delegate(GameObject go)
				        {
							ClearAll();
							SetStep(STEP.s_11);

							foreach (GameObject obj in temp)
							{
								Destroy(obj);
								// The click destroys the dimming copies, and the scroll view reset
								// and grid reposition run once per destroyed copy.
								GashaponWnd.g_Self.scrollview.ResetPosition();
								GashaponWnd.g_Self.m_Grid.Reposition();
							}
				        };
					}
					else
					{
						GashaponObj gObj = child.GetComponent<GashaponObj>();

						GameObject newBg = UnityEngine.Object.Instantiate(gObj.Bg.gameObject) as GameObject;
						newBg.transform.parent = child.transform;
						newBg.transform.position = child.transform.position + new Vector3(0, 0, -100);
						newBg.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
						temp.Add(newBg);
					}
				}
			}
			break;
		case STEP.s_10:
			break;
		case STEP.s_11:
			SetStep(STEP.s_12);
			SetTime(m_BreakTime + 0.1f,
				delegate()
				{
				    SetStep(STEP.s_13);
				});
			break;
		case STEP.s_12:
			break;
		case STEP.s_13:
			if (GashaponInfo.g_Self != null)
			{
				SetStep(STEP.s_14);
				SetAll(GashaponInfo.g_Self.TenCostBtn);

				// The ten-draw cost button is ringed, and the info panel is switched to its
				// beginner mode.
				GashaponInfo.g_Self.SetBeginer();

				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
				    {
				        SetStep(STEP.s_15);
				        ClearAll();
				    };
			}
			break;
		case STEP.s_14:
			break;
		case STEP.s_15:
			if (YesNoWnd.g_Self != null)
			{
				// Replaces the dialog text with string 402 and turns off all three dialog buttons.
				// s_17 then turns on only OK.
				GeneralWnd<YesNoWnd>.g_Self.m_Comment.text = _STRINGDATA_.GetString(402u);
				GeneralWnd<YesNoWnd>.g_Self.m_CancelEvent.collider.enabled = false;
				GeneralWnd<YesNoWnd>.g_Self.m_OKEvent.collider.enabled = false;
				GeneralWnd<YesNoWnd>.g_Self.m_CloseBtn.collider.enabled = false;
				SetStep(STEP.s_16);
				SetTime(m_BreakTime, delegate()
				        {
				            SetStep(STEP.s_17);
				        });
			}
			break;
		case STEP.s_16:
			break;
		case STEP.s_17:
			if (YesNoWnd.g_Self != null)
			{
				SetStep(STEP.s_18);
				SetMask(ALPHA.NONE);
				SetObj(GeneralWnd<YesNoWnd>.g_Self.m_OKBtn);
				FocusObj();
				SetFocus();
				GeneralWnd<YesNoWnd>.g_Self.m_Bg.transform.position += new Vector3(0.0f, 0.0f, -20.0f);
				GeneralWnd<YesNoWnd>.g_Self.m_OKEvent.collider.enabled = true;

				UIEventListener.Get(GeneralWnd<YesNoWnd>.g_Self.m_OKEvent).onClick += delegate(GameObject go)
				{
					ClearAll();
					SetStep(STEP.s_19);
				};
			}
			break;
		case STEP.s_18:
			break;
		case STEP.s_19:
			if (GeneralWnd<DoGashaponWnd>.g_Self != null)
			{
				// While the draw window is open, each mech tip that pops up gets a tap area and
				// handler. The m_bMechTipHooked flag stops a new handler being added every frame for the same
				// tip, and it is cleared when that tip is tapped.
				if (GeneralWnd<DoGashaponWnd>.g_Self.m_Done == true)
				{
					// Once the draw window reports m_Done, tip handling stops and the confirm
					// button is highlighted next frame.
					SetStep(STEP.s_20);
				}
				else if (MechTipWnd.g_Self != null &&
				         m_bMechTipHooked == false)
				{
					m_bMechTipHooked = true;
					SetObj(MechTipWnd.g_Self.m_Event);
					FocusObj();
					SetTouchTip(new Vector2(300.0f, 0.0f));
					BoxCollider box = MechTipWnd.g_Self.m_Event.GetComponent<BoxCollider>();
					box.enabled = true;
					box.center = new Vector3(300, 0.0f, 0.0f);
					box.size = new Vector3(600, 768, 0.0f);
					UIEventListener.Get(MechTipWnd.g_Self.m_Event).onClick +=
					delegate(GameObject go)
					{
						ClearAll();
						m_bMechTipHooked = false;
					};
				}
			}
			break;
		case STEP.s_20:
			// 確認.
			SetStep(STEP.s_21);
			// The highlight goes on OKBtnObj, while the click handler goes on OKBtn.
			SetAll(GeneralWnd<DoGashaponWnd>.g_Self.OKBtnObj);

			UIEventListener.Get(GeneralWnd<DoGashaponWnd>.g_Self.OKBtn).onClick +=
				delegate(GameObject go)
			    {
			        SetStep(STEP.s_22);
				    ClearAll();
			    };
			break;
		case STEP.s_21:
			break;
		case STEP.s_22:
			SetStep(STEP.s_23);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_24);
				});
			break;
		case STEP.s_23:
			break;
		case STEP.s_24:
			if (GeneralWnd<ReturnBtn>.g_Self != null)
			{
				SetStep(STEP.s_25);

				SetAll(GeneralWnd<ReturnBtn>.g_Self.gameObject);
				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
				{
					if (m_Step == STEP.s_25)
					{
						SetStep(STEP.s_26);
						ClearAll();
					}
				};
			}
			break;
		case STEP.s_25:
			break;
		case STEP.s_26:
			SetStep(STEP.s_27);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_28);
				});
			break;
		case STEP.s_27:
			break;
		case STEP.s_28:
			if (GeneralWnd<ReturnBtn>.g_Self != null)
			{
				List<GameObject> temp = new List<GameObject>();

				// 關閉按鈕,並且建立黑色遮罩.
				int count = GeneralWnd<GashaponWnd>.g_Self.m_Grid.GetChildList().Count;

				// Before the final return, every machine is dimmed and its button turned off. The
				// copies are destroyed only by a return click made at s_29.
				for (int i = 0; i < count; ++i)
				{
					Transform child = GashaponWnd.g_Self.m_Grid.transform.GetChild(i);
					GashaponObj gObj = child.GetComponent<GashaponObj>();
					GameObject eventObj = gObj.m_EventBtn;
					eventObj.GetComponent<Collider>().enabled = false;

					GameObject newBg = UnityEngine.Object.Instantiate(gObj.Bg.gameObject) as GameObject;
					newBg.transform.parent = child.transform;
					newBg.transform.position = child.transform.position + new Vector3(0, 0, -100);
					newBg.GetComponent<UISprite>().color = new Color32(0, 0, 0, 128);
					temp.Add(newBg);
				}

				SetStep(STEP.s_29);
				SetAll(GeneralWnd<ReturnBtn>.g_Self.gameObject);

				// 退出.
				UIEventListener.Get(m_Obj).onClick +=
					delegate(GameObject go)
				{
					if (m_Step == STEP.s_29)
					{
						SetStep(STEP.s_30);
						ClearAll();

						foreach (GameObject obj in temp)
						{
							Destroy(obj);
						}
					}
				};
			}
			break;
		case STEP.s_29:
			break;
		case STEP.s_30:
			if (MainWnd.g_Self != null)
			{
				// Ends once the main window is up and the reply flag has been reported; the flag
				// is only consumed while MainWnd exists.
				if (CheckProtocolBack() == true)
				{
					Refresh();
				}
			}
			break;
		}
	}

	/// <summary>
	/// 道具使用
	/// </summary>
	private void Part_7()
	{
		// Item lesson: show a gift item, open the item window, use the item, confirm and return.
		switch (m_Step)
		{
		case STEP.s_01:
		{
			if (MainWnd.g_Self == null)
				return;

			SetStep(STEP.s_02);
			SetMask(ALPHA.HALF);
			// Creates the first new-player item at (280, -60, -30) under this window, plays effect
			// "20036" on it, and grows it from scale 0 to 1 in 0.3 s; the tween's callback moves
			// to s_03. m_Obj is set directly rather than through SetObj, so m_ObjPosition and
			// m_ObjWidget keep their old values.
			Obj item = GeneralObj.CreateObj<Obj>(transform, ObjectReferences.g_Obj, new Vector3(280.0f, -60.0f, -30.0f));
			item.SetData(XmlData<uint, _ITEM_>.GetData(ALL_DEFINE.NEW_HAND_ITEM[0]), string.Empty);
			item.ObjShow(true);

			ParticleSystem p = ParticlePlayer.PlayEffect("20036", item.transform, new Vector3(0.0f, 0.0f, 70.0f), true);

			m_Obj = item.gameObject;
			m_Obj.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			TweenScale ts = m_Obj.AddComponent<TweenScale>();

			ts.SetByTime(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1.0f, 1.0f, 1.0f), 0.3f,
				delegate()
				{
				    SetStep(STEP.s_03);
				});
			break;
		}
		case STEP.s_02:
			break;
		case STEP.s_03:
			SetStep(STEP.s_04);
			SetTime(1.5f,
				delegate()
				{
				    SetStep(STEP.s_05);
				});
			break;
		case STEP.s_04:
			break;
		case STEP.s_05:
		{
			SetStep(STEP.s_06);
			TweenScale ts = m_Obj.GetComponent<TweenScale>();
			// Removes the item's last child before shrinking it back to zero with the same
			// TweenScale; this expects the item to have at least one child.
			Transform trans = m_Obj.transform.GetChild(m_Obj.transform.childCount - 1);
			if (trans != null)
			{
				UnityEngine.Object.Destroy(trans.gameObject);
			}
			ts.SetByTime(new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.3f,
					delegate()
					{
						SetStep(STEP.s_07);
					});
			break;
		}
		case STEP.s_06:
			break;
		case STEP.s_07:
			SetStep(STEP.s_08);

			MainWndBtn itemWndBtn = MainWnd.g_Self.m_ItemBtn;
			SetAll(itemWndBtn.gameObject);

			UIEventListener listener = UIEventListener.Get(itemWndBtn.m_EventBtn);
			listener.onDrag = null;
			listener.onClick += delegate(GameObject go)
			{
				SetStep(STEP.s_09);
				ClearAll();
			};
			break;
		case STEP.s_08:
			break;
		case STEP.s_09:
			if (GeneralWnd<ItemWnd>.g_Self != null)
			{
				SetStep(STEP.s_10);
				SetTime(m_BreakTime,
				        delegate()
				        {
					        SetStep(STEP.s_11);
				        });
				// The item window is switched to its beginner mode as soon as it appears, during
				// the pause.
				GeneralWnd<ItemWnd>.g_Self.SetBeginer();
			}
			break;
		case STEP.s_10:
			break;
		case STEP.s_11:
		{
			SetStep(STEP.s_12);

			GameObject useItemBtn = GeneralWnd<ItemWnd>.g_Self.m_UseItemBtn;
			// The use button's parent is highlighted, while the click handler sits on the button
			// itself.
			SetAll(useItemBtn.transform.parent.gameObject);

			UIEventListener.Get(useItemBtn).onClick +=
				delegate(GameObject go)
				{
					SetStep(STEP.s_13);
					ClearAll();
				};
			break;
		}
		case STEP.s_12:
			break;
		case STEP.s_13:
			if (GetTipWnd.g_Self != null)
			{
				SetStep(STEP.s_14);
				SetTime(m_BreakTime,
				        delegate()
				        {
					        SetStep(STEP.s_15);
				        });
				// The result tip's close and OK buttons stop taking clicks during the pause; s_15
				// turns on only OK.
				GeneralWnd<GetTipWnd>.g_Self.m_Close.collider.enabled = false;
				GeneralWnd<GetTipWnd>.g_Self.m_OKBtn.collider.enabled = false;
			}
			break;
		case STEP.s_14:
			break;
		case STEP.s_15:
			SetStep(STEP.s_16);
			SetObj(GeneralWnd<GetTipWnd>.g_Self.m_OKBtn);
			FocusObj();
			SetFocus();
			GeneralWnd<GetTipWnd>.g_Self.m_OKBtn.collider.enabled = true;

			UIEventListener.Get(GeneralWnd<GetTipWnd>.g_Self.m_OKBtn).onClick +=
				delegate(GameObject go)
			    {
					if (m_Step == STEP.s_16)
					{
						SetStep(STEP.s_17);
				        ClearAll();
					}
			    };
			break;
		case STEP.s_16:
			break;
		case STEP.s_17:
			SetStep(STEP.s_18);
			SetTime(m_BreakTime,
				delegate()
				{
				    SetStep(STEP.s_19);
				});
			break;
		case STEP.s_18:
			break;
		case STEP.s_19:
			if (ReturnBtn.g_Self != null)
			{
				SetStep(STEP.s_20);

				SetAll(ReturnBtn.g_Self.gameObject);
				// Assignment replaces the return button's click handlers, so only this handler
				// runs on that click.
				UIEventListener.Get(m_Obj).onClick =
					delegate(GameObject go)
					{
						if (m_Step == STEP.s_20)
						{
							SetStep(STEP.s_21);
							ClearAll();
						}
					};
			}
			break;
		case STEP.s_20:
			break;
		case STEP.s_21:
			// Ends on the server reply alone, with no check for MainWnd.
			if (CheckProtocolBack() == true)
			{
				Refresh();
			}
			break;
		}
	}
	#endregion

	#region Part
	/// <summary>
	/// 设置Step
	/// </summary>
	/// <param name="step">Step.</param>
	private void SetStep(STEP step)
	{
		m_Step = step;
	}

	/// <summary>
	/// 设置时间后执行Action.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="action">Action.</param>
	private void SetTime(float time, Action action)
	{
		// Resets the single timer slot. Any pending timer is replaced, and a time of zero or less
		// never fires.
		m_Time = 0.0f;
		m_EndTime = time;
		m_TimeAction = action;
	}

	/// <summary>
	/// 取消时间计算.
	/// </summary>
	private void ClearTime()
	{
		// Empties the timer slot so that CalculateTime returns at once on later frames.
		m_Time = 0.0f;
		m_EndTime = 0.0f;
		m_TimeAction = null;
	}
	#endregion
	#region Sprite

	/// <summary>
	/// 设置故事标题.
	/// </summary>
	private void SetStoryTitle(string SpriteName)
	{
		// Loads the named title image and activates the title. Alpha is left as it is, which is
		// why s_05 sets it to 0 first.
		m_StoryTitle.LoadIcon("ResDATA/BG/", SpriteName, "title", true);
		m_StoryTitle.gameObject.SetActive(true);
	}

	/// <summary>
	/// 设置故事标题Alpha值.
	/// </summary>
	private void SetStoryTitleAlpha(ALPHA type)
	{
		// HALF has no case here, so the alpha stays as it was.
		switch (type)
		{
		case ALPHA.NONE:
			m_StoryTitle.alpha = 0.0f;
			break;
		case ALPHA.FULL:
			m_StoryTitle.alpha = 1.0f;
			break;
		}
	}

	/// <summary>
	/// 平滑变换故事标题Alpha值.
	/// </summary>
	/// <param name="type">Type.</param>
	private void SmoothStoryTitleAlpha(ALPHA type)
	{
		// Moves alpha by deltaTime each frame, 1 per second. A waiting step calls it every frame,
		// and it stops changing once alpha reaches the limit.
		switch (type)
		{
		case ALPHA.NONE:
			if (m_StoryTitle.alpha > 0.0f)
				m_StoryTitle.alpha -= Time.deltaTime;
			break;
		case ALPHA.FULL:
			if (m_StoryTitle.alpha < 1.0f)
				m_StoryTitle.alpha += Time.deltaTime;
			break;
		}
	}

	/// <summary>
	/// 设置半透明遮罩Alpha值.
	/// </summary>
	/// <param name="type">Type.</param>
	private void SetMask(ALPHA type)
	{
		// The fixed levels are 0, 0.5 and 1; SetAll and the lessons use HALF for dimming.
		switch (type)
		{
		case ALPHA.NONE:
			m_Mask.alpha = 0.0f;
			break;
		case ALPHA.HALF:
			m_Mask.alpha = 0.5f;
			break;
		case ALPHA.FULL:
			m_Mask.alpha = 1.0f;
			break;
		}
	}

	/// <summary>
	/// 平滑变换半透明遮罩Alpha值.
	/// </summary>
	/// <param name="type">Type.</param>
	private void SmoothMask(ALPHA type)
	{
		// Only NONE is used by the lessons. HALF has no case, so a half mask cannot be reached by
		// a smooth change.
		switch (type)
		{
		case ALPHA.NONE:
			if (m_Mask.alpha > 0.0f)
				m_Mask.alpha -= Time.deltaTime;
			break;
		case ALPHA.FULL:
			if (m_Mask.alpha < 1.0f)
				m_Mask.alpha += Time.deltaTime;
			break;
		}
	}

	/// <summary>
	/// 设定图片对象.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void SetObj(GameObject obj)
	{
		// A null object is ignored and the previous m_Obj, position and widget list stay in place.
		if (obj != null)
		{
			m_Obj = obj;
			m_ObjPosition = obj.transform.position;
			m_ObjWidget.Clear();
			foreach (UIWidget widget in m_Obj.GetComponentsInChildren<UIWidget>())
			m_ObjWidget.Add(widget);
		}
	}

	/// <summary>
	/// 调整对象到最高层.
	/// </summary>
	private void FocusObj()
	{
		// Default focus: same x and y, z at 0.1 less than this window's z.
		FocusObj(new Vector3(0.0f, 0.0f, -0.1f));
	}

	/// <summary>
	/// 调整对象到最高层,并变换位置.
	/// </summary>
	/// <param name="pos">Position.</param>
	private void FocusObj(Vector3 pos)
	{
		if (m_Obj != null)
		{
			// x and y come from the recorded position plus the offset, but z comes from this
			// window's z plus the offset, so the object is pulled to the tutorial's depth wherever
			// it was. CheckDepth is then called on each collected widget after the move.
			m_Obj.transform.position = new Vector3(m_ObjPosition.x + pos.x,
				m_ObjPosition.y + pos.y,
				transform.position.z + pos.z);

			foreach (UIWidget widget in m_ObjWidget)
			{
				widget.CheckDepth();
			}
		}
	}

	/// <summary>
	/// 恢复对象原本位置.
	/// </summary>
	private void BackObj()
	{
		if (m_Obj != null)
		{
			// Restores the position SetObj recorded and calls CheckDepth again on the collected
			// widgets. It does nothing when m_Obj is null.
			m_Obj.transform.position = m_ObjPosition;

			foreach (UIWidget widget in m_ObjWidget)
			{
				widget.CheckDepth();
			}
		}
	}

	/// <summary>
	/// 设定回合遮罩.
	/// </summary>
	/// <param name="bEnable">Type.</param>
	private void SetCollider(bool bEnable)
	{
		// Enables the tutorial collider for true and disables it for false.
		if (bEnable)
		{
			m_Collider.enabled = true;
		}
		else if (!bEnable)
		{
			m_Collider.enabled = false;
		}
	}

	/// <summary>
	/// 显示拖拽提示.
	/// </summary>
	private void SetDragTip()
	{
		m_DragTip.gameObject.SetActive(true);
	}

	/// <summary>
	/// 取消拖拽提示.
	/// </summary>
	private void ClearDragTip()
	{
		m_DragTip.gameObject.SetActive(false);
	}

	/// <summary>
	/// 显示对象最高层光圈提示.
	/// </summary>
	private void SetFocus()
	{
		SetFocus(new Vector2(0.0f, 0.0f));
	}

	/// <summary>
	/// 显示对象最高层光圈提示.
	/// </summary>
	/// <param name="pos">Position.</param>
	private void SetFocus(Vector2 pos)
	{
		m_Focus.gameObject.SetActive(true);
		// The ring keeps its own z and is placed at the recorded object position plus the offset.
		m_Focus.position = new Vector3(m_ObjPosition.x + pos.x, m_ObjPosition.y + pos.y, m_Focus.gameObject.transform.position.z);

		// The ring is mirrored by quadrant: negative x scale for objects at x of -390 or less, and
		// negative y scale for objects at y of -160 or less. Example: an object recorded at (-500,
		// 0) gives the scale (-1, 1, 1).
		if (m_ObjPosition.x > -390.0f)
		{
			if (m_ObjPosition.y > -160.0f)
				m_Focus.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			else
				m_Focus.localScale = new Vector3(1.0f, -1.0f, 1.0f);
		}
		else
		{
			if (m_ObjPosition.y > -160.0f)
				m_Focus.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			else
				m_Focus.localScale = new Vector3(-1.0f, -1.0f, 1.0f);
		}
	}

	/// <summary>
	/// 取消光圈提示.
	/// </summary>
	private void ClearFocus()
	{
		m_Focus.gameObject.SetActive(false);
	}

	/// <summary>
	/// 设置点选提示.
	/// </summary>
	/// <param name="pos">Position.</param>
	private void SetTouchTip(Vector2 pos)
	{
		m_TouchTip.gameObject.SetActive(true);
		// Shows the tap hint at a local position and keeps its own z.
		m_TouchTip.localPosition = new Vector3(pos.x, pos.y, m_TouchTip.transform.localPosition.z);
	}

	private void ClearTouchTip()
	{
		m_TouchTip.gameObject.SetActive(false);
	}

	/// <summary>
	/// 设置贴图显示.
	/// </summary>
	private void SpriteShow(bool show)
	{
		// Only alpha changes, so the sprite object stays active while hidden.
		if (show)
		{
			m_Sprite.alpha = 1.0f;
		}
		else
		{
			m_Sprite.alpha = 0.0f;
		}
	}
	#endregion

	#region Other.
	/// <summary>
	/// 设定故事显示.
	/// </summary>
	private void SetStory001(Action Callback)
	{
		// The story window is created under this window's transform and filled with the story name
		// and two background names before it is shown.
		GeneralWnd<StoryWnd>.Create(transform, "ResGUI/StoryWnd/StoryWnd");
		GeneralWnd<StoryWnd>.g_Self.SetData("story001", "bg9003", "bg9002");
		GeneralWnd<StoryWnd>.g_Self.ObjShow(true);
		GeneralWnd<StoryWnd>.g_Self.m_CallBack = delegate()
		{
			// The caller's callback runs before the story window is destroyed.
			Callback();
			GeneralWnd<StoryWnd>.DestroyWnd();
		};
	}

	/// <summary>
	/// 设定对话显示.
	/// </summary>
	private void SetTalk(uint xid, Action action)
	{
		// The default keeps the talk background; Part_1 talk 2 passes false to drop it.
		SetTalk(xid, action, true);
	}
	/// <summary>
	/// 设定对话显示.
	/// </summary>
	private void SetTalk(uint xid, Action action, bool mask)
	{
		// The callback is set before StartTalk, and it runs the caller's action before destroying
		// the talk window. With mask false the talk background's sprite is cleared.
		GeneralWnd<TalkWnd>.Create(transform, "ResGUI/TalkWnd/TalkWnd");
		GeneralWnd<TalkWnd>.g_Self.ObjShow(true);
		GeneralWnd<TalkWnd>.g_Self.m_CallBack = delegate()
		{
			action();
			GeneralWnd<TalkWnd>.DestroyWnd();
		};
		if (!mask)
			GeneralWnd<TalkWnd>.g_Self.m_Bg.spriteName = null;
		GeneralWnd<TalkWnd>.g_Self.StartTalk(xid);
	}

	/// <summary>
	/// 全设定.
	/// </summary>
	/// <param name="obj"></param>
	private void SetAll(GameObject obj)
	{
		SetAll(obj, new Vector2(0.0f, 0.0f));
	}
	
	/// <summary>
	/// 全设定.
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="focusPos"></param>
	private void SetAll(GameObject obj, Vector2 focusPos)
	{
		// Order matters: SetObj must record the position and widgets before FocusObj and SetFocus
		// read them.
		SetMask(ALPHA.HALF);
		SetObj(obj);
		FocusObj();
		SetFocus(focusPos);
	}

	/// <summary>
	/// 全归零.
	/// </summary>
	private void ClearAll()
	{
		// Undoes SetAll: puts the object back, hides the ring and tap hint, and clears the mask.
		// It does not hide the drag tip or reset m_Obj.
		BackObj();
		ClearFocus();
		ClearTouchTip();
		SetMask(ALPHA.NONE);
	}

	private void CreatTipWnd(uint xid, Action action, bool noMask = false)
	{ 
		// Shows a tip with the text for the given id and runs the action through the tip. noMask
		// true hides the tip's background by setting its alpha to zero.
		TipWnd.Create(_STRINGDATA_.GetString(xid), action);
		if (noMask == true)
			GeneralWnd<TipWnd>.g_Self.m_Bg.alpha = 0.0f;
	}

	private void CheckCloseYesNo(GameObject go)
	{
		// Used when the skip request in Part_1 did not set SWIPE_WEAPON: closing the tip plays the
		// story from s_05 and turns input catching back on.
		SetStep(STEP.s_05);
		SetCollider(true);
	}
	#endregion
}
