using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the launcher's scene in-process, as the text player does, against the game server stand-in on a free
/// loopback port: the configured servers are pointed at that port once the game has read its tables.
/// </summary>
public sealed class GameSession : IDisposable
{
	public readonly GameServerStandIn.Server Server = new GameServerStandIn.Server();
	readonly StringWriter m_Out = new StringWriter();

	static int g_nPort;

	// Added after GameMainObj, so it starts after GameMainObj has read the connection table.
	class ConnectionPort : MonoBehaviour
	{
		void Start()
		{
			string xml = Regex.Replace(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/connection/connection.xml")), "port=\"\\d+\"", "port=\"" + g_nPort + "\"");
			GameDataReader.XmlData.GetXmlTextReader = f => new XmlTextReader(new StringReader(xml));
			GameDataReader._CONNECTION_.Reader("connection");
		}
	}

	public GameSession()
	{
		g_nPort = Server.Start("127.0.0.1", 0);
		PlayerPrefs.DeleteAll();
		GData.ReIniPlayerDataCache();
		MapWnd.nGroup = 1;    // the map keeps its last group in a static: each session starts from the first
		TextPlayer.FixedStep = true;
		Launcher.Start();
		Application.RegisterLevel("BT", () =>
		{
			Launcher.BuildMainScene();
			new GameObject("ConnectionPort").AddComponent<ConnectionPort>();
		});
		Do("wait 3");
	}

	/// <summary>Runs text player commands; returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		int nStart = m_Out.GetStringBuilder().Length;
		foreach (string command in commands)
			TextPlayer.Execute(command, m_Out);
		return m_Out.ToString().Substring(nStart);
	}

	public string Show()
	{
		return Do("show");
	}

	/// <summary>Steps frames until `show` holds the text (at most the given seconds of game time); what `show` printed last.</summary>
	public string WaitFor(string pText, float fSeconds = 10)
	{
		return WaitFor(screen => screen.Contains(pText), fSeconds);
	}

	/// <summary>Steps frames until what `show` prints meets the condition (at most the given seconds of game time); what it printed last.</summary>
	public string WaitFor(Func<string, bool> done, float fSeconds = 10)
	{
		string screen = Show();
		for (float f = 0; f < fSeconds && !done(screen); f += 0.2f)
		{
			Do("wait 0.2");
			screen = Show();
		}
		return screen;
	}

	/// <summary>Runs the commands, then WaitFor(pText) and asserts the screen holds the text; the screen.</summary>
	public string AssertShows(string pText, params string[] commands)
	{
		Do(commands);
		string screen = WaitFor(pText);
		Assert.Contains(pText, screen);
		return screen;
	}

	/// <summary>Steps frames until the condition holds (at most the given seconds of game time); whether it holds.</summary>
	public bool WaitUntil(Func<bool> done, float fSeconds = 10)
	{
		for (float f = 0; f < fSeconds && !done(); f += 0.1f)
			Do("wait 0.1");
		return done();
	}

	/// <summary>WaitUntil, asserting that the condition comes to hold.</summary>
	public void AssertBecomesTrue(Func<bool> done, float fSeconds = 10)
	{
		Assert.True(WaitUntil(done, fSeconds));
	}

	/// <summary>Waits for the tip window (at most 300 s of game time) and closes it as the player would; the text it showed.</summary>
	public string CloseTip()
	{
		WaitUntil(() => TipWnd.g_Self != null, 300);
		string pText = TipWnd.g_Self == null ? null : TipWnd.g_Self.m_Comment.text;
		Do("click TipWnd(Clone)/m_OKEvent", "wait 1");
		return pText;
	}

	/// <summary>A click on one of several same-named objects, which the text player's paths cannot tell apart.</summary>
	public void Click(GameObject go)
	{
		UIEventListener.Get(go).onClick(go);
	}

	/// <summary>The logged-in player's records on the server stand-in.</summary>
	public GameServerStandIn.Player ServerPlayer
	{
		get { return Server.GetPlayer(GData.g_PlayerData.GetAccountData.lAID); }
	}

	/// <summary>AP spent elsewhere (a battle): nAP short of full (less a second, however the clocks round), on the server's record and the client's.</summary>
	public void SpendAP(int nAP)
	{
		long lFull = DateTime.Now.Ticks + nAP * 1800000000L - 10000000L;
		ServerPlayer.m_Account.lFullAPTime = lFull;
		GData.g_PlayerData.m_AccountData.lFullAPTime = lFull;
	}

	/// <summary>Reads the game's tables from Resources (for the rule checks, without a session).</summary>
	public static void ReadTables()
	{
		GameDataReader.XmlData.GetXmlTextReader = f => new XmlTextReader(File.OpenText(Path.Combine(AppContext.BaseDirectory, "Resources/setting/" + f + ".xml")));
		GameDataReader.XmlData.ReadXmlData();
	}

	/// <summary>Quick login as a new guest, names the role and skips the tutorial: the main screen.</summary>
	public void LoginAsGuest(string pName = "Tester01")
	{
		Do("click m_QuickLoginBtn");
		WaitFor("CreateRoleWnd(Clone)/m_DecideBtn");
		Do("type m_InputName " + pName, "click m_DecideBtn", "wait 1", "click m_OKEvent");
		WaitFor("YesNoWnd(Clone)/m_CancelEvent");
		Do("click m_CancelEvent");
		WaitUntil(() => GeneralWnd<BeginerWnd>.g_Self == null);
		Do("wait 3");
	}

	public void Dispose()
	{
		Server.Stop();
		Application.RegisterLevel("Empty", () => { });
		Application.LoadLevel("Empty");
		PlayerLoop.Step(1f / 30f);
	}
}
