/*
 * One clickable banner in the gashapon list: it shows the banner image and a title chosen by cost
 * type, and its button raises whatever single action the list assigned to it.
 */
using UnityEngine;

public class GashaponObj : GeneralObj
{
	public UILabel Title;
	public UISprite TitleBg;
	public UISprite Bg;
	public UISprite Banner;
	public BoxCollider BtnCollider;
	public GameObject m_EventBtn;
	uint uXid;
	
	public event System.Action m_Event;
	
	protected override void Ini()
	{
		base.Ini();
		// The GameObject overload of ClickEvent is the button handler; the Action overload sets
		// what it calls.
		UIEventListener.Get(m_EventBtn).onClick = ClickEvent;
	}
	
	public void ClickEvent(GameObject go)
	{
		if( m_Event != null )
			m_Event();
	}
	
	// 建立Obj
	public void SetData(uint ukey)
	{
		uXid = ukey;
		// The record is used without a null check, so an unknown key fails here.
		GameDataReader._GASHAPON_ data_XML = GameDataReader.XmlData<uint, GameDataReader._GASHAPON_>.GetData(ukey);


		Banner.LoadIcon("ResDATA/BANNER/", "banner", data_XML.m_pBannerName, true);

		switch( data_XML.m_CostType )
		{
		case DEFINE.GASHAPON_TYPE.MECH:
			Title.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000373);
			TitleBg.spriteName = "069";
			break;
		case DEFINE.GASHAPON_TYPE.CATH:
			Title.text = GameDataReader._STRINGDATA_.GetString(DEFINE.ID_STRING._000374);
			TitleBg.spriteName = "265";
			break;
		default:
			break;
		}
	}
	
	public void ClickEvent(System.Action del)
	{
		// This assignment replaces any earlier action instead of adding to it.
		m_Event = del;
	}

	protected override void IniTransform()
	{
		transform.localPosition =new Vector3(0f, 0f, -50f);
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
	}
}
