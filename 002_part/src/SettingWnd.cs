/*
 * Builds the settings window. SettingWnd.Ini fills a grid with three SettingObj toggle rows whose
 * on/off states are read from and written to PlayerPrefs. It also sets up the serial-number
 * exchange panel, the announcement entry and account binding, based on account flags and loaded
 * data. Each SettingObj keeps its own flag for display, while the window's closure keeps a
 * parallel flag for saving. Both start from the same loaded value and flip once per click, so they
 * stay in step.
 */
using UnityEngine;
using System;
using SYRIVO.Network.Protocols;
public class SettingObj : GeneralObj
{ 
	public UISprite				m_Icon;
	public UILabel				m_Title;
	public GameObject			m_Switch;
	public Transform			m_ScrollBar;
	public UILabel				m_SwitchLabel;
	private Action				m_CallBack;
	private bool				m_bOpen;
	private string				m_pOpenSprite;
	private string				m_pCloseSprite;
	private string				m_pTitle;

	public void SetData( string pOpenSprite, string pCloseSprite, string pTitle, bool bOpen, Action aCallBack )
	{
		m_Icon.spriteName = bOpen ? pOpenSprite : pCloseSprite;
		m_Title.text = pTitle;
		m_bOpen		= bOpen;
		m_CallBack	= aCallBack;
		m_pOpenSprite	= pOpenSprite;
		m_pCloseSprite	= pCloseSprite;
	}

	/// <summary>
	/// ChangeSwitch reads the flag and sprite names stored by SetData. Each click flips the flag,
	/// redraws the switch, then calls the stored action directly with no null check, so Create
	/// needs a non-null action.
	/// </summary>
	protected override void Ini()
	{
		base.Ini();
		ChangeSwitch( m_bOpen );
		UIEventListener.Get( m_Switch ).onClick = delegate( GameObject go )
		{
			m_bOpen = !m_bOpen;
			ChangeSwitch( m_bOpen );
			m_CallBack();
		};
	}

	private void ChangeSwitch( bool bOpen )
	{
		// When on, the knob sits at x -36 and the label at +26. When off, both positions are
		// mirrored, so the label always sits on the side opposite the knob.
		if ( bOpen )
		{
			m_Icon.spriteName = m_pOpenSprite;
			m_ScrollBar.localPosition = new Vector3( -36, 0, -10 );
			m_SwitchLabel.transform.localPosition = new Vector3( 26, 0, -50 );
			m_SwitchLabel.text = "ON";
		}
		else
		{
			m_Icon.spriteName = m_pCloseSprite;
			m_ScrollBar.localPosition = new Vector3( 36, 0, -10 );
			m_SwitchLabel.transform.localPosition = new Vector3( -26, 0, -50 );
			m_SwitchLabel.text = "OFF";
		}
	}

	public static SettingObj Create( Transform parent, string pOpenSprite, string pCloseSprite, string pTitle, bool bOpen, Action aCallBack )
	{
		SettingObj theObj = GeneralObj.CreateObj<SettingObj>( parent, ObjectReferences.g_SettingObj );
		theObj.SetData( pOpenSprite, pCloseSprite, pTitle, bOpen, aCallBack );
		theObj.ObjShow( true );
		return theObj;
	}

}

public class SettingWnd : GeneralWnd<SettingWnd> 
{
	public GameObject			m_CloseBtn;
	public UIGrid				m_Grid;
	public UIInput				m_SerialNumber;
	public GameObject			m_OKBtn;
	public GameObject			m_CancelBtn;
	public GameObject			m_ExchangeWndCloseBtn;
	public GameObject			m_BindBtn;
	public GameObject			m_AnnouncementBtn;
	public GameObject			m_ExchangeBtn;
	public GameObject			m_ExchangeWnd;

	private AudioClip			m_BGM;
	private AudioClip			m_Sound;

	protected override void Ini()
	{

		base.Ini();

		UIEventListener.Get( m_CloseBtn ).onClick = delegate( GameObject go )
		{
			GeneralWnd<SettingWnd>.DestroyWnd();
		};

		bool bOpenBGM = Load( "bOpenBGM" );
		// The BGM toggle saves the flipped value first, then asks AudioManager to play the "main"
		// track.
		SettingObj.Create( m_Grid.transform, "091", "092", GameDataReader._STRINGDATA_.GetString( 106 ), bOpenBGM, delegate
		{
			bOpenBGM = !bOpenBGM;
			Save( "bOpenBGM", bOpenBGM );
			GeneralWnd<AudioManager>.g_Self.PlayBGM( "main" );
		});

		bool bOpenSound = Load( "bOpenSound" );
		SettingObj.Create( m_Grid.transform, "093", "094", GameDataReader._STRINGDATA_.GetString( 107 ), bOpenSound, delegate
		{
			bOpenSound = !bOpenSound;
			Save( "bOpenSound", bOpenSound );
			GeneralWnd<AudioManager>.g_Self.PlaySound( "1" );
		});

		bool bOpenParticle = Load( "bOpenParticle" );
		SettingObj.Create( m_Grid.transform, "256", "257", GameDataReader._STRINGDATA_.GetString( 382 ), bOpenParticle, delegate
		{
			bOpenParticle = !bOpenParticle;
			Save( "bOpenParticle", bOpenParticle );
		} );

		// The exchange entry is shown only when account flag EXCHANGE is set.
		m_ExchangeBtn.transform.parent.gameObject.SetActive( TalvoviaTool.IsFlag( GData.g_PlayerData.m_AccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.EXCHANGE ) );

		UIEventListener.Get( m_AnnouncementBtn ).onClick += delegate( GameObject go )
		{
			AnnouncementWnd theWnd = GeneralWnd<AnnouncementWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/AnnouncementWnd/AnnouncementWnd" );
			theWnd.ObjShow( true );
		};
		// The announcement entry is hidden when no announcement data is loaded.
		m_AnnouncementBtn.transform.parent.gameObject.SetActive( GameDataReader.XmlData<uint, GameDataReader._ANNOUNCEMENT_>.m_Datas.Count > 0 );

		UIEventListener.Get( m_ExchangeBtn ).onClick += delegate( GameObject go )
		{
			m_ExchangeWnd.SetActive( true );
		};
		
		UIEventListener.Get( m_OKBtn ).onClick += delegate( GameObject go )
		{
			C2B_SerialNumber theSendData = new C2B_SerialNumber();
			theSendData.SerialNumber = m_SerialNumber.value;
			// The serial number is checked locally first. Only SUCCESS sends the request; any
			// other result is shown to the player as a note instead.
			DEFINE.RESULT result = CheckActionTask.Check( GData.g_PlayerData, theSendData );
			if ( result == DEFINE.RESULT.SUCCESS )
			{
				TalvoviaTool.Send( theSendData );
			}
			else
			{
				TalvoviaTool.SendNote( result );
			};
		};
		
		UIEventListener.Get( m_CancelBtn ).onClick += delegate( GameObject go )
		{
			m_ExchangeWnd.SetActive( false );
		};
		
		UIEventListener.Get( m_ExchangeWndCloseBtn ).onClick += delegate( GameObject go )
		{
			m_ExchangeWnd.SetActive( false );
		};

		//綁定
		bool bCanBind = TalvoviaTool.IsFlag( GData.g_PlayerData.GetAccountData.lFlag, (long)DEFINE.ACCOUNT_FLAG.ACCOUNT_LOGIN );

		// The bind button is shown and wired only when account flag ACCOUNT_LOGIN is set.
		if ( bCanBind )
		{
			m_BindBtn.SetActive( true );
			UIEventListener.Get( m_BindBtn ).onClick += delegate( GameObject go )
			{
				GeneralWnd<AudioManager>.g_Self.PlaySound( "general_click" );
				BindWnd theWnd = GeneralWnd<BindWnd>.Create( GameMainObj.GetMainPanel.transform, "ResGUI/BindWnd/BindWnd" );
				theWnd.ObjShow( true );
			};
		}
		else
		{
			m_BindBtn.SetActive( false );
		}
	}

	protected override void IniTransform()
	{
		
		base.IniTransform();
		
		// base.IniTransform runs first, and then only the position is set, with z at -2000.
		transform.localPosition = new Vector3( 0, 0, -2000 );
	}


	private void Save( string pName, bool bOpen )
	{
		// Storage is inverted: on is saved as 0 and off as 1.
		int nOpen = bOpen ? 0 : 1;
		PlayerPrefs.SetInt( pName, nOpen  );
	}

	private bool Load( string pName )
	{
		// A missing key yields the default 0, so every setting reads as on until it is first
		// changed.
		return (PlayerPrefs.GetInt( pName, 0 ) == 0) ? true : false;
	}
}
