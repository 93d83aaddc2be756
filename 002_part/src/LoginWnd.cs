/*
 * Builds the login screen, which covers the server list from the connection table, preselection of
 * the last-used server, login-type choice, account creation and the rule text panel. The chosen
 * server lives in m_Current, and every login and account-creation send reads its IP, port and
 * connection id. Ini creates m_Current and wires the buttons; Start then reads saved credentials
 * through m_Current, so Ini must have run before it. Update steps the logo sprite animation until
 * its last frame, then fades the login button in. Login connects through NetWorkTask, builds
 * C2M_Login, validates it with CheckActionTask, sends it and opens LoadingWnd.
 */
using UnityEngine;
using System.Linq;
using Newtonsoft.Json.Linq;
using SYRIVO.Network.Protocols;
using BT;
using DEFINE;

public class LoginWnd : GeneralWnd<LoginWnd>
{
	public BoxCollider m_LogoCollider;
	public UISprite m_Logo1;
	public UISprite m_Logo2;
	public Transform m_ParticleTransform;
	private bool m_LogoReady;

	/// <summary>
	/// PlayerPrefs key names. Account, password and quick keys get the connection id appended, so
	/// "account" with id 3 becomes "account3". The server_id, login_type and FBToken keys are used
	/// as they are.
	/// </summary>
	public static string Prefs_ServerID { get { return "server_id"; } }
	public static string Prefs_Account { get { return "account"; } }
	public static string Prefs_Password { get { return "password"; } }
	public static string Prefs_FBToken { get { return "FBToken"; } }
	public static string Prefs_QuickAccount { get { return "quick_account"; } }
	public static string Prefs_QuickPassword { get { return "quick_password"; } }
	public static string Prefs_LoginType { get { return "login_type"; } }

	public GameObject m_LoginTypeObj;
	public GameObject m_QuickLoginBtnParent;
	public GameObject m_QuickLoginBtn;
	public GameObject m_FBLoginBtn;
	public GameObject m_NormalLoginBtn;
	public GameObject m_CreateAccountObj;
	public GameObject m_ChangeAccountObj;


	public  GameObject m_CloseLoginTypeObj;
	public  GameObject m_CloseChangeAccountObj;
	public  GameObject m_CloseCreateAccountObj;
	public  GameObject m_CloseServerObjs;

	public  GameObject m_CreateAccountBtn;
	public  GameObject m_CancelCreateAccountBtn;
	public  UIInput m_CreateAccountAccountInput;
	public  UIInput m_CreateAccountPasswordInput;
	public  UIInput m_CreateAccountCheckPasswordInput;
	public  GameObject m_ChangeAccountBtn;
	public  GameObject m_OpenCreateAccountObjBtn;
	public  GameObject m_LoginBtn;
	public  GameObject m_LoginBtn2;
	public  UIInput m_Account;
	public  UIInput m_Password;
	public GameObject m_ServerObjsListObj;
	public UIGrid m_ServerObjGrid;
	public GameObject m_OpenTextBtn;
	public GameObject m_CloseTextBtn;
	public GameObject m_CloseTextBtn2;
	public GameObject m_TextGameobj;
	public UILabel m_TextGameLabel;
	public BoxCollider m_TextGameCollider;
	/// <summary>
	/// The selected server shown under the form; its IP, port and connection id feed every login
	/// and account creation.
	/// </summary>
	private ServerObj m_Current;
	public UISprite m_ShowPassWord;
	/// <summary>
	/// A copy of the preselected server pinned at the top of the server list.
	/// </summary>
	private ServerObj m_ServerObjColTop;

	private string m_QuickAccount = string.Empty;
	private string m_QuickPassword = string.Empty;

	/// <summary>
	/// Holds a LOGIN_TYPE value as an int, restored from prefs in Start with 0 when nothing is
	/// saved.
	/// </summary>
	private int m_LoginType = 0;
	private string m_pFBToken = string.Empty;


	protected override void Ini()
	{
		base.Ini();
		m_LoginTypeObj.SetActive(false);
		m_ServerObjsListObj.SetActive(false);
		m_ChangeAccountObj.SetActive(false);
		m_CreateAccountObj.SetActive(false);
		m_TextGameobj.SetActive(false);

		m_TextGameLabel.text = GameDataReader._RULE_.GetRule();
		// The box matches the label's size and is centred half a width right and half a height
		// down, so it covers the label extending right and down from its origin.
		m_TextGameCollider.size = m_TextGameLabel.localSize;
		m_TextGameCollider.center = new Vector3(m_TextGameLabel.localSize.x/2, -m_TextGameLabel.localSize.y/2, -5);
		
		foreach (var item in GameDataReader.XmlData<uint, GameDataReader._CONNECTION_>.m_Datas.Values) 
		{
			ServerObj serverObj = ServerObj.Create(m_ServerObjGrid.transform, item);
			// Each list entry's click handler captures its own connection record, sets it on
			// m_Current and closes the list.
			var temp = item;
			serverObj.m_Event += delegate 
			{
				m_Current.SetData(temp);
				m_ServerObjsListObj.SetActive(false);
			};	
		}
		//上次选择的
		int lastServerID = PlayerPrefs.GetInt(Prefs_ServerID, 0);
		// With no saved server (0) this uses the first connection marked bTop; otherwise it looks
		// up the saved id. If no bTop entry exists connectData is null, and ServerObj.SetData then
		// falls back to the first connection in the table.
		var connectData = lastServerID == 0 ? 
			GameDataReader.XmlData<uint, GameDataReader._CONNECTION_>.m_Datas.Values.ToList().Find(r => r.bTop)
				: GameDataReader.XmlData<uint, GameDataReader._CONNECTION_>.GetData(((uint)lastServerID));
		m_ServerObjColTop = ServerObj.Create(m_ServerObjsListObj.transform, connectData);
		m_ServerObjColTop.transform.localPosition = new Vector3(0, 140, -50);
		m_ServerObjColTop.m_Event += delegate
		{
			m_Current.SetData(connectData);
			m_ServerObjsListObj.SetActive(false);
		};
		
		// Toggles password visibility. A Standard input switches to Password with sprite 289, and
		// anything else switches to Standard with sprite 290. UpdateLabel redraws the text in the
		// new mode.
		UIEventListener.Get(m_ShowPassWord.gameObject).onClick = go => 
		{
			if(m_Password.inputType == UIInput.InputType.Standard)
			{
				m_ShowPassWord.spriteName = "289";
				m_Password.inputType = UIInput.InputType.Password;
			}
			else
			{
				m_Password.inputType = UIInput.InputType.Standard;
				m_ShowPassWord.spriteName = "290";
			}
			m_Password.UpdateLabel();
		};
		m_ServerObjColTop.ObjShow(true);
		
		m_Current = ServerObj.Create(transform, connectData);
		m_Current.transform.localPosition = new Vector3(0, -235, -50);
		// Clicking the current server hides the other panels and opens the server list.
		m_Current.m_Event += delegate
		{
			m_ChangeAccountObj.SetActive(false);
			m_ServerObjsListObj.SetActive(true);
			m_CreateAccountObj.SetActive(false);
			m_TextGameobj.SetActive(false);
			ShowServerRow();
		};
		m_Current.ObjShow(true);

		UIEventListener.Get(m_OpenTextBtn).onClick = go => m_TextGameobj.SetActive(true);
		UIEventListener.Get(m_CloseTextBtn).onClick = go => m_TextGameobj.SetActive(false);
		UIEventListener.Get(m_CloseTextBtn2).onClick = go => m_TextGameobj.SetActive(false);
		
		UIEventListener.Get(m_CloseChangeAccountObj).onClick = delegate
		{
			m_ChangeAccountObj.SetActive(false);
			m_LoginTypeObj.SetActive(true);
		};
		UIEventListener.Get(m_CloseLoginTypeObj).onClick = delegate
		{
			m_LoginTypeObj.SetActive(false);
		};
		UIEventListener.Get(m_CloseCreateAccountObj).onClick = delegate
		{
			m_CreateAccountObj.SetActive(false);
			m_ChangeAccountObj.SetActive(true); 
		};
		UIEventListener.Get(m_CloseServerObjs).onClick = delegate
		{
			m_ServerObjsListObj.SetActive(false);
		};
		UIEventListener.Get(m_CancelCreateAccountBtn).onClick = delegate
		{
			m_CreateAccountObj.SetActive(false);
			m_ChangeAccountObj.SetActive(true);
		};
		
		UIEventListener.Get(m_OpenCreateAccountObjBtn).onClick = delegate
		{
			m_ChangeAccountObj.SetActive(false);
			m_ServerObjsListObj.SetActive(false);
			m_CreateAccountObj.SetActive(true);
			m_TextGameobj.SetActive(false);
		};
		
		// lastServerID is the value read once in Ini. If a quick account is saved under it, the
		// chooser opens only after the player confirms the yes/no question.
		UIEventListener.Get(m_ChangeAccountBtn).onClick = delegate
		{
			if(PlayerPrefs.GetString(Prefs_QuickAccount + lastServerID).Length > 0)
			{
				YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString(403), OpenChangeAccount);
			}
			else
			{
				OpenChangeAccount();
			}
		};
		
		// Mismatched passwords only show a tip. Otherwise the request is validated, and on success
		// the client connects to the current server and sends it, unless a login attempt is
		// already running. CreateAccountSuccess handles the reply.
		UIEventListener.Get(m_CreateAccountBtn).onClick = delegate
		{
			string account = m_CreateAccountAccountInput.value;
			string password = m_CreateAccountPasswordInput.value;
			string rePassword = m_CreateAccountCheckPasswordInput.value;;
			
			if(password != rePassword)
			{
				TipWnd.Create(GameDataReader._STRINGDATA_.GetString(255),null);
			}
			else
			{
				C2M_CreateAccount pro = new C2M_CreateAccount();
				pro.pAccount = account;
				pro.pPassWord = password;
				pro.version = "1.1.0";
				RESULT result = CheckActionTask.Check(pro);
				if (result == RESULT.OK)
				{
					if(NetWorkTask.g_Self.m_IsTryLogin)return;
					NetWorkTask.g_Self.ConnectToServer(m_Current.m_pIP, m_Current.m_nPort);
					TalvoviaTool.Send(pro);
				}
				else
				{
					TalvoviaTool.SendNote(result);
				}
			}
		};
	
		
		// With no login type chosen yet this opens the type chooser; otherwise it logs in with the
		// remembered type.
		UIEventListener.Get(m_LoginBtn).onClick = delegate
		{
			if(m_LoginType == (int)LOGIN_TYPE.none)
			{
				m_LoginTypeObj.SetActive(true);
			}
			else
			{
				Login();
			}
		};
		
		UIEventListener.Get(m_LoginBtn2).onClick = delegate
		{
			Login();
		};
		
		UIEventListener.Get(m_QuickLoginBtn).onClick += delegate
		{
			m_LoginType = (int)LOGIN_TYPE.QUICK;
			PlayerPrefs.SetInt(Prefs_LoginType, m_LoginType);
			m_LoginTypeObj.SetActive(false);
			Login();
		};

		// The Facebook path runs FB.Init, then FBIniComplete, then FB.Login, then Login(FBResult),
		// which finally calls Login().
		UIEventListener.Get(m_FBLoginBtn).onClick += delegate
		{
            m_LoginType = (int)LOGIN_TYPE.FB;
            PlayerPrefs.SetInt(Prefs_LoginType, m_LoginType);
            FB.Init(FBIniComplete);
        };
		
		UIEventListener.Get(m_NormalLoginBtn).onClick += delegate
		{
			m_LoginType = (int)LOGIN_TYPE.ACCOUNT;
			PlayerPrefs.SetInt(Prefs_LoginType, m_LoginType);
			m_LoginTypeObj.SetActive(false);
			m_ChangeAccountObj.SetActive(true);
		};

		// The login button stays invisible and the second logo disabled until MovingLogo reaches
		// its last frame and fades the button in.
		m_LoginBtn.GetComponent<UISprite>().alpha = 0;
		m_Logo2.enabled = false;
		Countdown.Set(gameObject,  0.3f, PlayStartAnim);
	}

	/// <summary>
	/// Seconds between logo frames; this shortens to 0.03 once the first logo reaches frame 606.
	/// </summary>
	float m_TimeScale = 0.085f;
	void PlayStartAnim()
	{
		m_LogoReady = false;
		AudioManager.g_Self.PlaySound("start");
	}

	public void OpenChangeAccount()
	{
		// The quick-login button is shown only when no Facebook token and no account are saved for
		// the stored server id.
		bool hasQuick = true;
		int sID = PlayerPrefs.GetInt (Prefs_ServerID, 0);
		if(PlayerPrefs.GetString(Prefs_FBToken).Length > 0 
		   || PlayerPrefs.GetString (Prefs_Account + sID).Length > 0)
		{
			hasQuick = false;
		}
		m_QuickLoginBtnParent.SetActive (hasQuick);
		
		m_ChangeAccountObj.SetActive(false);
		m_ServerObjsListObj.SetActive(false);	
		m_CreateAccountObj.SetActive(false);
		m_TextGameobj.SetActive(false);
		m_LoginTypeObj.SetActive(true);
		
	}

	public void CreateQuickAccount(string account, string password)
	{
		// Saves only when a server id has been stored (nonzero), but keys the values by the
		// current connection id rather than sID.
		int sID = PlayerPrefs.GetInt (Prefs_ServerID, 0);
        if (sID != 0)
        {
            PlayerPrefs.SetString(Prefs_QuickAccount + m_Current.m_Connect.id, account);
            PlayerPrefs.SetString(Prefs_QuickPassword + m_Current.m_Connect.id, password);
        }	
	}
	

	protected override void Start()
	{
		base.Start();
		StartCoroutine(ParticlePlayer.PlayEff("20031", m_ParticleTransform, new Vector3(0, 0, 0), true, null, true, 0.85f));
		PlayStartAnim();

		// Restores the credentials saved for the preselected server, or empty strings.
		m_Account.value = PlayerPrefs.GetString(Prefs_Account + m_Current.m_Connect.id, string.Empty);
		m_Password.value = PlayerPrefs.GetString(Prefs_Password + m_Current.m_Connect.id, string.Empty);

		m_LoginType = PlayerPrefs.GetInt(Prefs_LoginType, 0);
		m_pFBToken = PlayerPrefs.GetString(Prefs_FBToken, string.Empty);
	}
	
	protected override void Update()
	{
		base.Update();
		if(!m_LogoReady)
		{
			MovingLogo();
		}
	}

	float m_Time = 0;
	/// <summary>
	/// Sprite names are consecutive numbers, and each time m_Time passes m_TimeScale one frame
	/// advances. Logo1 steps at 0.085 s up to 606. From then on, every 0.03 s logo2 is enabled and
	/// steps up to 630 while logo1 waits. Logo1 then resumes to 624, where the button fades in over
	/// 0.5 s and the animation stops.
	/// </summary>
	void MovingLogo()
	{
		if(m_Logo1.spriteName == "624")
		{
			TweenAlpha ta = m_LoginBtn.AddComponent<TweenAlpha>();
			ta.SetByTime(0, 1, 0.5f, null);
			m_LogoCollider.enabled = false;
			m_LogoReady = true;
			return;
		}
		else if (m_Time > m_TimeScale)
		{
			// int.Parse needs the sprite name to be numeric.
			int name = int.Parse(m_Logo1.spriteName);
			if(name == 606)
			{
				m_TimeScale = 0.03f;
			}
			if(m_TimeScale == 0.03f && m_Logo2.spriteName != "630")
			{
				if(!m_Logo2.enabled)
				{
					m_Logo2.enabled = true;
				}
				m_Logo2.spriteName = (int.Parse(m_Logo2.spriteName) + 1).ToString();
			}
			else
			{
				m_Logo1.spriteName = (name+1).ToString();
			}
			
			// Frames 601 and 603 are drawn at 0.99 scale, and all others at full size.
			if(m_Logo1.spriteName == "601" || m_Logo1.spriteName == "603")
			{
				m_Logo1.transform.localScale = new Vector3(0.99f, 0.99f, 1f);
			}
			else
			{
				m_Logo1.transform.localScale = new Vector3(1f, 1f, 1);
			}
			
			m_Time = 0;
		}
		// m_Time grows every frame and resets only when a frame advances.
		m_Time += Time.deltaTime;
	}
	
	void Login()
	{
		Login(m_Current.m_pIP, m_Current.m_nPort, m_Current.m_Connect.id);
	}

	public void CreateAccountSuccess(M2C_CreateAccount protocol)
	{
		// Stores the created credentials and server id, then shows the account form prefilled with
		// them.
		TipWnd.Create (GameDataReader._STRINGDATA_.GetString (258), null);
		PlayerPrefs.SetString (Prefs_Account + m_Current.m_Connect.id, protocol.pAccount);
		PlayerPrefs.SetString (Prefs_Password + m_Current.m_Connect.id, protocol.pPassWord);
		PlayerPrefs.SetInt (Prefs_ServerID, (int)m_Current.m_Connect.id);
		
		m_CreateAccountObj.SetActive (false);
		m_ChangeAccountObj.SetActive (true);
		m_TextGameobj.SetActive (false);
		m_ServerObjsListObj.SetActive (false);
		
		m_Account.value = protocol.pAccount;
		m_Password.value = protocol.pPassWord;
	}
    
    void FBIniComplete()
    {
        FB.Login(string.Empty, Login);
    }
    
	void Login(FBResult r)
	{
        // Reads access_token from the Facebook response JSON; JToken.Parse throws if r.Text is not
        // valid JSON.
        JToken token = JToken.Parse(r.Text);
        m_pFBToken = token.Value<string>("access_token");
        FB.ActivateApp();
        m_LoginTypeObj.SetActive(false);
        Login();
	}


	public void ShowServerRow()
	{
		m_ServerObjsListObj.SetActive(true);
		m_ServerObjGrid.Reposition();
	}

	void Login(string pIP, int nPort, uint xid)
	{
		// Does nothing while a login attempt is running. Otherwise it connects, then saves the
		// server id and login type before building the request.
		if(NetWorkTask.g_Self.m_IsTryLogin)return;
		NetWorkTask.g_Self.ConnectToServer(pIP, nPort);
		PlayerPrefs.SetInt(Prefs_ServerID, (int)xid);
		PlayerPrefs.SetInt(Prefs_LoginType, m_LoginType);

		C2M_Login p = new C2M_Login();
		p.nLoginType = m_LoginType;
		p.version = "1.1.0";
		p.OS = "Android";
		switch (m_LoginType) 
		{
		// Uses the quick credentials saved for the current connection, which are empty if none
		// were stored.
		case (int)LOGIN_TYPE.QUICK:
			p.pAccount = PlayerPrefs.GetString(Prefs_QuickAccount + m_Current.m_Connect.id, string.Empty);
			p.pPassWord = PlayerPrefs.GetString(Prefs_QuickPassword + m_Current.m_Connect.id, string.Empty);
			break;
		case (int)LOGIN_TYPE.FB:
            PlayerPrefs.SetString(Prefs_FBToken, m_pFBToken);
            p.pFBToken = m_pFBToken;
			break;
		// The typed credentials are saved before validation, so they persist even when the check
		// fails.
		case (int)LOGIN_TYPE.ACCOUNT:
			PlayerPrefs.SetString(Prefs_Account + m_Current.m_Connect.id, m_Account.value);
			PlayerPrefs.SetString(Prefs_Password + m_Current.m_Connect.id, m_Password.value);
			
			p.pAccount = m_Account.value;
			p.pPassWord = m_Password.value;
			break;
		// An unknown login type shows a server-busy note and stops, after the connection has
		// already been requested.
		default:
			TalvoviaTool.SendNote(RESULT.RESULT_SERVER_BUSY);
			return;			
		}
		
		RESULT result = CheckActionTask.Check(p);
		if(result == RESULT.OK)
		{
			TalvoviaTool.Send(p);
			// The LoadingWnd opened here closes itself after 60 seconds if nothing else removes
			// it.
			LoadingWnd.Create(transform, "ResGUI/LoadingWnd/LoadingWnd");
			LoadingWnd.g_Self.ObjShow(true);
		}
		else
		{
			TalvoviaTool.SendNote(result);
		}
	}
}
