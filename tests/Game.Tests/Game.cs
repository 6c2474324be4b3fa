using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 每个测试从干净的存档启动游戏（宿主程序的同一套场景）
public abstract class Game : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected Game()
	{
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		Debug.quiet = true;
		PlayerPrefs.Reload();
	}

	/// <summary>Writes saved values before the start, as an earlier session of the game would have.</summary>
	protected static void Saved(string key, int value) { PlayerPrefs.SetInt(key, value); PlayerPrefs.Save(); }

	protected static void Start() { Scenes.Start(); }

	/// <summary>Runs a host command and fails on any exception the game's scripts threw.</summary>
	protected static string Do(string command)
	{
		string shown = Program.Run(command);
		Assert.DoesNotContain("! ", shown);
		return shown;
	}

	/// <summary>Starts the game with both tutorials done, taps Start and waits until the runner runs.</summary>
	protected static void StartRun()
	{
		Saved("GameGuide", 4);
		Saved("GuideProgress", (int)GuideStep.LeftScene);
		Start();
		Do("click UIRoot/HomeCanvas/Main/Bottom/Bt_StartGame");
		Do("wait 4");
		Assert.Equal(GameStatus.Play, GlobalRef.GetGameManager().Status);
	}

	protected static int Score { get { return int.Parse(Text("UIRoot/GameCanvas/Top/Score/Number")); } }
	protected static string Text(string path) { return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
	protected static bool Active(string path) { return GameObject.Find(path) != null; }
	protected static PlayerDataManager Data { get { return GlobalRef.GetPlayerDataManager(); } }

	public void Dispose()
	{
		Player.Reset();
		File.Delete(prefs);
	}
}
