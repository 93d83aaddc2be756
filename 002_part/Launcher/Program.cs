// The launcher: builds in code what the editor's scenes hold (Unity is not here), registers them for
// Application.LoadLevel, loads "BT" and runs the text player. Options set GameMainObj's inspector values for a run:
//   --mycard              m_CashMode = MYCARD
//   --test-mycard         m_IsTestMyCard = true
//   --test-battle <id>    IsTestBattle = true, m_StageID = id
using System;
using UnityEngine;

public static class Launcher
{
	public static GameMainObj.CASH_MODE g_CashMode = GameMainObj.CASH_MODE.NORMAL;
	public static bool g_IsTestMyCard = false;
	public static bool g_IsTestBattle = false;
	public static int g_StageID = 1;

	static void Main(string[] args)
	{
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--mycard": g_CashMode = GameMainObj.CASH_MODE.MYCARD; break;
				case "--test-mycard": g_IsTestMyCard = true; break;
				case "--test-battle": g_IsTestBattle = true; g_StageID = int.Parse(args[++i]); break;
				default: Console.WriteLine("unknown option " + args[i]); return;
			}
		}
		Start();
		TextPlayer.Run(Console.In, Console.Out);
	}

	public static void Start()
	{
		Application.RegisterLevel("BT", BuildMainScene);
		Application.RegisterLevel("Reload", () => new GameObject("Reload").AddComponent<Reload>());
		Application.LoadLevel("BT");
	}

	// Scene "BT": the audio manager and the main object; their panel, labels and camera are placeholders.
	public static void BuildMainScene()
	{
		(UnityEngine.Object.Instantiate(Resources.Load("BT/AudioManager")) as GameObject).GetComponent<AudioManager>();
		GameMainObj main = (UnityEngine.Object.Instantiate(Resources.Load("BT/GameMainObj")) as GameObject).GetComponent<GameMainObj>();
		main.m_DataMode = GameMainObj.DATA_MODE.LOCAL;
		main.m_CashMode = g_CashMode;
		main.m_IsTestMyCard = g_IsTestMyCard;
		main.IsTestBattle = g_IsTestBattle;
		main.m_StageID = g_StageID;
	}
}
