/*
 * Drives the game2 scene through Host.Run with a frame count, a seed, taps and stored prefs, then
 * checks the log, the screen listing and the playerScript state. Several tests overwrite public
 * fields on the player between Host.Run and Continue to force a choice, such as the splash colour,
 * the next pad's direction or the shrink step. The player, the camera and PlayerPrefs are reached
 * through static lookups, so every check reads whatever the latest run left behind.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BallSplashTests
{
    /// <summary>
    /// This is looked up again on each use, so it always refers to the player of the most recent
    /// run.
    /// </summary>
    static playerScript Player => UnityEngine.Object.FindObjectOfType<playerScript>();

    [Theory]
    [InlineData(1, -6.5f, "right")]
    [InlineData(2, 6.5f, "left")]
    public void TitleTurnsToARandomPathAndIgnoresTapsOnUi(int seed, float cameraX, string thirdPad)
    {
        // The tap at frame 30 lands at (60, 1200) on the stub's 720 by 1280 screen, and the
        // assertions expect it to leave the main menu up and the player disabled.
        var h = Host.Run("game2", "60", "seed=" + seed, "tap@30:60,1200");
        Assert.Contains("frame 1: text gameName: Ball Splash", h.Log);
        // The seed picks the path. Seed 1 puts the camera at x -6.5 with a third pad named right,
        // and seed 2 puts it at 6.5 with a left pad.
        Assert.Equal(cameraX, Camera.main.transform.position.x);
        Assert.Equal(thirdPad, Player.spawnedObje[2].name);
        Assert.False(Player.enabled);
        Assert.Contains("screen: ui mainMenu", h.Screen());
    }

    [Fact]
    public void RoundScoresEachLandingBouncesDivesAndSpawns()
    {
        var h = Host.Run("game2", "200", "seed=3", "tap@30", "tap@228");
        Assert.Equal(new[] { "screen: ui gameMenu", "screen: ui score \"0\"" }, h.Screen().Where(l => l.StartsWith("screen: ui")));
        Assert.True(Player.enabled && Camera.main.GetComponent<followCamera>().enabled);
        // Forcing ColorRandom to 2 before the next landing makes the splash colour checkable
        // against choseLevel.colors[2].
        Player.ColorRandom = 2;
        // This steps from frame 200 to 228, past the landing at frame 214 that scores 1 and sends
        // the ball down at (0, -12, 3.5).
        h.Continue(28);
        Assert.Contains("frame 214: text score: 1", h.Log);
        Assert.Equal(Camera.main.GetComponent<choseLevel>().colors[2], GameObject.Find("splashTexture(Clone)").GetComponent<SpriteRenderer>().color);
        Assert.Equal(new Vector3(0, -12, 3.5f), Player.GetComponent<Rigidbody>().velocity);
        // Nine more frames reach the second landing at frame 237, after which the ball's y speed
        // turns to +12.
        h.Continue(9);
        Assert.Equal("frame 237: text score: 2", h.Log.Last());
        Assert.Equal(new Vector3(0, 12, 3.5f), Player.GetComponent<Rigidbody>().velocity);
        Assert.Equal(5, Player.spawnedObje.Count);
        // At this point the camera sits at the fixed offset (-6.5, -0.05, -6.5) from the ball.
        Assert.True(Camera.main.transform.position - Player.transform.position == new Vector3(-6.5f, -0.05f, -6.5f));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(5, 5)]
    public void MissEndsTheRoundWithScoreAndSavedBest(int best, int shownBest)
    {
        // The run scores 1, so the shown and saved best is the larger of the seeded best and 1.
        // That gives 1 for a best of 0, and 5 for a best of 5.
        var h = Host.Run("game2", "420", "seed=3", "tap@30", "pref:best=" + best);
        Assert.Contains("frame 402: text overScore: 1", h.Log);
        Assert.Contains("frame 402: text bestScore: " + shownBest, h.Log);
        Assert.Equal(shownBest, PlayerPrefs.GetInt("best"));
        Assert.Contains("screen: ui gameOverMenu", h.Screen());
        Assert.Null(GameObject.Find("gameObje"));
        Assert.NotNull(GameObject.Find("gameTexture(Clone)"));
        Assert.False(Camera.main.GetComponent<followCamera>().enabled);
    }

    [Theory]
    [InlineData("right", 3, "back", 1, 0)]
    [InlineData("left", 2, "left", -1, 0)]
    [InlineData("forward", 1, "forward", 0, 1)]
    [InlineData("back", 0, "back", 0, -1)]
    public void NextPadGoesTheLastOnesWayAndNeverPointsBack(string last, int random, string name, int dx, int dz)
    {
        var h = Host.Run("game2", "40", "seed=3", "tap@30");
        // These three writes force the next spawn in the following frame, with a chosen last
        // direction and random value.
        Player.spawnedObje[2].name = last;
        Player.random = random;
        Player.spawnObjeState = true;
        h.Continue(1);
        Vector3 step = Player.spawnedObje[3].transform.position - Player.spawnedObje[2].transform.position;
        Assert.Equal(name, Player.spawnedObje[3].name);
        // Rounding to 3 decimals before Math.Sign keeps float noise from turning a zero step into
        // ±1. For example, after a right pad, random 3 yields a pad named back that still steps
        // along +x.
        Assert.Equal((dx, dz), (Math.Sign(Math.Round(step.x, 3)), Math.Sign(Math.Round(step.z, 3))));
    }

    [Fact]
    public void ShrinkStepMakesPadsSmallerAndCloser()
    {
        var h = Host.Run("game2", "40", "seed=3", "tap@30");
        // This is one short of spawnScaleRandom, so the forced spawn takes the shrink step, which
        // resets the counter to 0 and redraws the threshold within 6 to 8.
        Player.spawnScaleInt = Player.spawnScaleRandom - 1;
        Player.spawnObjeState = true;
        h.Continue(1);
        Assert.Equal(0.65f, Player.spawnScale, 4);
        Assert.Equal(1.6f, Player.minRan, 4);
        Assert.Equal(2.2f, Player.maxRan, 4);
        Assert.Equal(0, Player.spawnScaleInt);
        Assert.InRange(Player.spawnScaleRandom, 6, 8);
        Assert.Equal(0.65f, Player.spawnedObje[3].transform.localScale.x, 4);
        Assert.InRange(Vector3.Distance(Player.spawnedObje[3].transform.position, Player.spawnedObje[2].transform.position), 1.6f, 2.2f);
    }

    [Fact]
    public void PickedCoinAddsOneToTheStoresTotalCoins()
    {
        // With seed 3 these five tap frames lead the ball onto the coin, so TotalCoins goes from
        // the seeded 4 to 5.
        Host.Run("game2", "320", "seed=3", "pref:TotalCoins=4", "tap@30", "tap@228", "tap@263", "tap@290", "tap@308");
        Assert.Equal(5, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Null(GameObject.Find("coin"));
    }
}
