/*
 * Shows a soldier's body-transform window, plus a looping shine-line effect. SetData picks the
 * soldier by uid. RefreshObj reads that soldier from GData.g_PlayerData on every refresh and draws
 * its power, speed and judgement, the pending changes, the body-transform item matched to its
 * point total, and button sprites that show which actions are affordable. The draw, point-draw and
 * save buttons all go through CheckAndSend. After a reroll that changed stats, a result particle
 * plays before the window refreshes. ShineLineObj is independent of the window: it slides a line
 * to local y 0, shrinks it, waits Delay seconds and repeats.
 */
using UnityEngine;
using SYRIVO.Network;
using SYRIVO.Network.Protocols;

public class ShineLineObj : MonoBehaviour
{
	private Vector3	LineStartLocalPos;

	public Transform LineTransform;	
	public UISprite	LineUI;	
	public float	Delay;
	public float	cycle;
	private float	startTime;
	private float	StartRndDelay;
	public bool		bStartRndDelay;
	private bool	bDelay = true;

	public float z_LocalPos;

	void Start()
	{
		// z is forced to z_LocalPos first, so the start position and the Lerp target (0, 0,
		// z_LocalPos) share one depth and the slide changes only x and y.
		LineTransform.localPosition = new Vector3( LineTransform.localPosition.x, LineTransform.localPosition.y, z_LocalPos );
		LineStartLocalPos = LineTransform.localPosition;
	    startTime = Time.time;

		// Random.Range with int arguments excludes the maximum, so the optional start delay is a
		// whole 0 to 5 seconds.
		StartRndDelay = Random.Range(0, 6);
	}
	
    void Update ()
	{
        if (bStartRndDelay && (Time.time - startTime) < StartRndDelay )
		    return;
		
		// The start delay runs only once; when it ends, the clock restarts so the first slide
		// begins from zero.
		if (bStartRndDelay){
			bStartRndDelay = false;
			startTime = Time.time;
		}

		if ( LineTransform.localPosition.y > 0 )
		{
			// In the slide phase, distCovered runs from 0 to 1 over cycle seconds, and Lerp clamps
			// it, so the line reaches the origin at that time. The sprite grows to the distance
			// travelled while it is under 60 high.
			float distCovered = (Time.time - startTime) / cycle;
			LineTransform.localPosition = Vector3.Lerp( LineStartLocalPos, new Vector3(0, 0, z_LocalPos), distCovered );		

			float sizesmooth = LineStartLocalPos.y - LineTransform.localPosition.y;

			if ( sizesmooth > LineUI.height && LineUI.height < 60 )
				LineUI.height = (int)(sizesmooth);

			// Reaching 0 restarts the clock for the shrink phase.
			if ( LineTransform.localPosition.y <= 0 )
			    startTime = Time.time;
		}
		else if ( LineUI.height > 2 )
		{
			// The shrink phase lasts (60 / start y) * cycle seconds. With start y 120 and cycle 2
			// that is 1 second, with the height falling from 60 to 2.
			float sizedistCovered = (Time.time - startTime) / ((60/LineStartLocalPos.y) * cycle);
			LineUI.height = (int)Mathf.Lerp( 60, 2, sizedistCovered );	
		}
		else
		{			
			// In the rest phase, the first frame at height 2 starts the clock. After Delay seconds
			// the line jumps back to its start; the height stays 2 and grows again during the next
			// slide.
			if ( bDelay ){
				bDelay = false;
				startTime = Time.time;
			}else{
				if ( (Time.time - startTime) > Delay )
				{
					LineTransform.localPosition = LineStartLocalPos;
					bDelay = true;
					startTime = Time.time;
				}
			}
			
		}

	}
}

public partial class SoldierBodyTransformWnd : GeneralWnd<SoldierBodyTransformWnd> 
{
	public GameObject		m_CloseBtn;
	public UILabel[]		m_PointLabel	= new UILabel[3];
	public UILabel[]		m_AddPointLabel	= new UILabel[3];
	public UIButton			m_DrawBtn;
	public UIButton			m_PointDrawBtn;
	public UIButton			m_SaveBtn;
	public UILabel[]		m_Tips			= new UILabel[2];
	public Transform		m_ItemPoint;
	public Transform		m_ParticlePoint;
	private ParticleSystem	m_NowParticle;
	private long			m_Uid;
	private Vector3			m_GridPos		= new Vector3();
	private float			m_ItemTime;
	/// <summary>
	/// The item icons drawn by RefreshObj, cleared and rebuilt on each refresh.
	/// </summary>
	private System.Collections.Generic.List<Obj>	m_ItemData	= new System.Collections.Generic.List<Obj>();
	private bool			m_ParticleRefresh				= false;
	private float			m_ParticleTime;
	
	/// <summary>
	/// The highest limit of each stat among the equipped parts, set by SetSoldierMinEQLimit and
	/// read by CheckOnClient.
	/// </summary>
	private int				eqPowerMinLimit;
	private int				eqSpeedMinLimit;
	private int				eqJudgementMinLimit;

	protected override void Ini()
	{
		base.Ini();
		m_GridPos = m_ItemPoint.transform.position;

		UIEventListener.Get( m_CloseBtn ).onClick = delegate( GameObject go )
		{
			GeneralWnd<SoldierBodyTransformWnd>.DestroyWnd();
		};

		UIEventListener.Get( m_DrawBtn.gameObject ).onClick = delegate( GameObject go )
		{
			CheckAndSend((int)C2B_BodyTransform.ActionType.DRAW);
		};

		UIEventListener.Get( m_PointDrawBtn.gameObject ).onClick = delegate( GameObject go )
		{
			CheckAndSend((int)C2B_BodyTransform.ActionType.POINT_DRAW);
		};

		UIEventListener.Get( m_SaveBtn.gameObject ).onClick = delegate( GameObject go )
		{
			CheckAndSend((int)C2B_BodyTransform.ActionType.SAVE);
		};
	}

	protected override void Start()
	{
		base.Start();
		ChangeParticle("20018");
	}

	protected override void Update()
	{
		base.Update();
		LetItemMove();
		// The result particle plays until 2.5 seconds of summed frame time have passed, then the
		// idle particle and the labels return.
		if(m_ParticleRefresh){
			if (m_ParticleTime > 2.5f){
				m_ParticleRefresh = false;
				m_ParticleTime = 0;
				ChangeParticle("20018");
				Refresh();
			}else{
				m_ParticleTime = m_ParticleTime + Time.deltaTime;
			}
		}
	}

	private void CheckOnClient()
	{
		SYRIVO.Network.Protocols.DB_SOLDIER_DATA soldier = GData.g_PlayerData.GetSoldier( m_Uid );

		// Stats are counted with their pending changes; if any stat is below an equipment limit,
		// the save is refused with string 338.
		if (soldier.nPower + soldier.nAddPower < eqPowerMinLimit ||
		    soldier.nSpeed + soldier.nAddSpeed < eqSpeedMinLimit ||
		    soldier.nJudgement + soldier.nAddJudgement < eqJudgementMinLimit)//屬性沒達到EQ最低限制
		{
			TipWnd.Create( GameDataReader._STRINGDATA_.GetString( 338 ) );
		}
		else
		{
			CheckAndSend((int)C2B_BodyTransform.ActionType.SAVE);
		}
	}


	private void LetItemMove()//模仿抽獎轉蛋
	{
		// Bobs the item 10 units up and down, one full swing about every 4.2 seconds (2π / 1.5).
		m_ItemPoint.position = m_GridPos + new Vector3(0, 10 * Mathf.Sin( m_ItemTime * 1.5f ), 0);
		m_ItemTime  = m_ItemTime + Time.deltaTime;
	}

	private GameDataReader._ITEM_ GetItemXml( int totalPoint ) //根據點數取得身體轉換道具資料
	{
		// With no item for this total, the window closes and null is returned, so the caller must
		// stop.
		GameDataReader._ITEM_ data = GameDataReader._ITEM_.FindBodyTransform(totalPoint);
		if ( data == null )
		{
			TalvoviaTool.SendNote( DEFINE.RESULT.BODY_TRANSFORM_ERROR_0 );
			GeneralWnd<SoldierBodyTransformWnd>.DestroyWnd();
		}
		return data;
	}

	protected override void RefreshObj()
	{
		base			.RefreshObj();

		SYRIVO.Network.Protocols.DB_SOLDIER_DATA soldier = GData.g_PlayerData.GetSoldier( m_Uid );
		// The window is destroyed here and nothing below runs.
		if ( soldier == null )
		{
			TalvoviaTool.SendNote( DEFINE.RESULT.BODY_TRANSFORM_ERROR_0 );
			GeneralWnd<SoldierBodyTransformWnd>.DestroyWnd();
			return;
		}

		TalvoviaTool			.ClearObj<Obj>( m_ItemData );
		Obj item			= GeneralObj.CreateObj<Obj>( m_ItemPoint.transform, ObjectReferences.g_Obj );

		// Only the base stats choose the item; pending changes are left out.
		int totalPoint		= soldier.nPower + soldier.nSpeed + soldier.nJudgement;
		GameDataReader._ITEM_	theData = GetItemXml( totalPoint );
		if ( theData == null )
			return;
		int itemNum			= GData.g_PlayerData.GetItemNum( theData.id );
		item				.SetData( theData, itemNum.ToString() );
		if ( itemNum <= 0 )
		{
			item.m_Icon.Gray( true );
		}
		item				.ObjShow( true );
		m_ItemData			.Add( item );

		int[]	nSoldierDatas	= new int[3]{ soldier.nPower,	soldier.nSpeed,		soldier.nJudgement };
		int[]	nSoldierChanges	= new int[3]{ soldier.nAddPower,soldier.nAddSpeed,	soldier.nAddJudgement };

		// cRank indexes the five-entry rank table, so a stat at or above its rank's cap turns red.
		int limt = DEFINE.ALL_DEFINE.g_RankMaxStatusTable[(int)soldier.cRank];

		for ( int i = 0; i < 3; ++i )
		{
			if ( nSoldierDatas[i] >= limt )
				m_PointLabel[i].color = Color.red;
			else
				m_PointLabel[i].color = Color.white;
			m_PointLabel[i].text	= nSoldierDatas[i].ToString();

			m_AddPointLabel[i].text	= nSoldierChanges[i].ToString();
			if ( nSoldierChanges[i] < 0 )
				m_AddPointLabel[i].color = Color.red;
			else
				m_AddPointLabel[i].color = new Color32( 45,246,18,255 );//#2DF612
		}

		// Tip 0 shows the item's name and its nValue2. Tip 1 shows the gap, e.g. nValue2 300 with
		// a total of 240 gives 60.
		m_Tips[0].text = string.Format( GameDataReader._STRINGDATA_.GetString( 185 ), theData.pName, theData.nValue2 );
		m_Tips[1].text = string.Format( GameDataReader._STRINGDATA_.GetString( 186 ), theData.nValue2 - totalPoint );

		// Sprites only change the look: the buttons stay clickable and CheckAndSend refuses what
		// can't be done. The 058/059 pair is the grayed look.
		if ( itemNum <= 0 )
		{
			m_DrawBtn			.normalSprite	= "058";
			m_DrawBtn			.hoverSprite	= "058";
			m_DrawBtn			.pressedSprite	= "059";
			m_DrawBtn			.disabledSprite	= "058";
			m_PointDrawBtn		.normalSprite	= "058";
			m_PointDrawBtn		.hoverSprite	= "058";
			m_PointDrawBtn		.pressedSprite	= "059";
			m_PointDrawBtn		.disabledSprite	= "058";
		}
		else
		{
			m_DrawBtn			.normalSprite	= "056";
			m_DrawBtn			.hoverSprite	= "056";
			m_DrawBtn			.pressedSprite	= "057";
			m_DrawBtn			.disabledSprite	= "056";

			// Point draw is grayed when the shop row named by the item's nValue4 costs more than
			// the player's points; a missing row leaves it lit.
			var shopData = GameDataReader.XmlData<uint, GameDataReader._SHOP_>.GetData( (uint)theData.nValue4 );
			if ( shopData != null && GData.g_PlayerData.GetPoint() < (int)shopData.fPrice )
			{
				m_PointDrawBtn	.normalSprite	= "058";
				m_PointDrawBtn	.hoverSprite	= "058";
				m_PointDrawBtn	.pressedSprite	= "059";
				m_PointDrawBtn	.disabledSprite	= "058";
			}
			else
			{
				m_PointDrawBtn	.normalSprite	= "054";
				m_PointDrawBtn	.hoverSprite	= "054";
				m_PointDrawBtn	.pressedSprite	= "055";
				m_PointDrawBtn	.disabledSprite	= "054";
			}
		}

		// Save is grayed when no change is pending.
		if ( nSoldierChanges[0] == 0 && nSoldierChanges[1] == 0 && nSoldierChanges[2] == 0 )
		{
			m_SaveBtn			.normalSprite	= "058";
			m_SaveBtn			.hoverSprite	= "058";
			m_SaveBtn			.pressedSprite	= "059";
			m_SaveBtn			.disabledSprite	= "058";
		}
		else
		{
			m_SaveBtn			.normalSprite	= "052";
			m_SaveBtn			.hoverSprite	= "052";
			m_SaveBtn			.pressedSprite	= "053";
			m_SaveBtn			.disabledSprite	= "052";
		}
	}

	public override void Refresh()
	{
		base.Refresh();
		RefreshObj();
	}

	public void RefreshByParticle( DB_SOLDIER_DATA soldier )
	{
		// Changes that sum to zero (none, or e.g. +3, -3, 0) refresh at once without the result
		// particle.
		if ( ( soldier.nAddSpeed + soldier.nAddPower + soldier.nAddJudgement ) == 0 ){
			Refresh();
		}else{
			m_ParticleRefresh = true;
			ChangeParticle("20019");
		}
	}

	public void SetData( long uid )
	{
		m_Uid = uid;
	}

	private void SetSoldierMinEQLimit(){
		DB_SOLDIER_DATA soldier	= GData.g_PlayerData.GetSoldier( m_Uid );
		GameDataReader._SOLDIERDATA_ xml = GameDataReader.XmlData<uint, GameDataReader._SOLDIERDATA_>.GetData( soldier.uXID );
		DB_TEAM_DATA team = GData.g_PlayerData.GetTeam(0);

		// aArms counts from 1, while team 0's equipment arrays are indexed from 0.
		int armType = (int)xml.aArms -1;

		System.Collections.Generic.List<int> List_PowerLimt = new System.Collections.Generic.List<int>();
		System.Collections.Generic.List<int> List_SpeedLimt = new System.Collections.Generic.List<int>();
		System.Collections.Generic.List<int> List_JudgementLimt = new System.Collections.Generic.List<int>();

		long[] equipUIDs = new long[]{ team.lArmorID[armType], team.lEngineID[armType], team.lSystemID[armType], team.lWeaponID[armType], team.lAFSID[armType] };

		for(int i = 0; i < equipUIDs.Length; i++){
			// Empty slots (uid 0) add no limit. Unity's Mathf.Max on an empty array returns 0, so
			// a soldier with nothing equipped has no minimum.
			if(equipUIDs[i] != 0){
				GameDataReader._EQUIP_ eq = getEQ( equipUIDs[i] );
				List_PowerLimt.Add(eq.nPowerLimit);
				List_SpeedLimt.Add(eq.nSpeedLimit);
				List_JudgementLimt.Add(eq.nJudgementLimit);

			}
		}

		eqPowerMinLimit = Mathf.Max( List_PowerLimt.ToArray() );
		eqSpeedMinLimit = Mathf.Max( List_SpeedLimt.ToArray() );
		eqJudgementMinLimit = Mathf.Max( List_JudgementLimt.ToArray() );
		
	}

	private GameDataReader._EQUIP_ getEQ(long lEQ_ID){
		DB_EQUIP_DATA eq = GData.g_PlayerData.GetEquip(lEQ_ID);
		return GameDataReader.XmlData<uint, GameDataReader._EQUIP_>.GetData(eq.uXID);
	}

	protected override void IniTransform()
	{
		base.IniTransform();
		transform.localPosition = new Vector3( 0 , 0, -2450 );
	}

	public string CheckSoldierPointOutOfLimitAskString( long lUID ) //檢查戰士點數是否達到上限，是的話顯示專用字串
	{
		int[] maxLimit = DEFINE.ALL_DEFINE.g_RankMaxStatusTable;
		DB_SOLDIER_DATA data = GData.g_PlayerData.GetSoldier( lUID );
		// Any base stat at its rank cap selects question 367, otherwise 191. CheckAndSend asks
		// this question before a reroll.
		if ( data.nPower >= maxLimit[(int)data.cRank] || data.nSpeed >= maxLimit[ (int)data.cRank ] || data.nJudgement >= maxLimit[ (int)data.cRank ] ){
			return GameDataReader._STRINGDATA_.GetString( 367 );
		}
		return GameDataReader._STRINGDATA_.GetString( 191 );
	}

	/// <summary>
	/// Only one window particle exists at a time: the old one is destroyed before the new one is
	/// spawned at m_ParticlePoint and parented to it.
	/// </summary>
	private void ChangeParticle( string particle ){
		if(m_NowParticle != null){
			Destroy(m_NowParticle.gameObject);
		}
		m_NowParticle = ( Instantiate( Resources.Load( "Partical/" + particle + "/" + particle, typeof( GameObject ) ), m_ParticlePoint.transform.position, m_ParticlePoint.transform.rotation ) as GameObject ).GetComponent<ParticleSystem>();
		m_NowParticle.gameObject.transform.parent = m_ParticlePoint.transform;
		ParticleRenderer.AddParticleRenderMain( m_NowParticle.gameObject );
		m_NowParticle.Play();
	}
}
