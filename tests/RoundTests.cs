using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void StartShowsMapCoinsStickmanGoalAndScores()
    {
        var screen = Load();

        Assert.Contains("SCORE: SCORE: 0", screen);
        Assert.Contains("BEST: BEST: 0", screen);
        Assert.Contains("Coins: 0", screen);
        Assert.Contains("GoalDescription: Score 1000 points", screen);
        Assert.InRange(Object.FindObjectsOfType<CoinMap>().Length, 1, 5);
        Assert.NotNull(Object.FindObjectOfType<Stickman>());
        Assert.Equal(new byte[] { 1, 0, 0, 0, 0 }, PlayerData.Dolls);
        Do("wait 3.1");
        Assert.False(Shown("GoalDescription"));
        NoErrors();
    }
}
