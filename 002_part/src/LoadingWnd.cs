/*
 * Login wait window that starts its clock in Start. After 60 seconds it shows a tip (unless a
 * TipWnd is already open), runs the callback given through SetData, and destroys itself. It sits
 * at z -2000.
 */
using UnityEngine;
using DEFINE;

public class LoadingWnd : GeneralWnd<LoadingWnd> 
{
	float fStartTime = 0f;
	
	protected override void Start()
	{
		base.Start();
		fStartTime = Time.time;
	}
	private System.Action callback;
	public void SetData(System.Action del)
	{
		callback = del;
	}
	
	protected override void Update()
	{
		base.Update();
		if(Time.time - fStartTime > 60)
		{
			if(TipWnd.g_Self == null)
			{
				TipWnd.Create(GameDataReader._STRINGDATA_.GetString(338)
				              ,TipWnd.DestroyWnd);
			}
			if(callback != null)
			{
				callback();
			}
			DestroySelf();
		}
	}

	protected override void IniTransform()
	{
		transform.localPosition = new Vector3(0.0f, 0.0f, -2000.0f);
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
	}
}
