/*
 * Plays runs through their events and checks what each one changes: revives, pausing, the end of a
 * run, the octopus quiz, the first guided run and special track pieces. Each test starts a run
 * with StartRun, or from a fresh save for the guided run. It then drives the run by touching named
 * triggers, swiping, clicking and waiting. Die touches a pit and waits 3 seconds for the death
 * offer. AnswerQuiz answers all three quiz questions, and PauseAndResume pauses and then cancels
 * the exit dialog.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// 跑酷中的事件：复活、暂停、结算、章鱼问答、引导、特殊赛道
public class RunEventTests : Game
{
	static void Die() { Do("touch O_Pit"); Do("wait 3"); }
	static void PauseAndResume() { Do("click GameCanvas/Top/TopRight/PauseGame"); Do("click GameCanvas/ExitDlg/BT_Cancel"); }

	static void AnswerQuiz(int right)
	{
		for (int q = 0; q < 3; q++) {
			// The question on screen is found by matching its title in the quiz data; CorrectAs is
			// the number of its right answer.
			var question = GlobalRef.GetGameManager().GetDataManager().GetQuestionData().First(d => d.title == Text("GameCanvas/Question/Box/Descrips"));
			// A wrong answer is the next number round the three: correct 3 gives 1, 1 gives 2 and
			// 2 gives 3.
			Do("click GameCanvas/Question/Box/Ans" + (q < right ? question.CorrectAs : question.CorrectAs % 3 + 1));
			Do("wait 1.5");
		}
	}

	[Fact]
	public void DeathOffersVideoThenDiamondReviveThenEndsTheRun()
	{
		StartRun();
		Die();
		Assert.True(Active("GameCanvas/ADDeath"));
		// The first death offers a video revive, and accepting it resumes the run, so the score
		// climbs again.
		Do("click GameCanvas/ADDeath/Box/Bt_Ok");
		Assert.False(Active("GameCanvas/ADDeath"));
		int score = Score;
		Do("wait 6");
		Assert.True(Score > score);

		Die();
		// The second death offers a revive for 10 diamonds, taking the fresh 20 to 10; the third
		// ends on the home death panel.
		Assert.Equal("支付10钻", Text("GameCanvas/Death/Box/Bt_Ok/Text"));
		Do("click GameCanvas/Death/Box/Bt_Ok");
		Assert.False(Active("GameCanvas/Death"));
		Assert.Equal(10, Data.Diamond);
		score = Score;
		Do("wait 6");
		Assert.True(Score > score);

		Die();
		Assert.False(Active("GameCanvas"));
		Assert.True(Active("HomeCanvas/Death"));
	}

	[Fact]
	public void ExpiredAdOfferLeadsToDiamondOfferWhichRefusesWithoutDiamonds()
	{
		Saved(PlayerPrefKeyName.Diamond, 5);
		StartRun();
		Die();
		// After 11 seconds the video offer has closed and the diamond offer stands; 5 diamonds
		// cannot pay 10, so declining ends the run with a gift bag offer.
		Do("wait 11");
		Assert.False(Active("GameCanvas/ADDeath"));
		Do("click GameCanvas/Death/Box/Bt_Ok");
		Assert.Equal("钻石不足", Text("GameCanvas/DiamondTipDlg/Des"));
		Assert.Equal(5, Data.Diamond);
		Do("click GameCanvas/DiamondTipDlg/ButtonOk");
		Assert.True(Active("HomeCanvas/Death"));
		Assert.True(Active("HomeCanvas/GiftBagDlg"));
	}

	[Fact]
	public void PauseFreezesResumeGoesOnAndHomeEndsTheRun()
	{
		StartRun();
		Do("click GameCanvas/Top/TopRight/PauseGame");
		int score = Score;
		Do("wait 2");
		// While paused the score stands still, and after Cancel it rises again.
		Assert.Equal(score, Score);
		Do("click GameCanvas/ExitDlg/BT_Cancel");
		Assert.False(Active("GameCanvas/ExitDlg"));
		Do("wait 1");
		Assert.True(Score > score);

		Do("click GameCanvas/Top/TopRight/PauseGame");
		score = Score;
		Do("click GameCanvas/ExitDlg/Bt_Ok");
		// Leaving from the pause dialog restores normal time and banks the score as the new high
		// score.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(score.ToString(), Text("HomeCanvas/Death/Ground/Score/Num"));
		Assert.Equal(score, Data.HighScore);
	}

	[Fact]
	public void GameOverBanksScoreAndCoinsAndVideoDoublesTheCoins()
	{
		StartRun();
		Do("touch P_Jinbi");
		Die();
		Do("click GameCanvas/ADDeath/Box/Close");
		Do("click GameCanvas/Death/Box/BT_Cancel");
		int score = int.Parse(Text("HomeCanvas/Death/Ground/Score/Num"));
		// One coin was picked up: +1 and 500 + 1 = 501, and the score becomes the high score,
		// total and today's total alike.
		Assert.Equal("+1", Text("HomeCanvas/Death/Ground/Coin/Text"));
		Assert.Equal(501, Data.Coin);
		Assert.Equal(score, Data.HighScore);
		Assert.Equal(score, Data.GameTotalScore);
		Assert.Equal(score, PlayerPrefs.GetInt("todayTotalScore"));

		// The video button doubles the run's coins once, from +1 to +2, and then hides.
		Do("click HomeCanvas/Death/Ground/AddBT");
		Assert.Equal("+2", Text("HomeCanvas/Death/Ground/Coin/Text"));
		Assert.False(Active("HomeCanvas/Death/Ground/AddBT"));
		Assert.Equal(502, Data.Coin);
	}

	[Fact]
	public void LowerScoreKeepsTheHighScoreWhileTotalsAddUp()
	{
		Saved(PlayerPrefKeyName.HighScore, 100000);
		// SetString alone is not saved; the Save inside the next Saved call writes it as well.
		PlayerPrefs.SetString(PlayerPrefKeyName.GameTotalScore, "700");
		Saved("todayTotalScore", 40);
		StartRun();
		Do("click GameCanvas/Top/TopRight/PauseGame");
		Do("click GameCanvas/ExitDlg/Bt_Ok");
		int score = int.Parse(Text("HomeCanvas/Death/Ground/Score/Num"));
		// A lower score leaves 100000 as the high score, while both totals add it: 700 + score and
		// 40 + score.
		Assert.Equal(100000, Data.HighScore);
		Assert.Equal(700 + score, Data.GameTotalScore);
		Assert.Equal(40 + score, PlayerPrefs.GetInt("todayTotalScore"));
	}

	[Fact]
	public void OctopusQuizWithAllRightAnswersUnlocksTheRoleItem()
	{
		StartRun();
		Do("wait 30");
		Do("touch OctopusTrigger");
		Assert.True(Active("GameCanvas/Question"));
		// Three right answers drop the role item, and touching it adds one Xiaoai unlock item.
		AnswerQuiz(3);
		Assert.False(Active("GameCanvas/Question"));
		Assert.True(Active("Pools/PowerupPool/P_RoleItem001/Model/Item"));
		Do("wait 4");
		Assert.Equal(GameStatus.Play, GlobalRef.GetGameManager().Status);
		Do("touch RoleItemTrigger");
		Assert.Equal(1, Data.UnlockItemXiaoai);
	}

	[Fact]
	public void OctopusRewardFollowsTheCountOfRightAnswers()
	{
		StartRun();
		Do("wait 30");
		Do("touch OctopusTrigger");
		AnswerQuiz(1);
		// One right answer drops coins instead of the item, and a second touch must not pay again,
		// so the count stays 30.
		Assert.False(Active("Pools/PowerupPool/P_RoleItem001/Model/Item"));
		Assert.True(Active("Pools/PowerupPool/P_RoleItem001/Model/Coin"));
		Do("wait 3");
		Do("touch RoleItemTrigger");
		Assert.Equal("30", Text("GameCanvas/Top/TopLeft/Text"));
		Do("touch RoleItemTrigger");
		Assert.Equal("30", Text("GameCanvas/Top/TopLeft/Text"));
		Assert.Equal(0, Data.UnlockItemXiaoai);
	}

	[Fact]
	public void FirstRunArrowsWaitForTheRightSwipeAndTheBossPlotEndsTheGuidedRun()
	{
		Start();
		Do("click HomeCanvas/Main/Bottom/Bt_StartGame");
		Do("wait 3");
		// A fresh save starts the guided run: nine taps through the opening plot, then an arrow
		// guide that holds time at 0 until the matching swipe.
		for (int i = 0; i < 9; i++) Do("click GameCanvas/PlotDlg");
		Do("wait 1");
		Do("touch GuideTrigger_Up");
		Assert.True(Active("GameCanvas/Guide"));
		Assert.Equal(0f, Time.timeScale);
		// A wrong swipe keeps the guide open; only up closes it and restores time.
		Do("swipe left");
		Assert.True(Active("GameCanvas/Guide"));
		Do("swipe up");
		Assert.False(Active("GameCanvas/Guide"));
		Assert.Equal(1f, Time.timeScale);
		Do("touch GuideTrigger_End");
		// The end trigger saves guide stage 1; the boss plot and an all-wrong quiz end the run,
		// and the next launch reads stage 4.
		Assert.Equal(1, PlayerPrefs.GetInt("GameGuide"));

		Do("wait 30");
		Do("touch OctopusTrigger");
		Assert.Equal("站住！这条路归我管！", Text("GameCanvas/PlotDlg/Text"));
		for (int i = 0; i < 4; i++) Do("click GameCanvas/PlotDlg");
		Do("wait 0.5");
		AnswerQuiz(0);
		Do("wait 4");
		Assert.True(Active("HomeCanvas/Death"));
		Do("quit");
		Start();
		Assert.Equal(4, PlayerPrefs.GetInt("GameGuide"));
	}

	[Fact]
	public void SpecialPiecesChangeSpeedViewLaneAndMoveTheirParts()
	{
		StartRun();
		PlayerController player = GlobalRef.GetPlayerController();
		OpController op = GlobalRef.GetOpController();
		float speed = player.CurRunSpeed;
		Do("touch SpeedUpTrigger");
		// The speed-up piece holds speed at 2.5 for about 3.5 seconds; the cliff runs at 0.3 times
		// normal speed until its exit.
		Assert.Equal(2.5f, player.CurRunSpeed);
		Do("wait 3.5");
		Assert.Equal(speed, player.CurRunSpeed);

		Do("touch CliffEnterTrigger");
		Assert.True(op.IsClimbing);
		Assert.Equal(speed * 0.3f, player.CurRunSpeed, 3);
		Do("touch CliffExitTrigger");
		Assert.Equal(speed, player.CurRunSpeed);

		Do("touch HuaSuoEnterTrigger");
		// On the zip line the runner is held to the middle lane, so a left swipe does nothing.
		Do("swipe left");
		Assert.True(op.IsInHuasuo);
		Assert.Equal(LanePosition.Middle, op.LanePos);
		Do("touch HuaSuoExitTrigger");
		Assert.False(op.IsInHuasuo || op.IsSingleLane);

		Do("touch O_tantiaoban_01");
		Assert.True(op.IsBigJumping);
		// The springboard starts a big jump along a sub-spline; both are over once the side view
		// has come and gone.
		Assert.True(GlobalRef.GetRunnerEngine().GetCurPath().IsInSubSpline);

		Transform camera = Camera.main.transform;
		Do("touch SideViewTrigger");
		Do("wait 1");
		// The side view moves the camera to SideViewPos and later back to its origin.
		Assert.Equal(GameObject.Find("Player/CameraPos/SideViewPos").transform.localPosition, camera.localPosition);
		Do("wait 3");
		Assert.Equal(Vector3.zero, camera.localPosition);
		Assert.False(op.IsBigJumping || GlobalRef.GetRunnerEngine().GetCurPath().IsInSubSpline);

		Transform idle = GameObject.Find("Pools/ObstaclePool/O_yidong001/Mover").transform;
		Vector3 still = idle.position;
		PauseAndResume();
		Do("wait 0.5");
		// An untriggered mover stays put, even across a pause.
		Assert.Equal(still, idle.position);
		foreach (string[] mover in new[] { new[] { "MoveStart", "Mover" }, new[] { "HouziRunTrigger", "Houzi" }, new[] { "CarStart", "Car" } }) {
			// Do reports the object as touched <path>, so the prefix is cut off to find the piece
			// and then its moving part.
			string touched = Do("touch " + mover[0]).Trim().Substring("touched ".Length);
			Transform part = GameObject.Find(touched).transform.parent.Find(mover[1]);
			Vector3 at = part.position;
			Do("wait 0.5");
			Assert.NotEqual(at, part.position);
			PauseAndResume();
			at = part.position;
			Do("wait 0.3");
			// Each part moves after its trigger and keeps moving after a pause and resume.
			Assert.NotEqual(at, part.position);
		}
	}

	[Fact]
	public void CollapsedLaneIsWholeAgainWhenItsPieceIsReused()
	{
		StartRun();
		Animator lane = GameObject.Find("Pools/ObstaclePool/LaneCollapse001").GetComponent<Animator>();
		Transform car = GameObject.Find("Pools/ObstaclePool/O_Che_da_dong001/Car").transform;
		Do("touch LaneCollapse");
		Assert.True(lane.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Collapse"));
		Do("click GameCanvas/Top/TopRight/PauseGame");
		Do("click GameCanvas/ExitDlg/Bt_Ok");
		// Leaving the run returns the collapsed lane's animator to Idle, so the piece is whole
		// when reused.
		Assert.True(lane.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle"));
		Assert.Equal(Vector3.zero, car.localPosition); // a car that never moved keeps its place on the piece
	}
}
