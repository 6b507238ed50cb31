/*
 * Plays the game3 scene through Host with taps, keys, clicks and prefs. It then checks scoring,
 * the Looper's recycling of circles and lines, the Eye component, game over and restart. Play
 * builds the arguments for a steady rhythm of taps, and Scores pulls the Score values out of the
 * log so that runs can be compared as sequences. Later steps of a test go on from where the
 * earlier ones stopped via Continue, so the order of checks within a test matters.
 */
using System.Collections.Generic;
using System.Linq;
using HopIn;
using UnityEngine;
using Xunit;

public class HopInTests
{
    // A tap every 56 frames from frame 20: each third hop meets a circle rising (3), with an
    // acorn (1) between circles; stopping lets the ball fall onto a floor line.
    static string[] Play(string frames, int lastTap, params string[] more) =>
        new[] { "game3", frames }.Concat(Enumerable.Range(0, (lastTap - 20) / 56 + 1).Select(i => "tap@" + (20 + 56 * i))).Concat(more).ToArray();

    /// <summary>
    /// This keeps log lines containing ": text Score: " and reads the frame number from the second
    /// word, so "frame 146:" gives 146. Lines at or before after are dropped, and the last word of
    /// each remaining line is parsed as the score.
    /// </summary>
    static List<int> Scores(Host h, int after = 0) => h.Log.Where(l => l.Contains(": text Score: ") && int.Parse(l.Split(' ')[1].TrimEnd(':')) > after)
        .Select(l => int.Parse(l.Substring(l.LastIndexOf(' ') + 1))).ToList();

    /// <summary>
    /// This is resolved through GameManager.instance on each use, so it follows restarts and new
    /// runs.
    /// </summary>
    static Eye PlayerEye => GameManager.instance.Player.GetComponent<Eye>();

    [Fact]
    public void FirstRunPlaysMovedEyeBodyElseTheSavedCharacterAlone()
    {
        // With no SelectedCharacter pref, the player is the Body child of MovedEye, and the run
        // saves that choice along with IsEarnedMovedEye.
        Host.Run("game3", "2");
        GameObject player = GameManager.instance.Player;
        Assert.Equal("Body", player.name);
        Assert.Equal("MovedEye", player.transform.parent.name);
        Assert.True(PlayerEye.enabled);
        Assert.Equal("MovedEye", PlayerPrefs.GetString("SelectedCharacter"));
        Assert.True(PlayerPrefsX.GetBool("IsEarnedMovedEye"));

        // With SelectedCharacter set to Ball, the Ball object itself is the player and no MovedEye
        // object exists.
        Host.Run("game3", "2", "pref:SelectedCharacter=Ball");
        Assert.Equal("Ball", GameManager.instance.Player.name);
        Assert.Null(GameObject.Find("MovedEye"));
        Assert.True(PlayerPrefsX.GetBool("IsEarnedBall"));
    }

    [Fact]
    public void HopsCarryTheBallThroughCirclesScoringAcornsAndLoopingTheLevel()
    {
        // The Space key at frame 20 makes the first hop. The body stops being kinematic and gets
        // velocity (2.5, 7), and the tap hint and back button hide.
        Host h = Host.Run("game3", "20", "key@20:Space");
        GameObject ball = GameManager.instance.Player;
        Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
        Assert.False(body.isKinematic);
        Assert.Equal(new Vector2(2.5f, 7f), body.velocity);
        Assert.False(MenuManager.instance.tapToJump.activeSelf);
        Assert.False(MenuManager.instance.backButton.activeSelf);
        Assert.False(PlayerEye.eyeContainer.gameObject.activeSelf); // blink

        h.Continue(10);
        Assert.True(PlayerEye.eyeContainer.gameObject.activeSelf);
        // The D key at frame 76 also hops, and the next assertion expects the same (2.5, 7)
        // whatever speed the ball had been falling at.
        h.Continue(46, "key@76:D");
        Assert.Equal(new Vector2(2.5f, 7f), body.velocity); // same arc, whatever the fall
        Assert.NotEqual(0f, ball.transform.eulerAngles.z); // tilted

        // The first circle (x 5) is crossed from below at frame 146.
        h.Continue(70, "tap@132");
        Looper looper = GameManager.instance.GetComponent<Looper>();
        Transform circle = looper.ListCircles[0];
        Assert.Equal(new List<int> { 1, 4 }, Scores(h));
        Assert.True(circle.GetComponent<Animator>().GetBool("IsToTransparent"));
        Assert.True(looper.ListLinesVertical[0].GetComponent<LineVertical>().CanMoveAway);
        Assert.Equal(Vector2.zero, (Vector2)PlayerEye.eye.localPosition); // centred in the circle
        Assert.Equal(1, PlayerPrefs.GetInt("acorns"));

        Transform camera = Camera.main.transform;
        // Play("0", 990) yields 18 taps from 20 to 972, and Skip(5) drops the scene, the frame
        // count and the taps at 20, 76 and 132. The run then goes on to frame 1000.
        h.Continue(1000 - Engine.Frame, Play("0", 990).Skip(5).ToArray());
        // Each acorn adds 1 and each circle adds 3, giving 1, 4, 5, 8 and so on up to 24 after six
        // circles and six acorns.
        Assert.Equal(new List<int> { 1, 4, 5, 8, 9, 12, 13, 16, 17, 20, 21, 24 }, Scores(h));
        Assert.Equal(6, PlayerPrefs.GetInt("acorns"));
        // ListCircles[0] started at x 5, so its position past 26 shows the looper moved it ahead.
        Assert.True(circle.position.x > 26); // went ahead of the foremost
        Assert.True(looper.ListLines.All(l => l.position.x > ball.transform.position.x - 15));
        Assert.Equal(ball.transform.position.x + 1, camera.position.x, 3);
        Parallax parallax = GameManager.instance.GetComponent<Parallax>();
        Assert.True(parallax.clouds.Max(c => c.position.x) > 30);
        Assert.True(parallax.mountains.Max(m => m.position.x) > 30);
        Assert.NotEqual(0f, PlayerEye.eyeContainer.eulerAngles.z); // turned by the hops

        // Circle 3, crossed at frame 649, took its own colour; crossing it again paints all.
        Color Down(Transform c) => c.Find("СirclePartDown").GetComponent<SpriteRenderer>().color;
        Transform painted = looper.ListCircles[3];
        // Before the second crossing exactly one circle differs from generalColor, and it is the
        // one at index 3.
        Assert.Equal(new Color[] { Down(painted) }, looper.ListCircles.Select(Down).Where(c => c != GameManager.instance.generalColor));
        // Six more taps, 56 frames apart from 1028, bring the ball through the painted circle
        // again. After that generalColor takes its colour and every circle matches it.
        h.Continue(320, "tap@1028", "tap@1084", "tap@1140", "tap@1196", "tap@1252", "tap@1308");
        Assert.Equal((Color32)Down(painted), GameManager.instance.generalColor);
        Assert.All(looper.ListCircles, c => Assert.Equal(Down(painted), Down(c)));
        Assert.DoesNotContain(h.Log, l => l.Contains("exception"));
    }

    [Fact]
    public void ALineOrTheCameraEdgeEndsTheRoundWithMenuBestAndAd()
    {
        // Play("495", 412) gives (412 - 20) / 56 + 1 = 8 taps, at frames 20, 76, and so on up to
        // 412.
        Host h = Host.Run(Play("495", 412));
        Assert.Contains(h.Log, l => l.EndsWith("text GameOverScore: 9"));
        Assert.Contains("frame 491: text BestScore: 9", h.Log);
        Assert.Contains("frame 491: android: show_Inter_Ad()", h.Log);
        Assert.Equal(9, PlayerPrefs.GetInt("BestScore"));
        Assert.True(GameObject.Find("GameOverMenu").activeSelf);
        GameManager gm = GameManager.instance;
        Assert.True(gm.hurtsEffect.GetComponent<SpriteRenderer>().enabled);
        Assert.True(gm.hurtsEffect.GetComponent<Animator>().GetBool("IsHurt"));
        Assert.NotEqual(2f, Camera.main.transform.position.y, 2);
        Assert.True(gm.GetComponent<Looper>().ListCircles.All(c => c.GetComponent<Animator>().GetBool("IsScaleDown")));
        Assert.False(PlayerEye.eyeContainer.gameObject.activeSelf);

        // Hopping too often carries the ball out of the top of the view.
        h = Host.Run(new[] { "game3", "200" }.Concat(Enumerable.Range(2, 12).Select(i => "tap@" + 10 * i)).ToArray());
        Assert.True(GameManager.instance.IsGameOver);
        Assert.Contains(h.Log, l => l.EndsWith("android: show_Inter_Ad()"));
    }

    [Fact]
    public void RestartPutsEverythingBackAndASecondRoundScores()
    {
        // The same eight taps end the first round, and the click on Restart at frame 900 resets
        // it.
        Host h = Host.Run(Play("900", 412, "click@900:Restart"));
        GameManager gm = GameManager.instance;
        Transform ball = gm.Player.transform, camera = Camera.main.transform;
        Assert.Equal("frame 900: text Score: 0", h.Log.Last());
        Assert.False(gm.IsGameOver);
        Assert.Null(GameObject.Find("GameOverMenu"));
        Assert.True(MenuManager.instance.tapToJump.activeSelf);
        Assert.True(ball.GetComponent<Rigidbody2D>().isKinematic);
        // After restart the ball again sits one unit left of the camera, and the circles are back
        // at 5, 12, 19 and 26 relative to it, 7 apart.
        Assert.Equal(camera.position.x - 1, ball.position.x, 3);
        Assert.True(Camera.main.GetComponent<MoveCamera>().enabled);
        Assert.True(PlayerEye.eyeContainer.gameObject.activeSelf);
        Looper looper = gm.GetComponent<Looper>();
        Assert.Equal(new[] { 5f, 12f, 19f, 26f }, looper.ListCircles.Select(c => (float)System.Math.Round(c.position.x - camera.position.x, 3)));
        Assert.All(looper.ListCircles, c => Assert.False(c.GetComponent<Animator>().GetBool("IsScaleDown")));

        // Six taps from frame 920 repeat the first round's rhythm. Scores(h, 900) counts only
        // scores logged after frame 900.
        h.Continue(320, Enumerable.Range(0, 6).Select(i => "tap@" + (920 + 56 * i)).ToArray());
        Assert.Equal(new List<int> { 1, 4, 5, 8 }, Scores(h, 900));
    }

    [Fact]
    public void CrossingFromBelowScoresThreeFromAboveTwo()
    {
        Host h = Host.Run("game3", "150", "tap@20", "tap@76", "tap@132");
        Assert.Equal(new List<int> { 1, 4 }, Scores(h));
        // Moving the third tap from 132 to 109 makes the ball cross the circle from above, scoring
        // 2 instead of 3, so the log reads 1 then 3.
        h = Host.Run("game3", "180", "tap@20", "tap@76", "tap@109");
        Assert.Equal(new List<int> { 1, 3 }, Scores(h));
    }

    [Fact]
    public void LoopMovesTheRearmostCircleOneStepPastTheForemost()
    {
        Host.Run(Play("420", 412));
        Looper looper = GameManager.instance.GetComponent<Looper>();
        // After eight taps and 420 frames the first circle has moved from x 5 to 33, one 7-unit
        // step past the foremost at 26.
        Assert.Equal(new[] { 33f, 12f, 19f, 26f }, looper.ListCircles.Select(c => c.position.x));
        // DefineLastFirst returns the rearmost then the foremost circle, which here are
        // ListCircles[1] at 12 and ListCircles[0] at 33.
        Transform[] lastFirst = looper.DefineLastFirst(looper.ListCircles);
        Assert.Same(looper.ListCircles[1], lastFirst[0]);
        Assert.Same(looper.ListCircles[0], lastFirst[1]);
    }

    [Fact]
    public void EyeHandlersAreSubscribedOnlyForMovedEye()
    {
        // A single tap at 20 lets the ball reach game over before frame 200, which closes the eye,
        // and Restart opens it again.
        Host h = Host.Run("game3", "200", "tap@20");
        Assert.False(PlayerEye.eyeContainer.gameObject.activeSelf); // closed at game over
        h.Continue(1, "click@201:Restart");
        Assert.True(PlayerEye.eyeContainer.gameObject.activeSelf);

        // Without an eye no handler reaches for one.
        h = Host.Run("game3", "200", "tap@20", "pref:SelectedCharacter=Ball", "click@199:Restart");
        Assert.Contains(h.Log, l => l.EndsWith("android: show_Inter_Ad()"));
        Assert.DoesNotContain(h.Log, l => l.Contains("exception"));
    }
}
