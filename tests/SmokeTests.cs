using Xunit;

public class SmokeTests : HostTest
{
    [Fact]
    public void MenuShowsTheFirstQuest()
    {
        QuestCtrl quest = Host.Get<QuestCtrl>();
        Assert.Equal(EGameState.Menu, Host.Get<GameFsm>().CurrentState);
        Assert.Equal(EQuestType.SingleHugs, quest.Current.Objective);
        Assert.Equal(HeroId.Pippa, quest.Current.Hero);
    }
}
