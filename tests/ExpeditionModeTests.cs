using Xunit;

[Collection("game")]
public class ExpeditionModeTests
{
	public ExpeditionModeTests() { TestHost.Fresh(); }

	[Fact]
	public void CreditsAndRankUpAreKeptInTheSave()
	{
		ExpeditionMode mode = ExpeditionMode.Instance;
		Assert.Equal(ExpeditionMode.MONEY_DEFAULT, mode.CurrentMoney);
		Assert.True(mode.SpendCredits(1000));
		Assert.False(mode.SpendCredits(mode.CurrentMoney + 1));
		int next = mode.NextRank.XP;
		Assert.True(mode.EarnEXP(next + 5));
		Assert.Equal(1, CloudSavedGames.getInstance().GetInt("expeditions_rank", 0));
		Assert.Equal(5, CloudSavedGames.getInstance().GetInt("expeditions_currentXP", 0));
		Assert.Equal(ExpeditionMode.MONEY_DEFAULT - 1000, CloudSavedGames.getInstance().GetInt("expeditions_currentMoney", 0));
	}
}
