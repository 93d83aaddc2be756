/*
 * Adds a selection highlight child built from ObjectReferences.g_SelectObj, kept hidden until
 * Select shows it, optionally with a click sound.
 */
using UnityEngine;

public class Selector : GeneralObj 
{
	private GameObject m_SelectObj;
	protected override void Ini ()
	{
		base.Ini ();
		// Ini must run before Select or UnSelect, since both use this field.
		m_SelectObj = Instantiate(ObjectReferences.g_SelectObj) as GameObject;
		m_SelectObj.transform.parent = this.transform;
		m_SelectObj.transform.localPosition = new Vector3(0,0,-20);
		m_SelectObj.transform.localScale = Vector3.one;
		
		m_SelectObj.SetActive(false);
	}

	public void Select(bool bPlaySound = true)
	{
		if(bPlaySound)
		{
			AudioManager.g_Self.PlaySound("general_click");
		}
		m_SelectObj.SetActive(true);
	}

	public void UnSelect()
	{
		m_SelectObj.SetActive(false);
	}


}
