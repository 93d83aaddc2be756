/*
 * A selectable entry in the activity list. SetData stores the activity key, shows the name, and
 * routes clicks to select this entry in ActivityWnd. ClickEvent asks the window's DoEvent first,
 * so clicking the entry that is already selected does nothing. isSelect swaps the background
 * sprite.
 */
using UnityEngine;
using System;
using SYRIVO.Network.Protocols;
using Newtonsoft.Json;
using IFacebook;

public class ActivityObj : GeneralObj
{
	public UILabel Title;
	public UISprite BG;
	public GameObject m_EventBtn;

	private uint uXid_Activity;
	public event Action m_Event;

	protected override void Ini()
	{
		base.Ini();

		UIEventListener.Get(m_EventBtn).onClick = ClickEvent;
	}

	public void ClickEvent(GameObject go)
	{
		if(m_Event != null && GeneralWnd<ActivityWnd>.g_Self.DoEvent(this))
			m_Event();
	}

	public void SetData(uint ukey)
	{
		uXid_Activity = ukey;
		// The title comes from the first record that GetActivity returns for this key at the
		// player's current time.
		Title.text = GameDataReader._ACTIVITY_.GetActivity(ukey, GData.g_PlayerData.GetTime().Ticks)[0].m_pActivityName;
		m_Event = SetCurrentSelect;
	}

	public uint GetuXid()
	{
		return uXid_Activity;
	}

	private void SetCurrentSelect()
	{
		GeneralWnd<ActivityWnd>.g_Self.SetCurrentActivity(this);
	}

	public void isSelect (bool bValue)
	{
		if (bValue)
			BG.spriteName = "067";
		else
			BG.spriteName = "068";
	}

    protected override void IniTransform()
    {
        transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }
}
