/*
 * Checks the parts shown during a run: the distance hint, the powerup time bars and the shot
 * reward. Bar reads one time bar's slider, and Gap compares the shot reward's moving slider with
 * its indicator. ShootWhen taps the shot button once the two line up or lie far apart. WaitForHint
 * polls in 0.1 second steps until the hint has any content.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 跑动中的部件：距离提示、道具计时条、射门奖励
public class RunPartsTests : Game
{
	const string Bars = "UIRoot/GameCanvas/PowerupBars", Hint = "UIRoot/GameCanvas/DistanceHint", Shot = "RewardScene/ShotReward";

	static float Bar(int i) { return GameObject.Find(Bars + "/Bar" + i).GetComponent<Slider>().value; }
	static float Gap() { return Math.Abs(Slider("AutoSlider") - Slider("IndicatorSlider")); }
	static float Slider(string name) { return GameObject.Find(Shot + "/UI/" + name).GetComponent<Slider>().value; }

	// 等两根滑条对齐（或远远错开）再射门
	static void ShootWhen(bool aligned)
	{
		// Up to 200 waits of 0.05 s, ten seconds at most: it shoots within 0.1 for a hit, or at
		// least 0.3 apart for a miss.
		for (int i = 0; i < 200 && (aligned ? Gap() > 0.1f : Gap() < 0.3f); i++) Do("wait 0.05");
		Do("click " + Shot + "/UI/ShotBtn");
	}

	static string WaitForHint()
	{
		string shown = "";
		// Both outputs are empty while the hint is hidden, so the first non-empty text ends the
		// loop, after 60 seconds at most.
		for (int i = 0; i < 600 && shown == ""; i++) shown = Do("wait 0.1") + Do("show " + Hint);
		return shown;
	}

	[Fact]
	public void DistanceHintShowsAt500MetresAndGoes()
	{
		StartRun();
		Assert.Equal("", Do("show " + Hint));
		string hint = WaitForHint();
		Assert.InRange(GlobalRef.GetPlayerController().GameDistance, 500f, 510f);
		// 500 metres is drawn as the digit clones 5, 0, 0 and the n_10 sprite showing m.
		Assert.Equal("DistanceHint\nDistanceHint/n_5(Clone): 5\nDistanceHint/n_0(Clone): 0\nDistanceHint/n_0(Clone): 0\nDistanceHint/n_10(Clone): m\n", hint);
		Do("wait 2.1");
		Assert.Equal("", Do("show " + Hint));
	}

	[Fact]
	public void HintsComeOnlyAtTheListedDistances()
	{
		StartRun();
		WaitForHint();
		Do("wait 2.1");
		// The next hints come at 1000 and 2000 metres and none in between.
		Assert.Contains("n_1(Clone): 1", WaitForHint());
		Assert.InRange(GlobalRef.GetPlayerController().GameDistance, 1000f, 1015f);
		Do("wait 2.1");
		Assert.Contains("n_2(Clone): 2", WaitForHint());
		Assert.InRange(GlobalRef.GetPlayerController().GameDistance, 2000f, 2030f);
	}

	[Fact]
	public void PowerupBarAppearsAndEmptiesOverItsTime()
	{
		StartRun();
		Assert.Contains("Bar0 [off]", Do("show " + Bars));
		Do("touch P_CiTie001");
		// A picked magnet fills bar 0, which is about half at 2.5 s and off at 5.5 s, when the
		// magnet is no longer active.
		Assert.InRange(Bar(0), 0.9f, 1f);
		Do("wait 2.5");
		Assert.InRange(Bar(0), 0.4f, 0.6f);
		Do("wait 3");
		Assert.Contains("Bar0 [off]", Do("show " + Bars));
		Assert.False(GlobalRef.GetPowerupController().IsPowerupActive(PowerupType.Citie));
	}

	[Fact]
	public void EachPowerupHasOneBarAndPickingItAgainRefillsIt()
	{
		Saved(PlayerPrefKeyName.CitieCount, 1);
		StartRun();
		Do("touch P_CiTie001");
		Do("touch P_Jiabei001");
		Do("wait 2");
		Assert.Contains("Bar2 [off]", Do("show " + Bars));
		Do("click UIRoot/GameCanvas/Items/Citie");
		// Using the owned magnet refills its own bar 0, while the double coin bar 1 keeps draining
		// and bar 2 stays off.
		Assert.InRange(Bar(0), 0.9f, 1f);
		Assert.InRange(Bar(1), 0.4f, 0.7f);
		Assert.Contains("Bar2 [off]", Do("show " + Bars));
	}

	[Fact]
	public void ShotRewardWinsThreeShotsThenReturnsToTheRunWithTheRewards()
	{
		StartRun();
		float score = GlobalRef.GetPlayerController().Score;
		Do("key Q");
		Assert.False(Active(Shot));
		Do("wait 0.25");
		Assert.InRange(GameObject.Find("UIRoot/ScreenMask").GetComponent<Image>().color.a, 0.3f, 0.7f); // the screen fades out
		Do("wait 0.35");
		// About 0.6 s after Q the run is paused for the shot reward.
		Assert.Equal(GameStatus.Pause, GlobalRef.GetGameManager().Status);
		for (int shot = 1; shot <= 3; shot++) {
			ShootWhen(true);
			Do("wait 2.1");
			Assert.True(Active(Shot + "/UI/Win"));
			// Each hit adds 100 coins, making 300 after three; the score gains 3000 plus the
			// little distance run meanwhile.
			Assert.Equal(100f * shot, GlobalRef.GetPlayerController().Coin);
			Do("wait 3");
		}
		Assert.True(Active(Shot + "/UI/Over"));
		Assert.False(Active(Shot + "/UI/ShotBtn"));
		Do("wait 1");
		Assert.False(Active(Shot));
		Assert.Equal(GameStatus.Play, GlobalRef.GetGameManager().Status);
		Assert.Equal("300", Text("UIRoot/GameCanvas/Top/TopLeft/Text"));
		Assert.InRange(GlobalRef.GetPlayerController().Score, score + 3000f, score + 3100f);
		float distance = GlobalRef.GetPlayerController().Distance;
		Do("wait 1");
		Assert.True(GlobalRef.GetPlayerController().Distance > distance);
	}

	[Fact]
	public void AMissEndsTheShotRewardWithoutReward()
	{
		StartRun();
		Do("key Q");
		Do("wait 0.6");
		// A miss ends the reward with no coins, and the run resumes.
		ShootWhen(false);
		Do("wait 2.1");
		Assert.True(Active(Shot + "/UI/Lose"));
		Assert.False(Active(Shot + "/UI/Win"));
		Do("wait 4");
		Assert.False(Active(Shot));
		Assert.Equal(0f, GlobalRef.GetPlayerController().Coin);
		Assert.Equal(GameStatus.Play, GlobalRef.GetGameManager().Status);
	}
}
