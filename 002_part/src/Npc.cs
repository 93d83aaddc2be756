/*
 * Builds NPC portraits. Create clones the shared NPC template under a parent, loads the body
 * sprite for pID and shows it. A click then skips all Report animations when a Report window
 * exists. The bShadow overload picks one of two fixed positions and also fills the shadow sprite.
 */
using UnityEngine;

public class Npc : GeneralObj 
{
	public UISprite m_Pic;
	public UISprite m_ShadowPic;

	public void  SetData()
	{
	}

	public static Npc Create(string pID,Transform parent,Vector3 localPos)
	{
		Npc aObj = GeneralObj.CreateObj<Npc>(parent, ObjectReferences.g_NpcObj);
		aObj.transform.localPosition = localPos;
		aObj.m_Pic.LoadIcon("ResDATA/SOLDIER/", pID, "body");

		aObj.ObjShow(true);
		UIEventListener.Get (aObj.gameObject).onClick = delegate(GameObject go) {
			if(Report.g_Self != null)
				Report.g_Self.SkipAllAnim();
		};
		return aObj;
	}

	private void SetShadow(string pID)
	{
		m_ShadowPic.LoadIcon("ResDATA/SOLDIER/", pID, "body");
		m_ShadowPic.gameObject.SetActive (true);
	}

	public static Npc Create(string pID,Transform parent,bool bShadow = false)
	{
		Npc aObj ;
		if (bShadow) {
			// With a shadow the body sits at x -80, otherwise at x -155; both cases share y -288
			// and z -90.
			aObj = Create(pID, parent, new Vector3 (-80.0f, -288, -90.0f));
			aObj.SetShadow(pID);
		} else {
			aObj = Create(pID, parent, new Vector3 (-155.0f, -288, -90.0f));
		}
		return aObj;
	}
}
