/*
 * Adds a label under the object. Ini clones the shared text prefab as a hidden child 60 units
 * below, and SetText fills its UILabel and shows it.
 */
using UnityEngine;

public class ObjText : GeneralObj
{
	private GameObject m_ObjText;

	//ini
	protected override void Ini ()
	{
		base.Ini ();
		m_ObjText = Instantiate (ObjectReferences.g_ObjText) as GameObject;
		m_ObjText.transform.parent = transform;
		m_ObjText.transform.localPosition = new Vector3 (0, -60, 0);
		m_ObjText.transform.localScale = Vector3.one;
		m_ObjText.SetActive (false);
	}

	public void SetText(string text)
	{
		// Requires Ini to have run through the first ObjShow(true); before that, m_ObjText is
		// null.
		m_ObjText.GetComponent<UILabel>().text = text;
		m_ObjText.SetActive(true);
	}
}
