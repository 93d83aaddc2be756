/*
 * Shows a read-only detail view of one soldier. SetData mixes the static entry (name, arms, base
 * skill) with the DB_data record's stats and rank, then spawns the soldier icon. Ini wires the
 * close button to destroy the window.
 */
using UnityEngine;

public class DetailedSoldierWnd : GeneralWnd<DetailedSoldierWnd> 
{
	public GameObject		m_CloseBtn;
	public Transform		SoldierIconParent;
	public UISprite			m_SoldierType;
	public UILabel			m_SoldierName;
	public UILabel			m_Job;
	public UILabel			m_Str;
	public UILabel			m_Agi;
	public UILabel			m_Hp;
	public UILabel			m_Skill;
	public UILabel			m_SkillComment;

	public void SetData( GameDataReader._SOLDIERDATA_ data, SYRIVO.Network.Protocols.DB_SOLDIER_DATA DB_data )
	{
		m_SoldierName.text	= data.pName;
		// The three stats are taken from DB_data rather than from the static soldier entry.
		m_Str.text			= DB_data.nPower.ToString();
		m_Agi.text			= DB_data.nSpeed.ToString();
		m_Hp.text			= DB_data.nJudgement.ToString();
		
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
		
		// The skill key is the static base skill plus DB_data's rank. If no entry exists, both the
		// skill name and comment labels keep their previous text.
		GameDataReader._SKILL_ theData = GameDataReader.XmlData<uint, GameDataReader._SKILL_>.GetData( data.uSkill + DB_data.cRank );
		if ( theData != null )
		{
			m_Skill.text		= theData.pName;
			m_SkillComment.text	= theData.pComment;
		}

		SoldierObj theSoldier	= GeneralObj.CreateObj<SoldierObj>( SoldierIconParent, ObjectReferences.g_SoldierObj );
		// Here the icon is given rank 0 rather than DB_data.cRank.
		theSoldier.SetData( data, 0 );
		theSoldier.ObjShow( true );
	}

	protected override void Ini()
	{
		base.Ini();
		UIEventListener.Get( m_CloseBtn ).onClick = delegate( GameObject go )
		{
			GeneralWnd<DetailedSoldierWnd>.DestroyWnd();
		};
	}
	protected override void IniTransform()
	{
		transform.localPosition		= new Vector3( 0, 0, -2550 );
		transform.localEulerAngles	= Vector3.zero;
		transform.localScale		= Vector3.one;
	}
}
