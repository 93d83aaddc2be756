/*
 * One step row of an activity. SetData shows the step name and builds a reward icon for each box
 * in BoxList. It keeps the given ReceiveAction so that the row's button runs it on click.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using IFacebook;

public class ActivityTaskObj : GeneralObj
{
	public UILabel StepText;
	public UILabel Unfinished;
	public Transform ObjGrid;
	public GameObject CompleteIcon;
	public GameObject m_EventBtn;

	public event Action m_Event;

	protected override void Ini()
	{
		UIEventListener.Get(m_EventBtn).onClick = ClickEvent;
	}

	public void SetData(GameDataReader._ACTIVITY_ activity, Action ReceiveAction)
	{
		StepText.text = activity.m_pStepName ;

		List<GameDataReader.BoxData> listBoxData = activity.BoxList;
		for(int i = 0; i < listBoxData.Count; ++i)
		{
			Obj obj = CreateObj<Obj>(ObjGrid, ObjectReferences.g_Obj, new Vector3(0.0f, 0.0f, -5.0f));
			obj.SetByBoxData(listBoxData[i], obj);
			if ( obj != null)
			{
				// While an icon is pressed, HaveScrollView gets this row's transform. On release
				// it is called with no argument.
				UIEventListener.Get(obj.m_EventBtn).onPress += 
					delegate(GameObject go, bool bPress) {
						if (bPress)
							obj.HaveScrollView(this.transform);
						else
							obj.HaveScrollView();
					};
				obj.ObjShow();
				obj.AddDragScrollView ();
			}
		}

		m_Event = ReceiveAction;
	}

	public void ClickEvent(GameObject go)
	{
		if(m_Event != null)
			m_Event();
	}
}
