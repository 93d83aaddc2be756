/*
 * Main gashapon screen: it builds one GashaponObj per gashapon that is current at the player's
 * time, and drives the background spine animation. "S_02" plays once, then the list slides in and
 * "I_01" loops. Picking a banner opens a GashaponInfo panel and slides the list out. When the pull
 * result arrives, "A_01" plays, and a single queued action, used to open the result window, runs
 * when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GashaponWnd : GeneralWnd<GashaponWnd>
{
	public UISprite m_Bg;
	public UIScrollView scrollview;
	public TweenPosition tweenPosition;
	public UIGrid m_Grid;
	public SkeletonAnimation BG_Spine;

	GashaponInfo gashaponInfo;

	/// <summary>
	/// Set by ActionOfSpineA_01, run once when "A_01" completes, then cleared.
	/// </summary>
	Action AfterSpineA_01;
	/// <summary>
	/// Set to true after every list slide-in.
	/// </summary>
	public bool m_Ready = false;

	public uint CurrentGashaponXid;

	protected override void Ini()
	{
		base.Ini();
		ReturnBtn.Create(transform, MainScreen.OpenDefaultWnd, false);

		m_Bg.LoadIcon("ResDATA/BG/", "4", "bg", true);

		DateTime Now = GData.g_PlayerData.GetTime();

		Dictionary<uint, GameDataReader._GASHAPON_> dict = GameDataReader._GASHAPON_.GetCurrentGashapon(Now.Ticks);
		List<uint> keys = new List<uint>(dict.Keys);
		// The keys are added in reverse dictionary order.
		for( int i = keys.Count - 1; i >= 0; --i )
		{
			GashaponObj obj = CreateObj<GashaponObj>(m_Grid.transform, ObjectReferences.g_GashaponObj);
			// The key is copied inside the loop, so each banner's click action opens its own
			// gashapon.
			uint Xid = keys[i];
			obj.SetData(Xid);
			System.Action ac = delegate() {
				GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
				CreateGashaponWnd(Xid);
			};
			obj.ClickEvent(ac);
			obj.ObjShow(true);
		}

		BG_Spine.LoadAsset("ResDATA/BGSPINE/", "egg_spine");
		BG_Spine.loop = false;
		BG_Spine.AnimationName = "S_02";
		// The completion handler checks which animation finished: the intro leads into the idle
		// loop and shows the list; the pull animation runs the queued action and then returns to
		// idle.
		BG_Spine.state.Complete += (Spine.AnimationState state, int trackIndex, int loopCount) =>
		{
			if( BG_Spine.AnimationName == "S_02" )
			{
				BG_Spine.loop = true;
				BG_Spine.AnimationName = "I_01";
				ShowGashaponObj();
			}
			else if( BG_Spine.AnimationName == "A_01" )
			{
				if( AfterSpineA_01 != null )
					AfterSpineA_01();
				AfterSpineA_01 = null;
				BG_Spine.loop = true;
				BG_Spine.AnimationName = "I_01";
			}
		};
	}

	//Gashapon
	public void CreateGashaponWnd(uint uXid)
	{
		CurrentGashaponXid = uXid;

		gashaponInfo = CreateObj<GashaponInfo>(GeneralWnd<GashaponWnd>.g_Self.transform, ObjectReferences.g_GashaponInfo);
		gashaponInfo.SetData(uXid);
		gashaponInfo.ObjShow(true);

		Vector3 FromPos = new Vector3(0f, 0f, 0f);
		Vector3 ToPos = new Vector3(0f, -450f, 0f);
		tweenPosition.SetByTime(FromPos, ToPos, 0.2f, delegate() {
			tweenPosition.gameObject.SetActive(false);
		});

		// The return button now goes back to the list: it slides the list in, closes the panel,
		// and restores the button that returns to the default screen.
		GeneralWnd<ReturnBtn>.DestroyWnd();
		ReturnBtn.Create(transform, delegate() {

			ShowGashaponObj();
			gashaponInfo.DownAnimation();
			GeneralWnd<ReturnBtn>.DestroyWnd();
			ReturnBtn.Create(transform, MainScreen.OpenDefaultWnd, false);

		}, false);
	}


	public void ShowGashaponObj()
	{
		tweenPosition.gameObject.SetActive(true);
		scrollview.ResetPosition();
		m_Grid.Reposition();
		Vector3 FromPos = new Vector3(0f, 0f, 0f);
		Vector3 ToPos = new Vector3(0f, -450f, 0f);
		tweenPosition.SetByTime(ToPos, FromPos, 0.2f, delegate() {
			
			tweenPosition.gameObject.SetActive(false);
			tweenPosition.gameObject.SetActive(true);
			m_Ready = true;
		});
	}

	public void doGashaponWnd(SYRIVO.Network.Protocols.B2C_Gashapon data)
	{
		if( gashaponInfo != null )
		{
			// Nothing happens when no info panel was opened.
			gashaponInfo.DownAnimation(data, DoGashapon_SpineAnimation);
		}
	}

	public void DoGashapon_SpineAnimation()
	{
		GeneralWnd<AudioManager>.g_Self.PlaySound("egg");
		BG_Spine.loop = false;
		BG_Spine.AnimationName = "A_01";
	}

	public void ActionOfSpineA_01(Action act)
	{
		AfterSpineA_01 = act;
	}

	protected override void IniTransform()
	{
		transform.localPosition = new Vector3(0f, 0f, -100f);
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
	}
}
