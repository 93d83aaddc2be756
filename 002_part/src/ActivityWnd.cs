/*
 * Window that lists the activities running at the player's current time and shows the steps of the
 * selected one. Ini builds one ActivityObj per activity and selects one by firing its click
 * handler. That click reaches SetCurrentActivity, which moves the highlight and calls SetActivity
 * to rebuild the step rows. Each rebuild first calls Refresh, whose m_RefreshEvent handlers
 * destroy the rows made by earlier rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using IFacebook;

public class ActivityWnd : GeneralWnd<ActivityWnd>
{	
	#region UI
	public UIScrollView m_ScrollView_ActivityObj;
	public UIScrollView m_ScrollView_ActivityTaskObj;
	public Transform	m_Grid_ActivityObj;
	public UIGrid		m_Grid_ActivityTaskObj;
	public UISprite		m_Banner;
	public GameObject	m_CloseBtn;
	#endregion

	#region Params
	private ActivityObj				m_CurrentActivityObj;
	private int nFirstOpenActivityIndex = 0;

	List<ActivityObj> ActivityObjList = new List<ActivityObj>(); 
	Dictionary<int ,ActivityTaskObj> CurrentActivityTaskObj = new Dictionary<int ,ActivityTaskObj>(); 

	#endregion

	#region Event
	private event Action m_RefreshEvent;
	#endregion

	protected override void Ini()
	{
		base.Ini();
		// Before closing, the main window's board red point is recomputed from
		// ActivityWndRedPointCheck.
		UIEventListener.Get(m_CloseBtn).onClick = delegate (GameObject go) {
			GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
			if(MainWnd.g_Self != null)
			{
				MainWnd.g_Self.m_BoardBtn.m_RedPoint.SetActive(MainWnd.g_Self.ActivityWndRedPointCheck());
			}
			DestroyWnd();
		};

		List<uint> CurrentActivity = new List<uint>(GameDataReader._ACTIVITY_.GetCurrentActivity(GData.g_PlayerData.GetTime().Ticks).Keys);

		for(int i = 0; i < CurrentActivity.Count; ++i)
		{
			ActivityObj obj = CreateObj<ActivityObj>(m_Grid_ActivityObj, ObjectReferences.g_ActivityObj, new Vector3(0.0f, 0.0f, -5.0f));
			obj.SetData(CurrentActivity[i]);
			obj.ObjShow();
			ActivityObjList.Add(obj);
		}

		m_ScrollView_ActivityObj.enabled = (CurrentActivity.Count >= 7)?true:false;

		if (ActivityObjList.Count > 0) {
			// Calling the onClick delegate directly with null runs ClickEvent as a user click
			// would, selecting the entry at nFirstOpenActivityIndex (0 by default).
			UIEventListener.Get (ActivityObjList[nFirstOpenActivityIndex ].m_EventBtn).onClick (null);
		}
	}

	public void SetCurrentActivity(int nIndex = 0)
	{
		nFirstOpenActivityIndex = nIndex;
	}
	
	public override void Refresh()
	{
		base.Refresh();

		if(m_RefreshEvent != null)
			m_RefreshEvent();
	}

	public void SetCurrentActivity(ActivityObj aActivityObj)
	{
		if(m_CurrentActivityObj != null)
			m_CurrentActivityObj.isSelect(false);
		m_CurrentActivityObj = aActivityObj;
		m_CurrentActivityObj.isSelect(true);

		SetActivity();
	}

	public void ReceiveRefresh(B2C_ReceiveActivity protocolData)
	{
		// A server answer for an activity other than the one on screen is ignored. For a shown
		// step, the claim button is hidden and the complete icon is shown.
		if (protocolData.uActivityXid != m_CurrentActivityObj.GetuXid())
			return;

		if (CurrentActivityTaskObj.ContainsKey(protocolData.nStepIndex)) {
			CurrentActivityTaskObj [protocolData.nStepIndex].m_EventBtn.SetActive (false);
			CurrentActivityTaskObj [protocolData.nStepIndex].CompleteIcon.SetActive (true);
		}
	}	

	private void SetActivity()
	{

		Refresh();
		uint uXid = m_CurrentActivityObj.GetuXid();
		List<GameDataReader._ACTIVITY_> listActivity = GameDataReader._ACTIVITY_.GetActivity(uXid, GData.g_PlayerData.GetTime().Ticks);

		DB_ACTIVITY_DATA activityData = GData.g_PlayerData.GetActivity(m_CurrentActivityObj.GetuXid());
		CurrentActivityTaskObj.Clear ();
		for(int i = 0; i < listActivity.Count; ++i)
		{
			ActivityTaskObj ActivityTask = CreateObj<ActivityTaskObj>(m_Grid_ActivityTaskObj.transform, ObjectReferences.g_ActivityTaskObj);

			// Queued so that the next Refresh, at the start of the next SetActivity, destroys this
			// row.
			m_RefreshEvent += 
				delegate()
			{
				if(ActivityTask != null)
					ActivityTask.DestroySelf();
			};

			// Per-iteration copy of i, because a lambda capturing the for variable would see its
			// final value.
			int nIndexStep = i;

			// Checks the claim locally with CheckActionTask.Check and sends it only on OK.
			// ERROR_NoActivity closes this window, then either asks the server for new activity
			// data and stops, or refreshes the board and reopens the activity window before
			// showing the note. Any other result only shows the note.
			Action ReceiveAction = delegate () 
			{
				C2B_ReceiveActivity send = new C2B_ReceiveActivity();
				send.uXid = m_CurrentActivityObj.GetuXid();
				send.nIndexStep = nIndexStep;
				DEFINE.RESULT uResult = CheckActionTask.Check(GData.g_PlayerData, send);
				send.uResult = (uint)uResult;
				if( uResult == DEFINE.RESULT.OK)
				{
					TalvoviaTool.Send(send);
				}
				//活動已移除
				else if(uResult == DEFINE.RESULT.ERROR_NoActivity)
				{
					if(ActivityWnd.g_Self != null)
						ActivityWnd.g_Self.DestroySelf();	

					if (MainWnd.g_Self != null)
					{
						if(MainWnd.g_Self.CheckIsNeedUpdateActivity())
						{
							MainWnd.g_Self.AskServerUpdateActivity();
							return;
						}
						else
						{
							MainWnd.g_Self.m_BoardBtn.GetComponent<Board>().Refresh();
							MainWnd.g_Self.OpenActivityWnd(true);
						}
					}
					
					TalvoviaTool.SendNote(uResult);
				}
				else
				{
					TalvoviaTool.SendNote(uResult);
				}
			};

			ActivityTask.SetData(listActivity[i], ReceiveAction);
			ActivityTask.ObjShow();

			CurrentActivityTaskObj.Add (i , ActivityTask);

			// With cStatus 2, every step shows its complete icon or its claim button. Otherwise
			// only steps with index below nStep - 1 do, and the rest show Unfinished. Bit i of
			// lReceive marks step i as received; for step 2, Math.Pow gives 4.
			if(activityData.cStatus == 2)
			{
				//this ( 1 << i) is recieve
				if(activityData.lReceive.IsFlag(Convert.ToInt64(Math.Pow(2,i))))
				{
					ActivityTask.CompleteIcon.SetActive(true);			
				}
				else
				{
					ActivityTask.m_EventBtn.SetActive(true);
				}
			}
			else
			{
				if(activityData.nStep -1 >i)
				{
					if(activityData.lReceive.IsFlag(Convert.ToInt64(Math.Pow(2,i))))
					{
						ActivityTask.CompleteIcon.SetActive(true);			
					}
					else
					{
						ActivityTask.m_EventBtn.SetActive(true);
					}
				}
				else
					ActivityTask.Unfinished.gameObject.SetActive(true);
			}
		}
		
		m_ScrollView_ActivityTaskObj.ResetPosition();
		m_Grid_ActivityTaskObj.Reposition();

		// The step list scrolls only with 4 or more steps. The banner is the first step's banner
		// name with 2 appended.
		m_ScrollView_ActivityTaskObj.enabled = (listActivity.Count >= 4)?true:false;

		m_Banner.LoadIcon("ResDATA/BANNER/", "banner", listActivity[0].m_pBannerName +"2",true);
	}

	public bool DoEvent(ActivityObj obj)
	{
		return m_CurrentActivityObj != obj;
	}

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0.0f, 0.0f, -2000.0f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
