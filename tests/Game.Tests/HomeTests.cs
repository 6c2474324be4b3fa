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
		Assert.Empty(Player.errors);
		Assert.Contains("Main/Score/Score: 1234", Do("show HomeCanvas/Main"));
	}

	[Fact]
	public void SpendingRefusesWhatTheBalanceDoesNotCoverAndKeepsTheRest()
	{
		Start();
		Assert.False(Data.UseItem(PlayerDataType.Diamond, 21));
		Assert.True(Data.UseItem(PlayerDataType.Coin, 200));
		Start();
		Assert.Equal(300, Data.Coin);
		Assert.Equal(20, Data.Diamond);
	}
}
