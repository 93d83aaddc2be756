/*
 * Turns each window type V into a single-instance window reached through the static g_Self, which
 * C# keeps separately for every closed GeneralWnd<V>. Awake stores the instance. Create builds a
 * window only while g_Self is null and otherwise returns the existing one. DestroyWnd destroys it.
 * On Start the instance is passed to ResourcesWnd.CheckWndName when that window exists.
 */
using UnityEngine;

public class GeneralWnd<V> : GeneralObj where V : GeneralWnd<V>
{
	public static V g_Self;
	
	//ini------------------------------------------------------------------
	void Awake()
	{
		g_Self = GetComponent<V>();
	}
	
	//<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
	protected override void Start ()
	{
		base.Start ();
		
		if(ResourcesWnd.g_Self!=null && g_Self!=null){		
			ResourcesWnd.g_Self.CheckWndName(g_Self);
		}
	}
	//destory-----------------------------------------------------------------
	public static void DestroyWnd(){
		// After DestroyImmediate, Unity's overloaded null check treats g_Self as null, so the next
		// Create builds a fresh window.
		if(g_Self!=null)g_Self.DestroySelf();	
	}
	
	//create win--------------------------------------------------------------
	public static V Create(Transform parent,string pPath)
	{
		if(g_Self == null)
		g_Self = GeneralObj.CreateObj<V>(parent,pPath);

		return g_Self;
	}
	
	public static V Create(Transform parent,string pPath,Vector3 vPos)
	{
		if(g_Self == null)
		g_Self = GeneralObj.CreateObj<V>(parent,pPath,vPos);
		
		return g_Self;
	}
	
	public static V Create(Transform parent,Object obj)
	{
		if(g_Self == null)
		g_Self = GeneralObj.CreateObj<V>(parent,obj);

		return g_Self;
	}
	
	public static V Create(Transform parent,Object obj, Vector3 vPos)
	{
		if(g_Self == null)
		g_Self = GeneralObj.CreateObj<V>(parent,obj,vPos);

		return g_Self;
	}
}
