/*
 * Runs start-up loading as a state machine that Update advances each frame, then hands control to
 * the login window, or to a battle window in test battle mode. The version table loads first. In
 * LOCAL mode each reader callback calls the next one directly: settings, then connection. In
 * PRELOAD and CACHE modes a callback only sets the next state, and Update starts the next
 * asynchronous load; this includes caching every bundle the version table lists. Each reader
 * installs its own GetXmlTextReader delegate, which the table readers use to open files, before it
 * parses.
 */
using UnityEngine;
using System.Xml;
using System.IO;


public class GameMainObj : GeneralWnd<GameMainObj>
{
    public enum STATE
    {
        NONE,
        LOADVERSION,
        LOADXML,
        LOADXML_ING,
        LOAD_CONNECT_SET,
        LOAD_CONNECT_SET_ING,
        LOAD_CACHE,
        LOAD_CACHE_ING,
        INI,
        FINISH
    }
    public enum CASH_MODE
    {
        NORMAL,
        MYCARD
    }
    public CASH_MODE m_CashMode = 0;
    public static CASH_MODE g_CashMode = 0;

    public enum DATA_MODE
    {
        LOCAL,
        PRELOAD,
        CACHE
    }
    /// <summary>
    /// LOCAL reads setting and connection files with Resources.Load; PRELOAD and CACHE read them
    /// from asset bundles fetched by ResourcesLoader.
    /// </summary>
    public DATA_MODE m_DataMode = 0;
    public static DATA_MODE g_DataMode = 0;

    public bool m_IsTestMyCard = false;
    public static bool g_IsTestMyCard = false;

    /// <summary>
    /// Holds the bundle being read; each reader callback overwrites it, and ReadXml clears it after
    /// parsing.
    /// </summary>
    public static AssetBundle XmlAsset;
    public UIPanel m_MainPanel;
    [HideInInspector]
    public STATE m_State;
    public static UIPanel GetMainPanel { get; set; }

    public UILabel m_FPS;
    public UILabel m_DeBug;
    public UnityEngine.Camera m_MainCamera;
    public static UILabel g_DeBug;
   
    /// <summary>
    /// Copies the inspector modes to statics before base.Start and before loading begins. The login
    /// window is created before Update can reach INI, and INI calls its LoadingComplete.
    /// </summary>
    protected override void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        g_DataMode = m_DataMode;
        g_CashMode = m_CashMode;
        g_IsTestMyCard = m_IsTestMyCard;
        base.Start();
        m_State = STATE.LOADVERSION;
        LoadVersion();
        gameObject.AddComponent<NetWorkTask>();
        g_DeBug = m_DeBug;
        m_DeBug.text = "Start";
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on.
        Screen.sleepTimeout = -1;

        if (IsTestBattle)
            return;
        GeneralWnd<BeforeLogin>.Create(m_MainPanel.transform, "ResGUI/BeforeLogin/BeforeLogin");
        GeneralWnd<BeforeLogin>.g_Self.ObjShow(true);
    }

    /// <summary>
    /// Seconds since the FPS label last changed. The label refreshes about every 0.2 seconds from
    /// the latest frame's delta, so a 0.016 delta shows 62.
    /// </summary>
    float fTime = 0;
    protected override void Update()
    {
        if (fTime > 0.2f)
        {
            m_FPS.text = "fps : " + ((int)(1 / Time.deltaTime)).ToString();
            
            fTime = 0;
        }
        fTime += Time.deltaTime;

        // Only one quit prompt at a time; an open YesNoWnd blocks another.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GeneralWnd<YesNoWnd>.g_Self == null)
            {
                YesNoWnd.Create(GameDataReader._STRINGDATA_.GetString(346), () => 
                {
                    Application.Quit();
                },null,"general_click");
            }
        }

        // States with no case here wait for a load callback to change m_State: NONE, LOADVERSION,
        // LOADXML_ING, LOAD_CONNECT_SET_ING and FINISH.
        switch (m_State)
        {
            // The state moves on at once, so the loads start only once. Each path in the version
            // table starts a load, and every completed load adds one to nCount.
            case STATE.LOAD_CACHE:
                m_DeBug.text = m_State.ToString();
                m_State = STATE.LOAD_CACHE_ING;
                nTotal = GameDataReader.XmlData<string, GameDataReader._VERSION_>.m_Datas.Count;
                ResourcesLoader.delLoadCallBack xmlAtlassCallback = (aObject) =>
                {
                    this.nCount++;
                };
                foreach (string aPath in GameDataReader.XmlData<string, GameDataReader._VERSION_>.m_Datas.Keys)
                {
                    ResourcesLoader.Load(aPath, xmlAtlassCallback);
                }
                break;
            case STATE.LOAD_CACHE_ING:
                m_DeBug.text = nCount + " " + nTotal;
                if (GeneralWnd<BeforeLogin>.g_Self != null)
                    GeneralWnd<BeforeLogin>.g_Self.SetLoadingProgress((float)nCount / (float)nTotal);
                // Only when every callback has fired, for example 40 of 40, do the setting tables
                // load.
                if (nTotal == nCount)
                    m_State = STATE.LOADXML;
                break;
            case STATE.LOADXML:
                m_DeBug.text = m_State.ToString();
                m_State = STATE.LOADXML_ING;
                ResourcesLoader.Load("setting", ReadXml);
                break;
            case STATE.LOAD_CONNECT_SET:
                m_DeBug.text = m_State.ToString();
                m_State = STATE.LOAD_CONNECT_SET_ING;
                ResourcesLoader.Load("connection", ReadConnect);
                break;
            // GetMainPanel is set only here, so windows that use it must wait for loading to reach
            // INI.
            case STATE.INI:
                m_DeBug.text = m_State.ToString();
                GetMainPanel = m_MainPanel;
                if (IsTestBattle)
                {
                    GeneralWnd<BattleWnd>.Create(GetMainPanel.transform, "ResGUI/BattleWnd/BattleWnd");
                    GeneralWnd<BattleWnd>.g_Self.m_uStageID = (uint)m_StageID;
                    GeneralWnd<BattleWnd>.g_Self.ObjShow(true);
                }
                else
                    GeneralWnd<BeforeLogin>.g_Self.LoadingComplete();
                m_DeBug.text = string.Empty;
                m_State = STATE.FINISH;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// LOCAL loads the version file at version/version; the bundle modes load a bundle named
    /// version.
    /// </summary>
    private void LoadVersion()
    {
        switch (m_DataMode)
        {
            case DATA_MODE.LOCAL:
                ResourcesLoader.LoadVersion("version/version", this.ReadVersion);
                break;
            case DATA_MODE.PRELOAD:
            case DATA_MODE.CACHE:
                ResourcesLoader.LoadVersion("version", this.ReadVersion);
                break;
        }
    }

    /// <summary>
    /// In LOCAL mode the loaded object is itself the text, so the reader ignores the file name. In
    /// bundle modes the files are looked up by name under version/ in the bundle. Afterwards LOCAL
    /// goes straight into LoadXml, while the bundle modes hand off to Update through LOAD_CACHE.
    /// </summary>
    private void ReadVersion(Object aObject)
    {
        XmlAsset = aObject as AssetBundle;

        GameDataReader.XmlData.GetXmlTextReader = (string filename) =>
        {
            TextAsset aTextAsset = null;
            switch (m_DataMode)
            {
                case DATA_MODE.LOCAL:
                    aTextAsset = aObject as TextAsset;
                    break;
                case DATA_MODE.PRELOAD:
                case DATA_MODE.CACHE:
                    // aTextAsset is still null here, so only XmlAsset decides; a missing bundle or
                    // file leaves it null, and reading its text then throws.
                    if (aTextAsset == null && XmlAsset != null)
                        aTextAsset = XmlAsset.Load("version/" + filename + ".xml") as TextAsset;
                    break;
            }
            StringReader aStringReader = new StringReader(aTextAsset.text);
            XmlTextReader aXmlTextReader = new XmlTextReader(aStringReader);
            return aXmlTextReader;
        };
        GameDataReader._VERSION_.Reader("version");
        Debug.Log("版本讀取完成");
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        switch (m_DataMode)
        {
            case DATA_MODE.LOCAL:
                LoadXml();
                break;
            case DATA_MODE.PRELOAD:
            case DATA_MODE.CACHE:
                m_State = STATE.LOAD_CACHE;
                break;
        }
    }

    /// <summary>
    /// In LOCAL mode this is called directly with null and reads connection/ files from Resources;
    /// loading ends by setting INI.
    /// </summary>
    private void ReadConnect(Object aObject)
    {
        XmlAsset = aObject as AssetBundle;

        GameDataReader.XmlData.GetXmlTextReader = (string filename) =>
        {
            TextAsset aTextAsset = null;
            switch (m_DataMode)
            {
                case DATA_MODE.LOCAL:
                    aTextAsset = Resources.Load("connection/" + filename) as TextAsset;
                    break;
                case DATA_MODE.PRELOAD:
                case DATA_MODE.CACHE:
                    if (aTextAsset == null && XmlAsset != null)
                        aTextAsset = XmlAsset.Load("connection/" + filename + ".xml") as TextAsset;
                    break;
            }
            StringReader aStringReader = new StringReader(aTextAsset.text);
            XmlTextReader aXmlTextReader = new XmlTextReader(aStringReader);
            return aXmlTextReader;
        };
        GameDataReader._CONNECTION_.Reader("connection");
        Debug.Log("連線檔讀取完成");
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        m_State = STATE.INI;
    }

    /// <summary>
    /// LOCAL has no bundle to fetch, so ReadXml runs at once with null.
    /// </summary>
    private void LoadXml()
    {
        switch (m_DataMode)
        {
            case DATA_MODE.LOCAL:
                ReadXml(null);
                break;
            case DATA_MODE.PRELOAD:
            case DATA_MODE.CACHE:
                ResourcesLoader.Load("setting", ReadXml);
                break;
        }
    }

    /// <summary>
    /// Parses every setting table through the installed reader and then drops the bundle reference.
    /// LOCAL goes straight into ReadConnect; the bundle modes let Update load the connection
    /// bundle.
    /// </summary>
    private void ReadXml(Object aObject)
    {
        m_DeBug.text = "ReadXml";
        XmlAsset = aObject as AssetBundle;

        GameDataReader.XmlData.GetXmlTextReader = (string filename) =>
        {
            TextAsset aTextAsset = null;
            switch (m_DataMode)
            {
                case DATA_MODE.LOCAL:
                    aTextAsset = Resources.Load("setting/" + filename) as TextAsset;
                    break;
                case DATA_MODE.PRELOAD:
                case DATA_MODE.CACHE:
                    if (aTextAsset == null && XmlAsset != null)
                        aTextAsset = XmlAsset.Load("setting/" + filename + ".xml") as TextAsset;
                    break;
            }

            StringReader aStringReader = new StringReader(aTextAsset.text);
            XmlTextReader aXmlTextReader = new XmlTextReader(aStringReader);
            return aXmlTextReader;
        };
        GameDataReader.XmlData.ReadXmlData();
        Debug.Log("表格讀取完成");
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        
        XmlAsset = null;
        m_DeBug.text = "ReadXmlEnd";
        switch (m_DataMode)
        {
            case DATA_MODE.LOCAL:
                ReadConnect(null);
                break;
            case DATA_MODE.PRELOAD:
            case DATA_MODE.CACHE:
                m_State = STATE.LOAD_CONNECT_SET;
                break;
        }
    }
    #region 測試 

    public int[] BattleIDs = new int[5];
    public bool IsTestBattle = false;
    /// <summary>
    /// Stage that the test battle opens at INI.
    /// </summary>
    public int m_StageID = 1;
    /// <summary>
    /// Incremented by each cache load callback and compared with nTotal in LOAD_CACHE_ING.
    /// </summary>
    int nCount = 0;
    int nTotal = 0;
    #endregion
}
