using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the scene that Player builds, with PlayerPrefs in a temporary file, and runs
/// game time. The engine stand-in is global, so the tests stay in this one class, which xunit runs
/// one test at a time.
/// </summary>
public class GameTests
{
    static GameTests()
    {
        // The Guid gives each run of the test class its own file, so values saved by an earlier
        // run cannot leak into this one.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json"));
    }

    static BoardManager Board => BoardManager.Instance;
    static UIManager UI => UIManager.Instance;
    static int[] Ring => Board.boardItems.Select(item => item.value).ToArray();

    /// <summary>
    /// Reads the feedback text of each Combo under the combo screen, in child order, so a test can
    /// check which messages are shown.
    /// </summary>
    static string[] Feedback => Enumerable.Range(0, UI.comboScreen.transform.childCount)
        .Select(i => UI.comboScreen.transform.GetChild(i).GetComponent<Combo>().feedbackText.text).ToArray();

    /// <summary>
    /// A new game, or a known ring set up as the game restores one, with the tutorial done.
    /// </summary>
    static void Load(int[] ring = null, int spawn = 1, int next = 9, bool bomb = false)
    {
        // Clearing the prefs and seeding with 7 makes dealt rings and spawned values come out the
        // same in every test.
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        if (ring != null)
        {
            // These values are written before Program.Start, so the game starts from them: the
            // ring, the centre and next bubbles, the bomb flag, and a finished tutorial.
            PlayerPrefsX.SetIntArray("Numbers", ring);
            DataManager.SpawnedNumber = spawn;
            DataManager.NextSpawnedNumber = next;
            DataManager.SpawnedBomb = bomb;
            DataManager.TutorialCompleted = true;
        }
        Program.Start();
    }

    /// <summary>
    /// Taps the gap between ring bubble k and the one after it.
    /// </summary>
    static void ShootAfter(int k)
    {
        Vector3 a = Board.boardItems[k].transform.position;
        // The modulo wraps the last bubble round to the first, so on a ring of four, ShootAfter(3)
        // aims between bubble 3 and bubble 0.
        Vector3 b = Board.boardItems[(k + 1) % Board.boardItems.Count].transform.position;
        Program.Tap((a.x + b.x) / 2, (a.y + b.y) / 2);
    }

    [Fact]
    public void NewGameDealsFourBubblesAndShowsTheTutorial()
    {
        Load();
        Assert.Equal(4, Ring.Length);
        Assert.All(Ring, value => Assert.InRange(value, 1, 3));
        Assert.Equal(Board.centerPoint, Board.spawn.transform.parent);
        Assert.Equal(Board.centerPoint, Board.nextSpawn.transform.parent);
        Assert.True(UI.tutorialScreen.gameObject.activeSelf);
        Assert.Equal(new[] { "1", "2", "%100" }, new[] { UI.gameScreen.currentLevelText.text, UI.gameScreen.nextLevelText.text, UI.gameScreen.percentageText.text });
    }

    [Fact]
    public void AShotGoesIntoTheTappedGap()
    {
        Load();
        Item shot = Board.spawn;
        ShootAfter(1);
        Assert.Equal(2, Board.boardItems.IndexOf(shot));
        Assert.False(UI.tutorialScreen.gameObject.activeSelf);

        Load(new[] { 2, 4, 6, 8 }, spawn: 1, next: 3);
        ShootAfter(1);
        Assert.Equal(new[] { 2, 4, 1, 6, 8 }, Ring);
        // The 0.1 s lets the 3 move up to be the shot. On five bubbles, ShootAfter(4) aims between
        // 8 and 2, and the 3 goes to the end of the list, not the front.
        Host.Run(0.1f);
        ShootAfter(4);
        Assert.Equal(new[] { 2, 4, 1, 6, 8, 3 }, Ring);

        // On a ring of two the side of the aim decides.
        Load(new[] { 2, 4 });
        // Both taps have y 960. At x 640 the 1 goes after the 4, at the end; at x 440 it goes
        // between 2 and 4.
        Program.Tap(640, 960);
        Assert.Equal(new[] { 2, 4, 1 }, Ring);
        Load(new[] { 2, 4 });
        Program.Tap(440, 960);
        Assert.Equal(new[] { 2, 1, 4 }, Ring);
    }

    [Fact]
    public void EqualNeighboursMergeScoreAndChainIntoACombo()
    {
        Load(new[] { 2, 1, 9, 11 }, spawn: 1, next: 5);
        Item next = Board.nextSpawn;
        // The 1 lands beside the other 1, giving 2, 1, 1, 9, 11. The two 1s merge into a 2, which
        // then merges with the first 2 into a 3; these two merges count as Combo x2.
        ShootAfter(1);
        Host.Run(1.5f);
        Assert.Equal(new[] { 3, 9, 11 }, Ring);
        Assert.Equal(2 + 4, DataManager.Score);
        Assert.Equal("6", UI.gameScreen.scoreText.text);
        Assert.Equal(new[] { "Combo x2" }, Feedback);
        Assert.Same(next, Board.spawn);
    }

    [Fact]
    public void PassingTheLevelScoreRaisesTheLevelAndShufflesTheRing()
    {
        Load(new[] { 1, 5, 7 });
        // Both counters start 2 short of LevelScores[1], and the 1-on-1 merge's 2 points, as in
        // the combo test, reach it exactly.
        DataManager.Score = DataManager.ProgressScore = Board.boardData.LevelScores[1] - 2;
        ShootAfter(0);
        Host.Run(1);
        Assert.Equal(2, DataManager.Level);
        Assert.Equal("You will get 2x score", UI.levelUpScreen.infoText.text);
        Assert.Equal(4, DataManager.Range);
        Assert.Equal(0, DataManager.ProgressScore);
        // The values are sorted before the shuffle, so the check only requires the same values in
        // any order.
        int[] values = Ring.OrderBy(value => value).ToArray();
        Host.Run(2);
        Assert.True(UI.shuffleScreen.gameObject.activeSelf);
        Assert.Equal(values, Ring.OrderBy(value => value));
    }

    [Fact]
    public void ABombTakesBothNeighboursWithIt()
    {
        Load(new[] { 2, 4, 6, 8 }, bomb: true);
        ShootAfter(0);
        Host.Run(1);
        Assert.Equal(new[] { 6, 8 }, Ring);
        Assert.Equal(4 + 16, DataManager.Score);
    }

    [Fact]
    public void AClearedRingGetsTwoNewBubblesAndPraise()
    {
        Load(new[] { 2, 1 });
        // The tap at x 640 puts the 1 at the end, as in the gap test. Then 2, 1, 1 merges down to
        // a single 3, which stays first, followed by two new bubbles.
        Program.Tap(640, 960);
        Host.Run(1.5f);
        Assert.Equal(3, Ring.Length);
        Assert.Equal(3, Ring[0]);
        Assert.Contains("Perfect!", Feedback);
    }

    [Fact]
    public void TheEighteenthBubbleEndsTheGameAndReplayStartsANewRun()
    {
        // Enumerable.Range(2, 17) gives the values 2 to 18, which is seventeen bubbles, so the 19
        // becomes the eighteenth.
        Load(Enumerable.Range(2, 17).ToArray(), spawn: 19);
        ShootAfter(16);
        Host.Run(3.5f);
        Assert.True(UI.endGameScreen.gameObject.activeSelf);
        // 2^20 - 4 is the sum of 2^v for v from 2 to 19.
        Assert.Equal(Math.Pow(2, 20) - 4, DataManager.Score);
        Assert.Equal(1, DataManager.Level);

        Program.Click("replayButton");
        Host.Run(3.5f);
        Assert.Equal((0f, 1), (DataManager.Score, DataManager.Level));
        Assert.Equal(4, Ring.Length);
    }

    [Fact]
    public void ThePauseScreenTurnsSoundClosesAndReplays()
    {
        Load(new[] { 2, 4, 6 });
        Program.Click("pauseButton");
        Host.Run(0.1f);
        Assert.Equal("paused_screen", UI.pauseScreen.animator.state);
        Program.Click("soundButton");
        Assert.Equal((0, 0f, GameManager.Instance.skinStore.SoundOff), (DataManager.SoundOn, AudioListener.volume, UI.pauseScreen.soundImage.sprite));
        Program.Click("soundButton");
        Assert.Equal((1, 1f, GameManager.Instance.skinStore.SoundOn), (DataManager.SoundOn, AudioListener.volume, UI.pauseScreen.soundImage.sprite));
        Program.Click("playButton");
        Assert.Equal("paused_screen_closing", UI.pauseScreen.animator.state);
        Host.Run(0.6f);
        Assert.False(UI.pauseScreen.gameObject.activeSelf);

        DataManager.Score = 50;
        DataManager.Level = 3;
        Program.Click("pauseButton");
        Host.Run(0.1f);
        Program.Click("replayButton");
        Host.Run(3.5f);
        Assert.Equal((0f, 1), (DataManager.Score, DataManager.Level));
        Assert.Equal(4, Ring.Length);
    }

    [Fact]
    public void QuittingSavesTheRingAndTheNextLoadRestoresIt()
    {
        Load();
        ShootAfter(0);
        Host.Run(3);
        int[] ring = Ring;
        var centre = (Board.spawn.value, Board.nextSpawn.value);
        // Program.Start without Load keeps the PlayerPrefs, so the game reads back what Host.Quit
        // saved.
        Host.Quit();
        Program.Start();
        Assert.Equal(ring, Ring);
        Assert.Equal(centre, (Board.spawn.value, Board.nextSpawn.value));

        // Quit while a merge runs: the shot is saved in the ring only, and the next bubble is the centre.
        Load(new[] { 2, 1, 9, 11 }, spawn: 1, next: 5);
        ShootAfter(1);
        Host.Quit();
        Program.Start();
        Assert.Equal(new[] { 2, 1, 1, 9, 11 }, Ring);
        Assert.Equal(5, Board.spawn.value);
    }

    [Fact]
    public void TheReviveScreenCountsDownAndCloses()
    {
        Load(new[] { 2, 4, 6 });
        UI.OpenReviveScreen();
        Assert.Equal("5", UI.reviveScreen.countdownText.text);
        Host.Run(5.5f);
        Assert.Equal("0", UI.reviveScreen.countdownText.text);
        Host.Run(0.6f);
        Assert.False(UI.reviveScreen.gameObject.activeSelf);

        UI.OpenReviveScreen();
        Host.Run(2.5f);
        // Closing hides the screen at once. Reopening starts the count at 5 again, so after 4 s it
        // reads 1.
        Program.Click("closeButton");
        Assert.False(UI.reviveScreen.gameObject.activeSelf);
        UI.OpenReviveScreen();
        Host.Run(4);
        Assert.Equal("1", UI.reviveScreen.countdownText.text);
        Assert.True(UI.reviveScreen.gameObject.activeSelf);
    }

    [Fact]
    public void TheRankButtonPlaysTheRankOpening()
    {
        Load(new[] { 2, 4, 6 });
        Program.Click("rankButton");
        Assert.Equal("rank_opening", UI.gameScreen.rankAnimator.state);
    }

    // The rules the jobs rest on.

    [Theory]
    [InlineData(1000f, "1000", "%99")]
    [InlineData(1500f, "1.50K", "%98")]
    [InlineData(2500000f, "2.50M", "%1")]
    [InlineData(3000000000f, "3.00B", "%1")]
    public void ScoreLabelsShortenLargeNumbers(float score, string label, string percentage)
    {
        PlayerPrefs.DeleteAll();
        DataManager.Score = DataManager.HighScore = score;
        Program.Start();
        // 1000 is shown whole, 1500 becomes 1.50K, and millions and billions take M and B; the
        // score and high score labels use the same format.
        Assert.Equal((label, label, percentage), (UI.gameScreen.scoreText.text, UI.gameScreen.highScoreText.text, UI.gameScreen.percentageText.text));
    }

    [Fact]
    public void ALevelUpTakesThePassedLevelsSpanOffTheProgress()
    {
        Load(new[] { 1, 5, 7 });
        float[] levelScores = Board.boardData.LevelScores;
        DataManager.Level = 3;
        // The expected progress adds the 6 points the shot brings and takes off the span from
        // LevelScores[2] to LevelScores[3].
        DataManager.Score = levelScores[3] - 6;
        DataManager.ProgressScore = 150;
        ShootAfter(0);
        Host.Run(1);
        Assert.Equal(4, DataManager.Level);
        Assert.Equal(150 + 6 - (levelScores[3] - levelScores[2]), DataManager.ProgressScore);
    }
}
