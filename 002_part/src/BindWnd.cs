/*
 * Lets the player bind the game to either a typed account and password or a Facebook login, by
 * building a C2B_BindAccount message with the matching login type. All button handlers are
 * registered in Ini. The close button destroys the window, the normal button reveals the
 * BindCreateAccount panel, and that panel's cancel button hides it again. Both bind paths check
 * the message with CheckActionTask.Check against the player data and send it only when the result
 * is OK; any other result is shown through SendNote. The Facebook path is a chain of callbacks:
 * FB.Init, then FB.Login, then GetFB, which reads the token from the login result.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Newtonsoft.Json.Linq;
using SYRIVO.Network.Protocols;

public class BindWnd : GeneralWnd<BindWnd>
{
    public GameObject FBBtn;
    public GameObject NormalBtn;
    public GameObject CloseBtn;

    //显示创建普通账号
    public GameObject BindCreateAccount;
    //普通账号创建 建立页面
    public GameObject m_CreateAccountBtn;		//建立账户的按钮
    public GameObject m_CancelCreateAccountBtn;	//取消建立账户的按钮
    public UIInput m_CreateAccountAccountInput;	//输入账號
    public UIInput m_CreateAccountPasswordInput;//输入密碼
    public UIInput m_CreateAccountCheckPasswordInput;//确认密碼

    //facebook登入按钮
    public GameObject m_FBLoginBtn;

    protected override void Ini()
    {
        base.Ini();

        UIEventListener.Get(this.CloseBtn).onClick 
            += delegate(GameObject go)
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
                DestroyWnd();
            };

        UIEventListener.Get(this.NormalBtn).onClick
            += delegate(GameObject go)
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
                BindCreateAccount.SetActive(true);
            };

        //普通账号创建
        //取消建立账户
        UIEventListener.Get(m_CancelCreateAccountBtn).onClick +=
            delegate(GameObject go)
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("receive");
                BindCreateAccount.SetActive(false);
            };
    
        //创建账户
        UIEventListener.Get(m_CreateAccountBtn).onClick =
            delegate(GameObject go)
            {
                GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
                string account = m_CreateAccountAccountInput.value;
                string password = m_CreateAccountPasswordInput.value;
                string pPasswordCheck = m_CreateAccountCheckPasswordInput.value;
                // The two password fields must match exactly. On a mismatch a tip built from
                // string 255 is shown and nothing is sent. No other check on the account or
                // password happens here before CheckActionTask.Check.
                if (password != pPasswordCheck)
                {
                    TipWnd.Create( GameDataReader._STRINGDATA_.GetString(255u), null);
                    return;
                }
              
                // Only account, password and login type are set, so the Facebook token field keeps
                // its default.
                C2B_BindAccount protocol = new C2B_BindAccount()
                {
                    pAccount = account,
                    pPassWord = password,
                    nLoginType = (int)DEFINE.LOGIN_TYPE.ACCOUNT
                };

                DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocol);
				if (result == DEFINE.RESULT.OK)
				{
					TalvoviaTool.Send(protocol);
				}
				else
				{
					TalvoviaTool.SendNote(result);
				}
            };

        //Facebook登入
        UIEventListener.Get(m_FBLoginBtn).onClick =
           delegate(GameObject go)
           {
               // Login is requested only from FB.Init's completion callback, in FBIniComplete, so
               // initialisation always comes first.
               GeneralWnd<AudioManager>.g_Self.PlaySound("general_click");
               //FB init success
               FB.Init(() => { this.FBIniComplete(); });
           };
    }

    //FB init success
    void FBIniComplete()
    {
        //Login
        FB.Login("",(r) => { this.GetFB(r); });
    }

    void GetFB(FBResult r)
    {
        // r.Text must be valid JSON or Parse throws. If the access_token property is missing,
        // Value<string> returns null, and that null token goes on into the check.
        var json = Newtonsoft.Json.Linq.JToken.Parse(r.Text);
        string access_token = json.Value<string>("access_token");

        FB.ActivateApp();     

        C2B_BindAccount protocol = new C2B_BindAccount()
        {
            pFBToken = access_token,
            nLoginType = (int)DEFINE.LOGIN_TYPE.FB
        };

        DEFINE.RESULT result = CheckActionTask.Check(GData.g_PlayerData, protocol);
        if (result == DEFINE.RESULT.OK)
        {
            TalvoviaTool.Send(protocol);
        }
        else
        {
            TalvoviaTool.SendNote(result);
        }
    }

    protected override void IniTransform()
    {
        base.IniTransform();
        // Runs after base.IniTransform, so this fixed z of -2100 replaces whatever position the
        // base set.
        transform.localPosition = new Vector3(0f, 0f, -2100f);
    }
  
};
