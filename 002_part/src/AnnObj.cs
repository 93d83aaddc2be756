/*
 * A selectable entry in the announcement list. SetData stores the announcement id and shows its
 * title. A click calls AnnouncementWnd.SetCurrentActivity with this entry unless DoEvent reports
 * that it is already current.
 */
using UnityEngine;
using System;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using IFacebook;

public class AnnObj : GeneralObj
{
	public UILabel Title;
	public UISprite BG;
	public GameObject m_EventBtn;

	private uint uXid_Ann;
	public event Action m_Event;

	protected override void Ini()
	{
		base.Ini();

		UIEventListener.Get(m_EventBtn).onClick = ClickEvent;
	}

	public void ClickEvent(GameObject go)
	{
		if(m_Event != null && GeneralWnd<AnnouncementWnd>.g_Self.DoEvent(this))
			m_Event();
	}

	public void SetData(uint ukey)
	{
		uXid_Ann = ukey;
		Title.text = GameDataReader.XmlData<uint,GameDataReader._ANNOUNCEMENT_>.GetData(ukey).Title;
		m_Event = SetCurrentSelect;
	}

	public uint GetuXid()
	{
		return uXid_Ann;
	}

	private void SetCurrentSelect()
	{
		GeneralWnd<AnnouncementWnd>.g_Self.SetCurrentActivity(this);
	}

	/// <summary>
	/// Switches the background sprite between the selected and unselected looks.
	/// </summary>
	public void isSelect (bool bValue)
	{
		if (bValue)
			BG.spriteName = "067";
		else
			BG.spriteName = "068";
	}

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0.0f, 0.0f, -1600f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
