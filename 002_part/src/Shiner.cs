/*
 * Adds a shine effect child built from ObjectReferences.g_ShineObj, kept hidden until Shine shows
 * it and plays an optional sound.
 */
using UnityEngine;

public class Shiner : GeneralObj 
{
	TweenAlpha m_tweenAlpha;
	GameObject m_ShineObj;
	protected override void Ini ()
	{
		base.Ini ();

		m_ShineObj = Instantiate(ObjectReferences.g_ShineObj) as GameObject;
		m_ShineObj.transform.parent = this.transform;
		m_ShineObj.transform.localPosition = new Vector3(0,0,5);
		m_ShineObj.transform.localScale = Vector3.one;

		m_ShineObj.SetActive(false);
	}
	
	public void Shine(string pSound = "")
	{
		// The empty default skips the sound; a null argument would throw here.
		if(pSound.Length > 0)
		{
			AudioManager.g_Self.PlaySound(pSound);
		}
		m_ShineObj.SetActive(true);
	}
	
	public void UnShine()
	{
		m_ShineObj.SetActive(false);
	}
}
