/*
 * A return button whose click plays the back sound and runs onReturn, falling back to
 * MainScreen.OpenDefaultWnd.
 */
using UnityEngine;

public class ReturnBtn : GeneralWnd<ReturnBtn> {

	public System.Action onReturn;
	protected override void Ini () 
	{
		base.Ini ();
		
		UIEventListener.Get(gameObject).onClick = (go)=>
		{
			GeneralWnd<AudioManager>.g_Self.PlaySound("back");

			if(onReturn == null)
			{
				// The fallback is stored, so callbacks added later through AddEvent run after it.
				onReturn = MainScreen.OpenDefaultWnd;
			}
			onReturn();
		};
	}

	public static ReturnBtn Create(Transform parent,System.Action action,bool isLocal = false)
	{
		// This is the same position IniTransform uses. It is applied as world coordinates unless
		// isLocal is true.
		return Create(parent,action,new Vector3(-444.0f,-239.0f,-2400),isLocal);
	}

	public static ReturnBtn Create(Transform parent,System.Action action,Vector3 pos,bool isLocal = false)
	{
		ReturnBtn aObj =
			CreateObj<ReturnBtn>(parent,ObjectReferences.g_ReturnBtn);
		
		aObj.onReturn = action;
		if(isLocal)
		{
			aObj.transform.localPosition = pos;
		}
		else
		{
			aObj.transform.position = pos;
		}
		
		aObj.transform.localScale = Vector3.one;
		
		aObj.ObjShow(true);
		return aObj;
	}

	public void AddEvent(System.Action act)
	{
		this.onReturn += act;
	}

	protected override void IniTransform ()
	{
		transform.position = new Vector3(-444.0f,-239.0f,-2400);
	}
}
