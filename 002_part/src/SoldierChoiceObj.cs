/*
 * Sets up one soldier choice icon. It stores the ids, loads the body sprite into both the main and
 * shadow sprites, and greys out soldiers not owned.
 */
using UnityEngine;
public class SoldierChoiceObj : GeneralObj
{
	public UISprite m_Sprite;
	public UISprite m_ShadowSprite;
	public uint xid;
	public long uid;
	public bool have;
	public uint page;
	protected override void Ini()
	{
		base.Ini();
	}

	public void SetData( SoldierChoiceData data,ref uint page )
	{
		xid = data.Xid;
		uid = data.Uid;
		have = data.Have;
		if ( have )
		{
			// Owned soldiers take the caller's counter and advance it, so a counter of 3 gives
			// page 3 and leaves 4; unowned soldiers get page 0.
			this.page = page;
			page++;
		}
		else
		{
			this.page = 0;
		}
		string path = GameDataReader.XmlData<uint, GameDataReader._SOLDIERDATA_>.GetData( xid ).pPicID;

		m_Sprite.LoadIcon( "ResDATA/SOLDIER/", path, "body", true );
		m_ShadowSprite.LoadIcon( "ResDATA/SOLDIER/", path, "body", true );

		if ( !have )
		{
			m_Sprite.color = new Color32( 85, 85, 85, 255 );
		}
	}
}
