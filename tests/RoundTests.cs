/*
 * Plays whole rounds in the gameplay scene: the start screen, pose cycling, charging and releasing
 * the power bar, flight scoring, the end panel with its payouts, goals and retries. Most tests
 * launch with Launch, step frames with RunUntil until Ended sees the end panel, and then read the
 * on-screen texts and the saved PlayerData. The base class seeds Random before each test, so the
 * runs repeat from one test run to the next.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// The rigidbody of the transform the camera follows, whose velocity stands for the stickman's
    /// motion.
    /// </summary>
    static Rigidbody Root => Man.TransformToFollow.GetComponent<Rigidbody>();

    /// <summary>
    /// The round counts as ended once the end panel's EndCoins text exists.
    /// </summary>
    static bool Ended => Shown("EndCoins");

    [Fact]
    public void StartShowsMapCoinsStickmanGoalAndScores()
    {
        var screen = Load();

        // Log lines read "name: text", and these labels' texts carry their own prefix, so the name
        // appears twice.
        Assert.Contains("SCORE: SCORE: 0", screen);
        Assert.Contains("BEST: BEST: 0", screen);
        Assert.Contains("Coins: 0", screen);
        Assert.Contains("GoalDescription: Score 1000 points", screen);
        Assert.InRange(UnityEngine.Object.FindObjectsOfType<CoinMap>().Length, 1, 5);
        Assert.NotNull(Man);
        // A fresh save owns only the first doll.
        Assert.Equal(new byte[] { 1, 0, 0, 0, 0 }, PlayerData.Dolls);
        Do("wait 3.1");
        Assert.False(Shown("GoalDescription"));
        NoErrors();
    }

    [Fact]
    public void PosesStepAndWrapAround()
    {
        // The pose file's dots are read as decimal points under a comma culture too.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Load();
        // Three NextPose steps return to the first pose, so there are three poses; PrevPose from
        // the first pose wraps to the third, and two more NextPose steps reach the second.
        Vector3 Head() => Man.transform.Find("head").localPosition;
        var first = Head();
        Assert.Equal(1.9f, first.y, 3);

        Do("tap NextPose");
        var second = Head();
        Do("tap NextPose", "tap NextPose");
        Assert.Equal(first, Head());
        Do("tap PrevPose");
        Assert.NotEqual(second, Head());
        Do("tap NextPose", "tap NextPose");
        Assert.Equal(second, Head());
        Assert.NotEqual(first, second);
    }

    [Fact]
    public void HoldingChargesTheBarUpAndDownAndReleaseLaunchesWithIt()
    {
        Load();
        var bar = UnityEngine.Object.FindObjectOfType<GameplayController>().pBar;

        // After 0.3 s of holding, the bar is partly charged; it then fills within 2 s and falls
        // back below 0.9 within 1 s, so holding swings it up and down.
        Do("hold PowerBar", "wait 0.3");
        float charged = bar.Value;
        Assert.InRange(charged, 0.3f, 1f);
        Assert.True(RunUntil(() => bar.Value >= 1f, 2f));
        Assert.True(RunUntil(() => bar.Value < 0.9f, 1f));
        Do("release PowerBar");

        // Release starts the simulation, hides the aiming arrow and throws the root up and forward
        // at more than 5 on each axis.
        Assert.True(Man.IsSimulating);
        Assert.False(Man.ArrowEnd.gameObject.activeSelf);
        Assert.True(Root.velocity.x > 5 && Root.velocity.y > 5);
        float x = Man.TransformToFollow.position.x;
        Do("wait 0.5");
        Assert.True(Man.TransformToFollow.position.x > x + 2);
    }

    [Fact]
    public void ASpringSequenceHoldsEachSpringForItsOwnTime()
    {
        Load();
        var arm = Find<StickmanPart>("armLU");
        // Spring 10 is held for 0.2 s and then spring 20 for 1 s, so at 0.3 s the target is 20 and
        // at 1.3 s it is back to 10.
        arm.SetSpring(new[] { new JointSpring { targetPosition = 10 }, new JointSpring { targetPosition = 20 } }, new[] { 0.2f, 1f });
        Do("wait 0.3");
        Assert.Equal(20, arm.HingeJoint.spring.targetPosition);
        Do("wait 1");
        Assert.Equal(10, arm.HingeJoint.spring.targetPosition);
    }

    [Fact]
    public void AFlightScoresAirHitsAndBreaksAndSavesTheBest()
    {
        Load();
        Launch(0.45f);
        Assert.Contains(Do("wait 1"), l => l.Contains("] SCORE: SCORE: "));
        float minScale = 1f;
        bool screamed = false;
        // While waiting up to 25 s for the end, keeps the lowest time scale seen and whether the
        // scream sound played.
        Assert.True(RunUntil(() =>
        {
            minScale = Math.Min(minScale, Time.timeScale);
            screamed |= Man.ScreamSound.isPlaying;
            return Ended;
        }, 25f));

        Assert.Matches(@"^[1-9]\d*00 \(~[1-9] seconds\)$", Text("EndAir"));
        Assert.True(long.Parse(Text("EndDamage")) > 0);
        Assert.Matches(@"^[1-9]\d* \([1-9]\d* times\)$", Text("EndBones"));
        // Substring(7) drops "SCORE: " and leaves the number, which must match the best label and
        // the saved LevelBest[0].
        long best = long.Parse(Text("SCORE").Substring(7));
        Assert.Equal("BEST: " + best, Text("BEST"));
        Assert.Equal(best, PlayerData.LevelBest[0]);
        Assert.Contains("Vibrate", Logs);
        // Slow motion brings the time scale down to exactly 0.3 at some point in the flight.
        Assert.Equal(0.3f, minScale);
        Assert.True(screamed);
        NoErrors();
    }

    [Fact]
    public void TheRunEndsWithTheCountAndTheEndPanelAndPaysItsCoinsAndTheGoalOnce()
    {
        Load();
        // Coins are counted before the run, so those taken show up as the drop in CoinMap objects.
        int coins = UnityEngine.Object.FindObjectsOfType<CoinMap>().Length;
        Launch(0.2f);
        var end = Do("wait 15");

        // The last character of each CountText line gives the countdown shown before the end
        // panel.
        var count = end.Where(l => l.Contains("CountText")).Select(l => l.Substring(l.Length - 1));
        Assert.Equal(new[] { "3", "2", "1" }, count);
        Assert.Matches(@"^\d+ \(~\d+ seconds\)$", Text("EndAir"));
        Assert.Matches(@"^\d+ \(\d+ flips\)$", Text("EndFlips"));
        long paid = long.Parse(Text("EndCoins"));
        Assert.True(paid > 0);
        // The first goal (score 1000, reward 10) is completed: its reward is paid once; each map
        // coin taken has paid 10.
        long total = paid + 10 + 10 * (coins - UnityEngine.Object.FindObjectsOfType<CoinMap>().Length);
        Assert.Equal(total, PlayerData.Coin);
        Assert.Equal(total.ToString(), Text("Coins"));
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "FireWorks(Clone)");
        // Completing the first goal moves on to a bone-breaking goal.
        Assert.Equal("Break bone 1 times at once", Text("GoalDescription"));
    }

    [Fact]
    public void ARunStillMovingAfter90SecondsEnds()
    {
        Load();
        Launch(0.1f);
        Assert.False(RunUntil(() =>
        {
            // Forcing an upward velocity on every frame keeps the stickman from resting; the round
            // must not end within 89 s and must end within the next 2 s.
            Root.velocity = new Vector3(0, 5, 0);
            return Ended;
        }, 89f));
        Assert.True(RunUntil(() => Ended, 2f));
    }

    [Fact]
    public void GoalsCountTheRunAndAOnceOnlyGoalMissedLosesItsProgress()
    {
        // A saved Flips goal of level 20, five flips already made.
        PlayerData.CurrentLevelGoal = 20;
        // The goal type is stored in CurrentLevelProgress.
        PlayerData.CurrentLevelProgress = (byte)GoalType.Flips;
        PlayerData.CurrentLevelIsOnce = 1;
        PlayerData.CurrentLevelPlayedAmount = 5;
        // At level 20 a once-only flips goal asks for 10; a run of 1 to 9 flips misses it and
        // resets the saved progress to 0.
        Assert.Contains("GoalDescription: Make 10 flips at once", Load());
        Launch(0.1f);
        RunUntil(() => Ended, 20f);
        Assert.InRange(Man.TotalFlipCount, 1, 9);
        Assert.Equal(0, PlayerData.CurrentLevelPlayedAmount);

        // As a cumulative goal, retrying reads the saved values again, asks for 21 flips and adds
        // this run's flips to the saved 5.
        PlayerData.CurrentLevelIsOnce = 0;
        PlayerData.CurrentLevelPlayedAmount = 5;
        Do("tap OnClickResetPowerbar");
        Assert.Equal("Make 21 flips", Text("GoalDescription"));
        Launch(0.1f);
        RunUntil(() => Ended, 20f);
        Assert.Equal(5 + Man.TotalFlipCount, PlayerData.CurrentLevelPlayedAmount);
        Assert.Equal($"({5 + Man.TotalFlipCount}/21)", Text("GoalProgress"));
    }

    [Fact]
    public void RetryClearsTheRoundAndKeepsTheBestAcrossRuns()
    {
        Load();
        var first = Man;
        Launch(0.2f);
        RunUntil(() => Ended, 20f);
        string best = Text("BEST");
        long coins = PlayerData.Coin;

        Do("tap OnClickResetPowerbar");
        Assert.Equal("SCORE: 0", Text("SCORE"));
        Assert.Equal(best, Text("BEST"));
        // The old stickman is destroyed, and a destroyed Unity object tests false; a new one has
        // been spawned.
        Assert.False(first);
        Assert.NotNull(Man);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "FireWorks(Clone)");
        Assert.False(Shown("EndCoins"));
        // The map_0 analytics event is logged once for each round start: the first load and the
        // retry.
        Assert.Equal(2, Logs.Count(l => l == "Analytics event: map_0"));

        // Reopening the scene reads the best score and the coins back from the saved data.
        Engine.Reset();
        var screen = Load();
        Assert.Contains("BEST: " + best, screen);
        Assert.Contains("Coins: " + coins, screen);
    }

    [Fact]
    public void AStrongerLaunchFliesFartherAndScoresOtherwiseAndBothComeToRest()
    {
        Load();
        (float x, string score) Run(float hold)
        {
            Launch(hold);
            float far = 0f;
            Assert.True(RunUntil(() => { far = Math.Max(far, Man.TransformToFollow.position.x); return Ended; }, 20f));
            return (far, Text("SCORE"));
        }

        var weak = Run(0.05f);
        Do("tap OnClickResetPowerbar");
        var strong = Run(0.4f);
        Assert.True(strong.x > weak.x + 10, weak.x + " " + strong.x);
        Assert.NotEqual(weak.score, strong.score);
    }

    [Fact]
    public void TheEndPanelShowsTheRunsAirTime()
    {
        Load();
        Launch(0.2f);
        float air = 0f;
        RunUntil(() =>
        {
            // Air time is summed from frame times while the stickman is off the ground before the
            // end, and EndAir's ~seconds must lie between a second below it and just above it.
            if (!Man.IsGrounded && !Ended)
                air += Time.deltaTime;
            return Ended;
        }, 20f);
        var seconds = int.Parse(System.Text.RegularExpressions.Regex.Match(Text("EndAir"), @"~(\d+)").Groups[1].Value);
        Assert.InRange(air, 1.5f, 20f);
        Assert.InRange(seconds, air - 1f, air + 0.1f);
    }

    [Fact]
    public void ATearEmitsItsBlood()
    {
        Load();
        Launch(0.45f);
        Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == "BloodTear(Clone)"), 10f));
    }

    [Fact]
    public void AVelocityGoalIsAlwaysOnceOnlyAndCapped()
    {
        // A velocity goal built as not once-only at level 20 still asks for 100 km/h at once.
        var goal = new Goal(GoalType.Velocity, 20, false);
        Assert.Equal(100, goal.Amount);
        Assert.Equal("Reach 100 km/h at once", goal.Description);
    }
}
