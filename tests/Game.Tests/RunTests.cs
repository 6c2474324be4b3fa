/*
 * Plays the runner through its basic rules: the first run's intro, scoring and speed, track piece
 * reuse, swipes, coins, powerups, owned items and obstacles. Status, Op and Coins read the game
 * status, the runner's position and the coin counter. Fx counts the effects under a named point on
 * the player, so 1 means an effect is showing. Most tests start with StartRun, then touch named
 * pieces or swipe and wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// 跑酷：开局、跑道、滑动、金币、道具、障碍
public class RunTests : Game
{
	const string Magnet = "Player/PlayerOp/Colliders/MagnetCollider";

	static GameStatus Status { get { return GlobalRef.GetGameManager().Status; } }
	static Vector3 Op { get { return GlobalRef.GetPlayerOp().position; } }
	static int Coins { get { return int.Parse(Text("UIRoot/GameCanvas/Top/TopLeft/Text")); } }
	static int Fx(string point) { return GlobalRef.GetPlayerCenter().Find(point).childCount; }

	// 12
	[Fact]
	public void FirstRunPlaysTheIntroAndThePlotThenTheRunnerGoes()
	{
		Start();
		Do("click UIRoot/HomeCanvas/Main/Bottom/Bt_StartGame");
		Do("wait 2");
		Assert.Equal("今天天气真好，我们出发吧！", Text("UIRoot/GameCanvas/PlotDlg/Text"));
		float z = Op.z;
		Do("wait 2");
		// During the plot the runner stands still; the ninth tap closes the plot and the run
		// starts with the game music.
		Assert.Equal(z, Op.z);
		for (int i = 0; i < 8; i++) Do("click UIRoot/GameCanvas/PlotDlg");
		Assert.True(Active("UIRoot/GameCanvas/PlotDlg"));
		Do("click UIRoot/GameCanvas/PlotDlg");
		Assert.False(Active("UIRoot/GameCanvas/PlotDlg"));
		Do("wait 2");
		Assert.Equal(GameStatus.Play, Status);
		Assert.True(Op.z > z + 1f);
		Assert.True(Active("Player/CameraPos/Main Camera"));
		AudioSource music = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		Assert.Equal("Game_Bg_Music", music.clip.name);
		Assert.True(music.isPlaying);
	}

	// 13
	[Fact]
	public void RunScoresByDistanceTimesTheMultipleSpeedsUpAndReusesTrackPieces()
	{
		Saved(PlayerPrefKeyName.GameMultiple, 2);
		StartRun();
		int before = Score;
		Do("wait 2");
		Assert.InRange(Score - before, 28, 32); // 1.5 a second × 2 s × 5 points × 2
		Assert.Equal("x2", Text("UIRoot/GameCanvas/Top/Score/Bet"));
		Do("wait 70");
		PlayerController player = GlobalRef.GetPlayerController();
		Assert.Equal((int)player.Score, Score);
		// After 70 seconds both the speed and the time scale have gone up.
		Assert.True(player.CurRunSpeed > 1.5f);
		Assert.Equal(1.1f, Time.timeScale);
		Transform pool = GameObject.Find("Pools/PathPool").transform;
		int pieces = pool.Cast<Transform>().Count(t => t.name.StartsWith("Path_Straight0") || t.name.StartsWith("Path_Octopus0"));
		// Fewer straight and octopus pieces than the distance covers means pieces are reused, and
		// an inactive straight piece waits in the pool.
		Assert.True(pieces < player.Distance / Scenes.PieceLength - 3, pieces + " pieces for " + player.Distance);
		Assert.Contains(pool.Cast<Transform>(), t => t.name.StartsWith("Path_Straight0") && !t.gameObject.activeSelf);
	}

	[Fact]
	public void WithABufferedPieceAheadLeavingTheRunStillClearsEveryPiece()
	{
		StartRun();
		Do("click UIRoot/GameCanvas/Top/TopRight/PauseGame");
		// The buffered piece is switched on during the pause, so the second run is built with one.
		GlobalRef.GetRunnerEngine().useBuferPath = true;
		Do("click UIRoot/GameCanvas/ExitDlg/Bt_Ok");
		Do("click UIRoot/HomeCanvas/Main/Bottom/Bt_StartGame");
		Do("wait 25");
		Do("click UIRoot/GameCanvas/Top/TopRight/PauseGame");
		Do("click UIRoot/GameCanvas/ExitDlg/Bt_Ok");
		Transform pool = GameObject.Find("Pools/PathPool").transform;
		Assert.Equal(2, pool.Cast<Transform>().Count(t => t.gameObject.activeSelf)); // the next piece and the buffered one
	}

	[Fact]
	public void TriggersSitOnTheirPieceWhereverTheirPoolIs()
	{
		Saved("GameGuide", 4);
		Saved("GuideProgress", (int)GuideStep.LeftScene);
		Start();
		// Moving the trigger pool must not move its triggers: the first speed-up trigger still
		// sits 1 past the first piece.
		GameObject.Find("Pools/TriggerPool").transform.position = new Vector3(5f, 0f, 0f);
		Do("click UIRoot/HomeCanvas/Main/Bottom/Bt_StartGame");
		Do("wait 4");
		Assert.Equal(new Vector3(0f, 0f, Scenes.PieceLength + 1f), GameObject.Find("Pools/TriggerPool/SpeedUpTrigger001").transform.position);
	}

	// 14
	[Fact]
	public void SwipesChangeLaneJumpAndLandOnTheGroundAndSlide()
	{
		StartRun();
		Do("swipe left");
		Do("wait 0.5");
		// A lane change moves the runner 0.2 to the side: left goes to -0.2, a second left at the
		// edge stays without dizziness, and right comes back to 0.
		Assert.Equal(-0.2f, Op.x, 3);
		Do("swipe left");
		Do("wait 0.5");
		Assert.Equal(-0.2f, Op.x, 3);
		Assert.Equal(0, Fx("XuanyunFx"));
		Do("swipe right");
		Do("wait 0.5");
		Assert.Equal(0f, Op.x, 3);
		Do("swipe up");
		Do("wait 0.2");
		// A jump rises above 0.1 and lands at 0 within 1.2 s; a down swipe then starts a slide.
		Assert.True(Op.y > 0.1f);
		Do("wait 1");
		Assert.Equal(0f, Op.y, 3);
		Assert.False(GlobalRef.GetOpController().IsOpInAir);
		Do("swipe down");
		Assert.True(GlobalRef.GetOpController().IsSliding);
	}

	[Fact]
	public void BumpingTheWallDizziesAndASecondBumpWhileDizzyKills()
	{
		StartRun();
		while (Op.z < 15.2f) Do("wait 0.1"); // 第一段直路的墙在左道 z 15–17
		Do("swipe left");
		Do("wait 0.3");
		// The bump puts the runner back in the middle and dizzies it without ending the run; a
		// second bump while dizzy ends it.
		Assert.Equal(0f, Op.x, 3);
		Assert.Equal(1, Fx("XuanyunFx"));
		Assert.Equal(GameStatus.Play, Status);
		Do("swipe left");
		Do("wait 0.3");
		Assert.Equal(GameStatus.Over, Status);
		Do("wait 2");
		Assert.True(Active("UIRoot/GameCanvas/ADDeath"));
	}

	// 15
	[Fact]
	public void CoinsCountOnceAndDoubleCoinMakesThemWorthTwo()
	{
		StartRun();
		int before = Score;
		Do("touch P_Jinbi001");
		Assert.Equal(1, Coins);
		// A coin adds at least 20 points and counts only once, and with the magnet the next coin
		// still counts.
		Assert.True(Score >= before + 20);
		Do("touch P_Jinbi001");
		Assert.Equal(1, Coins);
		Do("touch P_CiTie");
		Assert.True(Active(Magnet));
		Do("touch P_Jinbi002");
		Assert.Equal(2, Coins);
		Do("touch P_Jiabei");
		// With double coin the coins show their Double model and count 2: 2 + 2 = 4.
		Assert.True(Active("Pools/PowerupPool/P_Jinbi003/Coin/Double"));
		Assert.False(Active("Pools/PowerupPool/P_Jinbi003/Coin/Single"));
		Do("touch P_Jinbi003");
		Assert.Equal(4, Coins);
	}

	// 16
	[Fact]
	public void PowerupsLastFiveSecondsPlusTheRolesUpgrade()
	{
		Saved("Role_1_CitieKey", 3); // 3 级：多 2 秒
		StartRun();
		Do("touch P_CiTie");
		Do("touch P_Feiji");
		Do("wait 1");
		Assert.Equal(0.8f, Op.y, 3);
		// The plane lifts the runner to 0.8 at speed 3 for 5 s; the magnet lasts 5 + 2 = 7 s, so
		// it is on at 6 s and gone at 7.5 s.
		Assert.Equal(3f, GlobalRef.GetPlayerController().CurRunSpeed);
		Do("wait 5");
		Assert.Equal(0f, Op.y, 3);
		Assert.Equal(1.5f, GlobalRef.GetPlayerController().CurRunSpeed);
		Assert.True(Active(Magnet));
		Do("wait 1.5");
		Assert.False(Active(Magnet));
	}

	[Fact]
	public void OwnedItemsAreSpentOnlyWhileRunningAndOnlyWhenOwned()
	{
		Saved(PlayerPrefKeyName.CitieCount, 1);
		Saved(PlayerPrefKeyName.BaohudunCount, 1);
		Saved(PlayerPrefKeyName.ShaoziCount, 1);
		StartRun();
		Assert.Equal(1, Data.CitieCount);
		Do("click UIRoot/GameCanvas/Items/Citie");
		// The second tap finds no magnet left and spends nothing.
		Do("click UIRoot/GameCanvas/Items/Citie");
		Assert.Equal(0, Data.CitieCount);
		Assert.True(Active(Magnet));
		Do("click UIRoot/GameCanvas/Items/Shaozi");
		// The whistle doubles coin value; the shield is taken from the save at once and absorbs
		// the obstacle, so the run goes on.
		Assert.Equal(2, GlobalRef.GetPlayerController().CoinMultiple);
		Do("click UIRoot/GameCanvas/Items/Baohudun");
		Assert.Equal(1, Fx("ShieldFX"));
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefKeyName.BaohudunCount));
		Do("touch O_Zhangai");
		Assert.Equal(GameStatus.Play, Status);
		Assert.Equal(0, Fx("ShieldFX"));
	}

	[Fact]
	public void ItemsCannotBeUsedBeforeTheRunnerRuns()
	{
		Saved(PlayerPrefKeyName.CitieCount, 1);
		Saved("GameGuide", 4);
		Start();
		Do("click UIRoot/HomeCanvas/Main/Bottom/Bt_StartGame");
		// Before the runner runs, tapping the item spends nothing and starts no magnet.
		Do("click UIRoot/GameCanvas/Items/Citie");
		Assert.Equal(1, Data.CitieCount);
		Assert.False(Active(Magnet));
	}

	// 17
	[Fact]
	public void AHitWithoutShieldKillsStopsTheRunnerAndOffersRevive()
	{
		StartRun();
		Do("touch O_Zhangai");
		Assert.Equal(GameStatus.Over, Status);
		float z = Op.z;
		Do("wait 1.9");
		// After a hit the runner stops, and the revive offer opens between 1.9 and 2.1 s with the
		// pause button gone.
		Assert.Equal(z, Op.z);
		Assert.False(Active("UIRoot/GameCanvas/ADDeath"));
		Do("wait 0.2");
		Assert.True(Active("UIRoot/GameCanvas/ADDeath"));
		Assert.False(Active("UIRoot/GameCanvas/Top/TopRight/PauseGame"));
	}

	[Fact]
	public void TheShieldTakesOneHitThenAfterASecondThePitKills()
	{
		StartRun();
		Do("touch P_Toukui");
		Do("touch O_Zhangai");
		Assert.Equal(GameStatus.Play, Status);
		// The helmet is used up by the first hit and then protects for about a second: the pit at
		// 0.5 s is harmless, at 1.5 s it kills.
		Assert.False(GlobalRef.GetPowerupController().IsPowerupActive(PowerupType.Toukui));
		Do("wait 0.5");
		Do("touch O_Pit");
		Assert.Equal(GameStatus.Play, Status);
		Do("wait 1");
		Do("touch O_Pit");
		Assert.Equal(GameStatus.Over, Status);
	}

	[Fact]
	public void LeavingTheRunWhileTheShieldBlinksLeavesTheNextRunMortalAndShown()
	{
		StartRun();
		Do("touch P_Toukui");
		Do("touch O_Zhangai");
		Do("wait 0.2");
		Do("click UIRoot/GameCanvas/Top/TopRight/PauseGame");
		Do("click UIRoot/GameCanvas/ExitDlg/Bt_Ok");
		// Leaving the run while blinking must end invulnerability and show every renderer again
		// for the next run.
		Assert.False(GlobalRef.GetPlayerController().Ageless);
		Assert.All(GlobalRef.GetPlayerOp().GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
	}

	[Fact]
	public void SlidingPassesUnderTheBarUntilTheSlideEnds()
	{
		StartRun();
		Do("swipe down");
		Do("touch O_Gan");
		// The bar is passed while sliding, but it kills once the slide is over a second later.
		Assert.Equal(GameStatus.Play, Status);
		Do("wait 1");
		Do("touch O_Gan");
		Assert.Equal(GameStatus.Over, Status);
	}
}
