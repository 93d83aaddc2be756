/*
 * Gives Unity components a show and hide life cycle plus factory helpers. ObjShow(true) runs Ini
 * once, on the first show, and RefreshObj on every show; ObjShow(false) runs CloseObj; both then
 * set the object's active state. CreateObj clones a prefab or template under a parent, places it
 * through IniTransform and returns it inactive, so callers must call ObjShow(true) to display it.
 * The transform, gameObject and renderer accessors fetch the base property on first use and return
 * the cached reference after that.
 */
using UnityEngine;

public class GeneralObj : MonoBehaviour {
	/// <summary>
	/// Set after the first Ini call so later shows skip it; nothing in this class resets it, so Ini
	/// runs at most once per instance.
	/// </summary>
	protected bool m_bIni = false;

	private Transform m_transform;
	private GameObject m_gameObject;
	private Renderer m_renderer;
	
	public new Transform transform {
		get {
			if (m_transform == null)
				m_transform = base.transform;
			return m_transform;
		}
	}
	
	public new GameObject gameObject {
		get {
			if (m_gameObject == null)
				m_gameObject = base.gameObject;
			return m_gameObject;
		}
	}

	public new Renderer renderer {
		get {
			if (m_renderer == null)
				m_renderer = base.renderer;
			return m_renderer;
		}
	}
	
	//Virtual Function---------------------------
	protected virtual void	Start(){
	}
	
	protected virtual void	FixedUpdate(){
	}
	
	protected virtual void	Update(){
	}

	/// <summary>
	/// Hides first so that CloseObj runs on the live object. DestroyImmediate then removes it at
	/// once rather than at the end of the frame.
	/// </summary>
	public virtual void DestroySelf()
	{
		ObjShow(false);
		
		DestroyImmediate(gameObject);
	}
	
	public virtual void ObjShow(bool bShow = true)
	{
		if(bShow)
		{
			if(!m_bIni)
			{
				Ini();
				m_bIni = true;
			}
			
			RefreshObj();
		}
		else
		{
			CloseObj();
		}
		
		// Ini and RefreshObj run before activation. For a fresh CreateObj result, that means they
		// run while the object is still inactive.
		gameObject.SetActive(bShow);
	}
	
	protected virtual void Ini(){
	}
	
	protected virtual void RefreshObj(){
	}
	
	protected virtual void CloseObj(){
	}
	
	public virtual void Refresh(){
	}
	
	//obj create---------------------------------
	protected virtual void IniTransform()
	{
		TalvoviaTool.GameObjectIni(this);
	}
	
	protected virtual void IniTransform(Vector3 vPos)
	{
		TalvoviaTool.GameObjectIni(this,vPos);
	}
	
	//Static Function---------------------------
	public static V CreateObj<V>(Transform parent,string pPath,Vector3? vPos) where V:GeneralObj
	{			
		// The prefab found at pPath must carry a V component. An unknown path makes Resources.Load
		// return null, and Instantiate then throws.
		V v = (Instantiate(Resources.Load(pPath)) as GameObject).GetComponent<V>();
				
		// The parent is set before IniTransform so that the placement is applied under the new
		// parent.
		v.transform.parent = parent;		  
				
		if(vPos!=null)
		{
			v.IniTransform((Vector3)vPos);						
		}
		else
		{
			v.IniTransform();					
		}

		// The object stays inactive until ObjShow(true), which also runs Ini on the first show.
		v.gameObject.SetActive(false);
		
		return v;
	}
	
	public static V CreateObj<V>(Transform parent,string pPath) where V:GeneralObj
	{			
		return CreateObj<V>(parent,pPath,null);
	}
	
	public static V CreateObj<V>(Transform parent,Object obj,Vector3? vPos) where V:GeneralObj
	{		
			// obj must be a V component. Instantiate returns a clone of the same type, so cloning
			// a GameObject makes the as V cast yield null.
			V v = Instantiate(obj) as V;
				
			v.transform.parent = parent;		  
				
			if(vPos!=null)
			{
				v.IniTransform((Vector3)vPos);						
			}
			else
			{
				v.IniTransform();					
			}
			

			v.gameObject.SetActive(false);

		return v;
	}
	
	public static V CreateObj<V>(Transform parent,Object obj) where V:GeneralObj
	{			
		return CreateObj<V>(parent,obj,null);
	}
}
