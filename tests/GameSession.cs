using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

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
		g_nPort = Server.Start(0);
		PlayerPrefs.DeleteAll();
		GData.ReIniPlayerDataCache();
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
		string screen = Show();
		for (float f = 0; f < fSeconds && !screen.Contains(pText); f += 0.2f)
		{
			Do("wait 0.2");
			screen = Show();
		}
		return screen;
	}

	/// <summary>Steps frames until the condition holds (at most the given seconds of game time); whether it holds.</summary>
	public bool WaitUntil(Func<bool> done, float fSeconds = 10)
	{
		for (float f = 0; f < fSeconds && !done(); f += 0.1f)
			Do("wait 0.1");
		return done();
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
