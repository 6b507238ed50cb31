/*
 * Checks the launcher scenes. PreLoad asks the Android side for UIType and later opens the
 * matching menu, while the menus show stored coins, load records and send each button to a scene
 * or an Android call. Android answers are injected as answer:name=value and read back from the
 * log.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LauncherTests
{
    static string Active => SceneManager.GetActiveScene().name;

    [Theory]
    [InlineData(1, "Mainmenu")]
    [InlineData(2, "Mainmenu1")]
    [InlineData(3, "PreLoad")]
    public void LoadingAsksTheUiTypeAtOnceAndOpensItsMenu3sLater(int answer, string scene)
    {
        var h = Host.Run("PreLoad", "180", "answer:UIType=" + answer);
        // The UIType call is the second log line and happens at frame 0. For answer 3 the expected
        // scene is PreLoad itself.
        Assert.Equal("frame 0: android: UIType() -> " + answer, h.Log[1]);
        Assert.Equal("PreLoad", Active);
        // This reaches frame 380, past the 3 s that take 180 frames at the stub's 60 frames per
        // second.
        h.Continue(200);
        Assert.Equal(scene, Active);
    }

    [Fact]
    public void MenuShowsCoinsLoadsRecordsAndChecksOnce()
    {
        var h = Host.Run("Mainmenu", "60", "pref:Coin=25", "pref:TheRecordNumber=0,0,3,0,0,0,0,0,0,0");
        Assert.Contains("frame 1: text CoinShowText: 25", h.Log);
        Assert.Equal(new[] { 0, 0, 3, 0, 0, 0, 0, 0, 0, 0 }, GlobalValue.TheRecordNumber);
        Assert.Single(h.Log, l => l.Contains("android: CheckAgain()"));
    }

    [Theory]
    [InlineData("BallShoot", "scene Gameplay loaded")]
    [InlineData("BallPass", "scene game3 loaded")]
    [InlineData("BallDownword", "Scene 'Main' couldn't be loaded because it has not been added to the build settings")]
    [InlineData("ProtectLovelyPet", "Scene 'scene' couldn't be loaded because it has not been added to the build settings")]
    [InlineData("SquareSprint", "Scene 'FKCC' couldn't be loaded because it has not been added to the build settings")]
    [InlineData("BallSplash", "scene game2 loaded")]
    [InlineData("ProtectBallon", "android: UIType() -> 1", "scene PreLoad loaded")]
    [InlineData("Cdkey", "android: Cdkey()")]
    public void ButtonsOpenTheirGameOrAskTheActivity(string button, params string[] lines)
    {
        // Buttons whose target scene is not in the build expect Unity's error for that scene
        // instead of a load.
        var h = Host.Run("Mainmenu1", "12", "click@10:" + button);
        foreach (string line in lines) Assert.Contains("frame 10: " + line, h.Log);
    }

    [Theory]
    [InlineData(1, 0, true)]
    [InlineData(1, 1, false)]
    [InlineData(0, 0, false)]
    public void Game4LockShowsAndAsksForReviewOnlyWhileCheckedAndRecord6Unset(int check, int record6, bool locked)
    {
        // Game4Lock shows only when CheckAgain answers 1 and the seventh record, at index 6, is 0.
        // In that case BallSplash asks for Comment(2) instead of opening game2.
        var h = Host.Run("Mainmenu", "5", "answer:CheckAgain=" + check, "pref:TheRecordNumber=0,0,0,0,0,0," + record6 + ",0,0,0");
        Assert.Equal(locked, h.Screen().Contains("screen: ui Game4Lock"));
        h.Continue(10, "click@10:BallSplash");
        Assert.Equal(locked, h.Log.Contains("frame 10: android: Comment(2)"));
        Assert.Equal(locked ? "Mainmenu" : "game2", Active);
    }
}
