/*
 * Drives the home scene through host commands and checks both what each screen shows and what the
 * save keeps. Each test seeds the save with Saved, launches with Start, and taps or types paths
 * through Do. It then reads the result from UI text, from whether objects are active, or from the
 * PlayerDataManager in Data. Starting again, with or without a quit first, shows whether a change
 * outlived the launch. A fresh save reads here as 500 coins and 20 diamonds, and the coin and
 * diamond sums below build on that.
 */
using System;
using UnityEngine;
using Xunit;

public class HomeTests : Game
{
	[Fact]
	public void LaunchReachesHomeWithSavedScore()
	{
		Saved(PlayerPrefKeyName.HighScore, 1234);
		Start();
		Assert.Equal("Home", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// Besides Do's check for thrown exceptions, the launch must also leave Player.errors
		// empty.
		Assert.Empty(Player.errors);
		Assert.Contains("Main/Score/Score: 1234", Do("show HomeCanvas/Main"));
	}

	[Fact]
	public void SpendingRefusesWhatTheBalanceDoesNotCoverAndKeepsTheRest()
	{
		Start();
		// With the fresh 20 diamonds, 21 is one too many and must be refused, while 200 of the 500
		// coins are covered.
		Assert.False(Data.UseItem(PlayerDataType.Diamond, 21));
		Assert.True(Data.UseItem(PlayerDataType.Coin, 200));
		// Starting again reads the save back: 500 - 200 = 300 coins and the untouched 20 diamonds.
		Start();
		Assert.Equal(300, Data.Coin);
		Assert.Equal(20, Data.Diamond);
	}

	/// <summary>
	/// Path prefixes for the role screen, the store and the upgrade rows on the role screen.
	/// </summary>
	const string Role = "HomeCanvas/SelectRole/", Store = "HomeCanvas/Store/", Up = "HomeCanvas/SelectRole/Bottom/Ground/Unlock/";

	/// <summary>
	/// Quits through the host before starting, so the next Start follows a full quit.
	/// </summary>
	static void Restart() { Do("quit"); Start(); }
	/// <summary>
	/// String overload for keys the game keeps as text, such as the total score.
	/// </summary>
	static void Saved(string key, string value) { PlayerPrefs.SetString(key, value); PlayerPrefs.Save(); }
	static string Show(string path) { return Do("show " + path); }

	[Fact]
	public void HomeShowsCoinsAndDiamondsWhereTheCodeWritesThem()
	{
		Saved(PlayerPrefKeyName.Coin, 12345);
		Saved(PlayerPrefKeyName.Diamond, 56);
		Start();
		Do("click HomeCanvas/Main/Bottom/Bt_SelectRole");
		// 12345 coins are shortened to thousands with one decimal, 12.3k, while 56 diamonds show
		// as they are.
		Assert.Equal("12.3k", Text(Role + "Top/Score1/Text"));
		Assert.Equal("56", Text(Role + "Top/Score2/Text"));
		Do("click HomeCanvas/SelectRole/Top/Close");
		Do("click HomeCanvas/Main/Bottom/Bt_Store");
		// The expected text spans three consecutive lines of the show output, so the store's
		// diamond label must follow right after its coin text.
		Assert.Contains("Top/Score1/Text: 12.3k\nStore/Top/Score2\nStore/Top/Score2/Text: 56", Show("HomeCanvas/Store"));
	}

	[Fact]
	public void SceneIsChosenAgainstTotalScoreAndKept()
	{
		// 6000 total points open the second scene but not the third, whose lock reads 6000/20000.
		Saved(PlayerPrefKeyName.GameTotalScore, "6000");
		Start();
		Do("click HomeCanvas/Main/SelectScene/Next");
		Assert.True(Active("HomeCanvas/Main/Bottom/Bt_StartGame"));
		Do("click HomeCanvas/Main/SelectScene/Next");
		// On a locked scene the whole bottom bar, start button included, is hidden.
		Assert.False(Active("HomeCanvas/Main/Bottom"));
		Assert.Equal("6000/20000", Text("HomeCanvas/Main/LockScene/SceneLock/Image/Text"));
		Assert.Equal("沙漠", Text("HomeCanvas/Main/LockScene/Text"));
		// Swiping right steps back to the second scene, index 1; after the restart it is still
		// chosen and its Scene_02 model is the first child of sceneParent.
		Do("swipe right");
		Restart();
		Assert.Equal(1, HomeManager.Instance().SelectGameScene);
		Assert.True(Active("HomeCanvas/Main/Bottom/Bt_StartGame"));
		Assert.Equal("Scene_02(Clone)", HomeManager.Instance().sceneParent.GetChild(0).name);
	}

	[Fact]
	public void RoleIsUnlockedWithDiamondsOrItemsAndSelected()
	{
		// 150 diamonds cover the 100 the second role costs and leave 50; 19 items are one short of
		// the 20 the third role needs.
		Saved(PlayerPrefKeyName.Diamond, 150);
		Saved("UnlockItemDuoduo", 19);
		Start();
		Do("click HomeCanvas/Main/Bottom/Bt_SelectRole");
		Do("click " + Role + "Bottom/Next");
		Assert.Equal("100钻石解锁", Text(Role + "Bottom/SelectedBT/unSelect/Text"));
		// Tapping unSelect buys the role, and tapping select then makes it the current one.
		Do("click " + Role + "Bottom/SelectedBT/unSelect");
		Do("click " + Role + "Bottom/SelectedBT/select");
		Assert.True(Active(Role + "Bottom/SelectedBT/Selected"));
		Do("click " + Role + "Bottom/Next");
		Assert.Equal("解锁所需道具19/20", Text(Role + "Bottom/RoleUnlock/TextBackImage/Text"));
		// The 50 diamonds left cannot buy the third role, so the dialog pointing to the store
		// opens instead.
		Do("click " + Role + "Bottom/SelectedBT/unSelect");
		Assert.Equal("钻石不足，是否进入商城？", Text("HomeCanvas/GoStoreDlg/Box/Text"));
		Data.AddUnlockItem(PowerupType.DonnieItem); // what a run grants after the octopus quiz
		Do("click " + Role + "Top/Close");
		// Closing the screen puts the selected role's model on the home scene.
		Assert.True(Active("HomeScene/RolePos/Model_02(Clone)"));
		Restart();
		// After the restart: 150 - 100 = 50 diamonds, role 2 in play, and role 3 unlocked by its
		// 20th item.
		Assert.Equal(50, Data.Diamond);
		Assert.Equal(2, GlobalRef.GetGameAttribute().GamePlayerId);
		Assert.Equal(1, Data.GetRoleById(3).UnLocked);
	}

	[Fact]
	public void PowerupIsUpgradedWithCoinsUpToItsMaxLevel()
	{
		// 1600 coins pay for exactly four magnet upgrades and one helmet upgrade, as the 0 balance
		// at the end shows.
		Saved(PlayerPrefKeyName.Coin, 1600);
		Start();
		Do("click HomeCanvas/Main/Bottom/Bt_SelectRole");
		for (int i = 0; i < 4; i++) Do("click " + Up + "CiTie/UplevelBT");
		Assert.Equal("已满级", Text(Up + "CiTie/UplevelBT/Text"));
		Assert.Equal("+4/4秒", Text(Up + "CiTie/TimeScollbar/Text"));
		// At the top level the button no longer reacts, which the host reports as does not answer.
		Assert.Contains("does not answer", Do("click " + Up + "CiTie/UplevelBT"));
		Do("click " + Up + "Toukui/UplevelBT");
		Do("click " + Up + "Toukui/UplevelBT");
		Assert.Equal("您的金砖数量不足，请前往商城补充", Text("HomeCanvas/GoStoreDlg/Box/Text"));
		Start();
		Assert.Equal(0, Data.Coin);
		// Levels start at 1: the magnet row rose four times to 5, the helmet once to 2, and the
		// last two rows are untouched.
		Assert.Equal(new byte[] { 5, 2, 1, 1 }, Data.GetRoleById(1).ItemsLevel);
	}

	[Fact]
	public void StoreGrantsDiamondGoodsAndPaidGoodsOnlyWhenPaid()
	{
		// Item 5 takes 10 of the 15 diamonds for 1000 coins, and the 5 left cannot pay for it
		// again.
		Saved(PlayerPrefKeyName.Diamond, 15);
		Start();
		Do("click HomeCanvas/Main/Bottom/Bt_Store");
		Do("click " + Store + "Goods/Normal/Item5/back");
		Assert.Equal("恭喜获得1000个金砖", Text(Store + "SucfirmDlg/Des"));
		Do("click " + Store + "Goods/Normal/Item5/back");
		Assert.True(Active(Store + "DiamondTipDlg"));
		Do("click " + Store + "Goods/Normal/Item1/back");
		Assert.Equal("确认花费6元购买60个钻石?", Text(Store + "ConfirmDlg/Des"));
		// Confirming the paid pack without a paid answer grants nothing, so the balance stays at
		// 5.
		Do("click " + Store + "ConfirmDlg/ButtonOk");
		Assert.Equal(5, Data.Diamond);
		Do("click " + Store + "Goods/Others/Item10/back");
		// payAnswersPaid makes the payment report success for this purchase only; finally clears
		// it so later tests see unpaid answers again.
		AndroidJavaClass.payAnswersPaid = true;
		try { Do("click " + Store + "ConfirmDlg/ButtonOk"); } finally { AndroidJavaClass.payAnswersPaid = false; }
		// Item 10 adds 100 diamonds and 2000 coins: 5 + 100 = 105 and 500 + 1000 + 2000 = 3500. It
		// then leaves the store.
		Assert.Equal("105", Text(Store + "Top/Score2/Text"));
		Assert.Equal(3500, Data.Coin);
		Assert.False(Active(Store + "Goods/Others/Item10"));
	}

	[Fact]
	public void SignInRewardIsTakenOnceADay()
	{
		Start();
		Do("click HomeCanvas/Main/TopRight/Bt_SignIn");
		Do("click HomeCanvas/SignInDlg/box/ButtonOk");
		// The first sign-in adds 100 to the fresh 500 coins, and its button goes away for the rest
		// of the day.
		Assert.Equal(600, Data.Coin);
		Assert.False(Active("HomeCanvas/SignInDlg/box/ButtonOk"));
		Assert.True(Active("HomeCanvas/SignInDlg/box/signItems/signItem_0/isGet"));
		Saved("loginDay", PlayerPrefs.GetInt("loginDay") - 1); // the last login was yesterday
		Start();
		Do("click HomeCanvas/Main/TopRight/Bt_SignIn");
		// Moving the last login one day back makes this a second consecutive day, whose reward is
		// 5 diamonds: 20 + 5 = 25.
		Assert.Equal("已连续登录2天", Text("HomeCanvas/SignInDlg/box/Text"));
		Do("click HomeCanvas/SignInDlg/box/ButtonOk");
		Assert.Equal(25, Data.Diamond);
	}

	[Fact]
	public void LoginRewardIsGivenOnceADayInSevenDaySteps()
	{
		Start();
		// On a fresh save the reward dialog opens by itself at day 1, and a second start on the
		// same day must not show it.
		Assert.True(Active("HomeCanvas/LoginReward/Day1/Check"));
		Do("click HomeCanvas/LoginReward/ButtonOk");
		Assert.False(Active("HomeCanvas/LoginReward"));
		Start();
		Assert.False(Active("HomeCanvas/LoginReward"));
		// Day % 28 + 1 never equals today's day of the month: 5 gives 6, 28 gives 1, 31 gives 4.
		Saved(PlayerPrefKeyName.LoginRewardRecievedDay, DateTime.Now.Day % 28 + 1); // taken on another day
		Start();
		Assert.True(Active("HomeCanvas/LoginReward/Day2/Check") && !Active("HomeCanvas/LoginReward/Day1/Check"));
		Do("click HomeCanvas/LoginReward/ButtonOk");
		// The two daily rewards together add 300 to the fresh 500 coins.
		Assert.Equal(800, Data.Coin);
	}

	[Fact]
	public void LotterySpinsAsManyTimesAsTodaysScoreAllows()
	{
		// 3000 points today earn two of the three spins, and the dialog already names the next
		// target, 5000.
		Saved("todayTotalScore", 3000);
		Start();
		Do("click HomeCanvas/Main/TopRight/Bt_Lottery");
		Assert.Equal("今日累计积分3000/5000", Text("HomeCanvas/LotteryDlg/Text"));
		Assert.Equal("钻石50", Text("HomeCanvas/LotteryDlg/Turntable/Prize7"));
		for (int spin = 1; spin <= 3; spin++) {
			int before = Data.Coin + Data.Diamond;
			Do("click HomeCanvas/LotteryDlg/Turntable");
			Do("wait 6");
			// Each of the first two spins must raise coins or diamonds and the third must not; OK
			// is clicked only after a paying spin.
			Assert.Equal(spin <= 2, Data.Coin + Data.Diamond > before);
			if (spin <= 2) Do("click HomeCanvas/LotteryDlg/SucDlg/ButtonOk");
		}
		Assert.Equal("今日已抽奖次数2/3", Text("HomeCanvas/LotteryDlg/Text2"));
		Do("quit");
		Saved("tempDayData", "2000,1,1"); // the last start was another day
		Start();
		Do("click HomeCanvas/Main/TopRight/Bt_Lottery");
		// On a new day both counters restart, and the target falls back to the first step, 3000.
		Assert.Equal("今日累计积分0/3000", Text("HomeCanvas/LotteryDlg/Text"));
		Assert.Equal("今日已抽奖次数0/3", Text("HomeCanvas/LotteryDlg/Text2"));
	}

	// The data loads (GameDataManager.Init and the managers' own loading) and a rule rests on it
	[Fact]
	public void ExchangeCodeIsGrantedOnceAndUsedOrUnknownCodesAreRefused()
	{
		Start();
		Assert.Empty(Player.errors);
		Do("click HomeCanvas/Main/TopLeft/Bt_Exchange");
		Do("type HomeCanvas/ExchangeDlg/Box/InputField COIN1000");
		Do("click HomeCanvas/ExchangeDlg/Box/ButtonOk");
		// A known code grants its coins once: 500 + 1000 = 1500, checked after the refusals below.
		Assert.Equal("恭喜获得1000个金币。", Text("HomeCanvas/ExchangeDlg/SucDlg/Des"));
		Restart();
		Do("click HomeCanvas/Main/TopLeft/Bt_Exchange");
		// A used code, an unknown one and an empty input each fail with a message and add nothing.
		foreach (var code in new[] { Tuple.Create("COIN1000", "该兑换码已经使用过"), Tuple.Create("NOSUCH", "请确认输入的兑换码"), Tuple.Create("", "请确认输入的兑换码") }) {
			Do("type HomeCanvas/ExchangeDlg/Box/InputField " + code.Item1);
			Do("click HomeCanvas/ExchangeDlg/Box/ButtonOk");
			Assert.Equal(code.Item2, Text("HomeCanvas/ExchangeDlg/FDlg/Des"));
		}
		Assert.Equal(1500, Data.Coin);
	}

	[Fact]
	public void MusicAndSoundSettingsAreKeptAndQuitExits()
	{
		Start();
		Assert.True(AudioManager.Instanse().GetComponent<AudioSource>().isPlaying);
		Do("click HomeCanvas/Main/TopLeft/Bt_Setting");
		// set1 and set2 switch music and sound off.
		Do("click HomeCanvas/Setting/Box/set1");
		Do("click HomeCanvas/Setting/Box/set2");
		Assert.False(AudioManager.Instanse().GetComponent<AudioSource>().isPlaying);
		Restart();
		// Both settings outlive the restart, as the silent music and both off markers show.
		Assert.False(AudioManager.Instanse().GetComponent<AudioSource>().isPlaying);
		Do("click HomeCanvas/Main/TopLeft/Bt_Setting");
		Assert.True(Active("HomeCanvas/Setting/Box/set1/off") && Active("HomeCanvas/Setting/Box/set2/off"));
		bool exited = false;
		// Player.Quit is static, so the handler is removed in finally to keep it out of later
		// tests.
		Action onQuit = () => exited = true;
		Player.Quit += onQuit;
		try {
			Do("click HomeCanvas/Setting/Box/Button");
			// Cancel must not exit; only OK in the quit dialog raises Player.Quit.
			Do("click HomeCanvas/Setting/QuitDlg/BT_Canel");
			Assert.False(exited);
			Do("click HomeCanvas/Setting/Box/Button");
			Do("click HomeCanvas/Setting/QuitDlg/BT_OK");
			Assert.True(exited);
		} finally { Player.Quit -= onQuit; }
	}

	[Fact]
	public void TutorialStepsFollowTheTapsAndAreKept()
	{
		Start();
		// On a fresh save the first guide step cuts a hole over the start button.
		Assert.Contains("guideBack (hole over UIRoot/HomeCanvas/Main/Bottom/Bt_StartGame)", Show("GuideCanvas"));
		Do("click HomeCanvas/Main/Bottom/Bt_StartGame");
		Start();
		Assert.False(Active("GuideCanvas/guideView")); // a finished step is not shown again
		// Progress 9 moves the guide on to the helmet upgrade on the role screen.
		Saved("GuideProgress", 9);
		Start();
		Assert.False(Active("GuideCanvas/guideView"));
		Do("click HomeCanvas/Main/Bottom/Bt_SelectRole");
		Assert.Contains("hole over UIRoot/" + Up + "Toukui/UplevelBT", Show("GuideCanvas"));
		Do("click " + Up + "Toukui/UplevelBT");
		Do("click GuideCanvas/guideView/guideBack");
		Assert.Equal("他们各个身怀绝技，满足人物下方的解锁条件就能使用他们啦。", Text("GuideCanvas/guideView/textView/Text"));
		Do("click GuideCanvas/guideView/guideBack");
		Do("click HomeCanvas/SelectRole/Top/Close");
		Assert.Equal("点击这里看看其他的战斗场景。", Text("GuideCanvas/guideView/textView/Text"));
		Start();
		// After the last home step, GuideProgress is saved as 13 and the guide no longer shows.
		Assert.Equal(13, PlayerPrefs.GetInt("GuideProgress"));
		Assert.False(Active("GuideCanvas/guideView"));
	}
}
