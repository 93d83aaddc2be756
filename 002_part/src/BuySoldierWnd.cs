/*
 * Shows a purchase prompt for one soldier. Create builds the window under the main panel, spawns
 * the soldier icon, fills the labels through SetData and wires the buttons. OK runs the optional
 * confirm action, and Cancel or Close run the optional cancel action; each is followed by
 * destroying the window.
 */
using UnityEngine;

public class BuySoldierWnd : GeneralWnd<BuySoldierWnd> 
{
	public Transform		m_Bg;
	public UISprite			m_Box;
	public UILabel			m_Comment1;
	public UILabel			m_Comment2;
	public GameObject		m_OKBtn;
	public GameObject		m_CancelBtn;
	public GameObject		m_OKEvent;
	public GameObject		m_CancelEvent;
	public GameObject		m_CloseBtn;

	public Transform		SoldierIconParent;
	public UISprite			m_SoldierType;
	public UILabel			m_SoldierName;
	public UILabel			m_Job;
	public UILabel			m_Str;
	public UILabel			m_Agi;
	public UILabel			m_Hp;
	public UILabel			m_Skill;

	public static void Create( GameDataReader._SOLDIERDATA_ data, System.Action clickOKCallBack = null, System.Action clickCancelCallBack = null )
	{
		BuySoldierWnd theWnd		= GeneralWnd<BuySoldierWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/SoldierWnd/BuySoldierWnd" );

		SoldierObj theSoldier	= GeneralObj.CreateObj<SoldierObj>( theWnd.SoldierIconParent, ObjectReferences.g_SoldierObj );
		// The icon gets the soldier's own cRank, the same rank that SetData adds to the skill key.
		theSoldier.SetData( data, data.cRank );

		theSoldier.ObjShow( true );

		theWnd.SetData( data );
		theWnd.ObjShow(true);

		UIEventListener.Get( theWnd.m_OKEvent ).onClick = delegate( GameObject go )
		{
			if ( clickOKCallBack != null )
				clickOKCallBack();
			GeneralWnd<BuySoldierWnd>.DestroyWnd();
		};
		
		UIEventListener.Get( theWnd.m_CancelEvent ).onClick = delegate( GameObject go )
		{
			if ( clickCancelCallBack != null )
				clickCancelCallBack();
			GeneralWnd<BuySoldierWnd>.DestroyWnd();
		};

		// Close is handled exactly like Cancel, so dismissing the window counts as declining.
		UIEventListener.Get( theWnd.m_CloseBtn ).onClick = delegate( GameObject go )
		{
			if ( clickCancelCallBack != null )
				clickCancelCallBack();
			GeneralWnd<BuySoldierWnd>.DestroyWnd();
		};
	}

	public void SetData( GameDataReader._SOLDIERDATA_ data )
	{
		m_SoldierName.text	= data.pName;
		m_Str.text			= data.nPower.ToString();
		m_Agi.text			= data.nSpeed.ToString();
		m_Hp.text			= data.nJudgement.ToString();

		// Any arms value other than the three listed falls back to sprite "none" and an empty
		// class label.
		switch ( data.aArms )
		{
			case DEFINE.ARMS.INFANTRY:
				m_SoldierType.spriteName	= "167";
				m_Job.text					= GameDataReader._STRINGDATA_.GetString( 283 );
				break;
			case DEFINE.ARMS.CAVALRY:
				m_SoldierType.spriteName	= "168";
				m_Job.text					= GameDataReader._STRINGDATA_.GetString( 284 );
				break;
			case DEFINE.ARMS.ARTILLERY:
				m_SoldierType.spriteName	= "169";
				m_Job.text					= GameDataReader._STRINGDATA_.GetString( 285 );
				break;
			default:
				m_SoldierType.spriteName	= "none";
				m_Job.text					= string.Empty;
				break;
		}

		// The skill key is base skill plus rank. For example, uSkill 1000 with cRank 2 reads entry
		// 1002. If no entry exists, the skill label keeps its previous text.
		GameDataReader._SKILL_ theData = GameDataReader.XmlData<uint, GameDataReader._SKILL_>.GetData( data.uSkill + data.cRank );
		if ( theData != null )
		{
			m_Skill.text		= theData.pName;
		}

		GameDataReader._SHOP_ shopData = GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData( data.uGetID );
		// The price is cast to int before formatting, so an fPrice of 99.9 shows as 99, and a
		// full-width question mark is appended.
		m_Comment2.text = string.Format( GameDataReader._STRINGDATA_.GetString( 86 ), (int)shopData.fPrice ) + "？";

	}

	protected override void Ini()
	{
		base.Ini();
	}
	protected override void IniTransform()
	{
		// Uses a fixed z of -2500, with rotation and scale reset.
		transform.localPosition		= new Vector3( 0, 0, -2500 );
		transform.localEulerAngles	= Vector3.zero;
		transform.localScale		= Vector3.one;
	}
}
