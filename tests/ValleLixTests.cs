/*
 * Plays the Gameplay scene in its Endless, Gate and Timing modes, each started by clicking the
 * mode button at frame 10. Many tests drop pooled objects such as diamonds, powers or a stone onto
 * the player with Spawn, or move the player, then step one frame so the scripts react. The checks
 * read the score, coin and sound managers, tagged objects, the log and the screen listing.
 * GameManager.gameMode and mileStones are static members, read and written directly.
 */
using System.Linq;
using DranoVel;
using UnityEngine;
using ValleLix;
using Xunit;

public class ValleLixTests
{
    static GameManager Game => GameManager.Instance;
    static PlayerController Player => GameManager.Instance.playerController;

    /// <summary>
    /// The mode click at frame 10 is placed ahead of any other inputs.
    /// </summary>
    static Host Play(string mode, int frames, params string[] inputs) =>
        Host.Run(new[] { "Gameplay", frames.ToString(), "click@10:" + mode }.Concat(inputs).ToArray());

    // Takes an object from the pool, as the scripts do, and puts it there
    static GameObject Spawn(string name, Vector3 at)
    {
        GameObject g = ObjectPool.Instance.GetObjectForType(name, true);
        g.transform.position = at;
        return g;
    }

    /// <summary>
    /// A name filter applies only when one is given, and the tag "Untagged" finds effects and lines
    /// that carry no tag.
    /// </summary>
    static GameObject[] Tagged(string tag, string name = null) =>
        GameObject.FindGameObjectsWithTag(tag).Where(g => name == null || g.name == name).ToArray();

    [Fact]
    public void MenuShowsWhilePreparingAndEachModeButtonStartsItsMode()
    {
        // Without a mode click the game stays in Prepare, with the Endless button on screen.
        Host h = Host.Run("Gameplay", "5");
        Assert.Equal(GameState.Prepare, Game.GameState);
        Assert.Contains("screen: ui Endless", h.Screen());

        h = Play("Endless", 30);
        Assert.Equal(GameState.Playing, Game.GameState);
        Assert.DoesNotContain("screen: ui Menu", h.Screen());
        Assert.Contains(Tagged("Obstacle"), o => o.transform.position.x > Player.transform.position.x);

        Play("Gate", 30);
        Assert.Equal((int)Mode.Gate, GameManager.gameMode);
        // Gate mode places 1 to 3 sheets, each tagged Target, while Timing places a single boss.
        Assert.InRange(Game.SheetCount, 1, 3);
        Assert.Equal(Game.SheetCount, Tagged("Target").Length);

        Play("Timing", 30);
        Assert.Equal((int)Mode.Timing, GameManager.gameMode);
        Assert.Equal(1, Game.BossCount);
        Assert.Single(Tagged("Target", "Boss"));
    }

    [Fact]
    public void EndlessTapDashesToTheNextMarkScoresOneAndTheCameraFollows()
    {
        // The tap at 25 starts a dash that is still under way at frame 38. The score rises to 1
        // only at frame 39, when the player reaches x 2.33 and the next milestone lies ahead.
        Host h = Play("Endless", 38, "seed=3", "tap@25");
        Assert.True(Player.IsDash);
        Assert.Equal(0, ScoreManager.Instance.Score);
        h.Continue(1);
        Assert.Contains("frame 39: text Score: 1", h.Log);
        Assert.Equal(2.33f, Player.transform.position.x, 2);
        Assert.True(Player.MileStoneList[0] > Player.transform.position.x);
        Assert.Contains(Tagged("Obstacle"), o => o.transform.position.x > Player.transform.position.x);
        h.Continue(60);
        // After 60 more frames the camera has settled 1.7 to 2.3 ahead of the player.
        Assert.InRange(Camera.main.transform.position.x - Player.transform.position.x, 1.7f, 2.3f);
    }

    [Fact]
    public void DiamondsAddCoinsTimesTheMultiCoinPowerSavedAndShown()
    {
        Host h = Play("Endless", 20);
        // A diamond placed on the player is collected in the next frame, adding 1 coin that is
        // saved to TotalCoins.
        Spawn("Diamond", Player.transform.position);
        h.Continue(1);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCoins"));
        Spawn("CoinPower", Player.transform.position);
        h.Continue(1);
        Assert.Equal(2, Player.MultiCoin);
        // With CoinPower active MultiCoin is 2, so this diamond adds 2, making 1 + 2 = 3, shown at
        // frame 23.
        Spawn("Diamond", Player.transform.position);
        h.Continue(1);
        Assert.Equal(3, CoinManager.Instance.Coins);
        Assert.Equal(3, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Contains("frame 23: text Coins: 3", h.Log);
    }

    [Fact]
    public void SuperDashesThroughEightMarksUnharmed()
    {
        Host h = Play("Endless", 21, "tap@21");
        Spawn("SuperPower", Player.transform.position);
        h.Continue(1);
        Assert.True(Player.IsSuper);
        // This steps one frame at a time until super mode ends, at most 600 frames, and the player
        // must end alive with score 9.
        for (int i = 0; i < 600 && Player.IsSuper; i++)
            h.Continue(1);
        Assert.False(Player.IsDie);
        Assert.Equal(9, ScoreManager.Instance.Score);
    }

    // The menu keeps the player bouncing in place, so the timed powers run their full time
    [Fact]
    public void SlowGlassesAndMagnetPowersDoTheirJobForTheirDuration()
    {
        Host h = Host.Run("Gameplay", "5");
        // The mode is set by hand, with no mode button clicked, while the menu is still up.
        GameManager.gameMode = (int)Mode.Endless;
        Spawn("SlowPower", Player.transform.position);
        Spawn("GlassesPower", Player.transform.position);
        h.Continue(1);
        // SlowPower halves timeScale, which the stub's Time multiplies into deltaTime, so each
        // frame carries half the game time.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(Player.IsGlasses);
        GameObject line = Tagged("Untagged", "GlassesLine").Single();
        h.Continue(1);
        // The glasses line stays 0.5 above the player.
        Assert.Equal(Player.transform.position.y + 0.5f, line.transform.position.y, 3);
        // both last 5 s of game time, which the slow power makes 10 s
        h.Continue(590);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(line.activeSelf);
        h.Continue(20);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Player.IsGlasses);
        Assert.False(line.activeSelf);

        Vector3 beside = new Vector3(2, 0, 0);
        GameObject diamond = Spawn("Diamond", Player.transform.position + beside);
        h.Continue(30);
        Assert.True(diamond.activeSelf);
        // Two units to the side, the diamond was not collected in 30 frames. It is put back there
        // so that only the magnet can pull it in within 90.
        diamond.transform.position = Player.transform.position + beside;
        Spawn("MagnetPower", Player.transform.position);
        h.Continue(90);
        Assert.True(Player.IsMagnet);
        Assert.False(diamond.activeSelf);
        Assert.Equal(1, CoinManager.Instance.Coins);
    }

    [Fact]
    public void GateSheetsTakeHitsForTwoPointsDropDiamondsAndComeAgainWhenAllAreBroken()
    {
        // Each sheet hit scores 2, so 2 at frame 49 and 8 at frame 120 mean one hit and four hits.
        Host h = Play("Gate", 120, "seed=8", "tap@41", "tap@57", "tap@75", "tap@113");
        Assert.Contains("frame 49: text Score: 2", h.Log);
        Assert.Contains("frame 120: text Score: 8", h.Log);
        Assert.NotEmpty(Tagged("Untagged", "SheetEfx"));
        // all broken: the new sheets wait above the screen before they fall in
        Assert.Equal(3, Game.SheetCount);
        // The new sheets wait at y 7.5.
        Assert.Equal(3, Tagged("Target").Count(s => s.transform.position.y == 7.5f));
        // the diamond a broken sheet dropped falls and follows the player
        h.Continue(20);
        // Twenty frames later the dropped diamond has reached the player, and Coins shows 1 at
        // frame 137.
        Assert.Contains("frame 137: text Coins: 1", h.Log);
    }

    [Fact]
    public void TimingBossBacksOffEachHitAndDropsDiamondsAtZeroHitPoints()
    {
        Host h = Play("Timing", 90, "seed=1", "tap@79", "tap@95", "tap@149", "tap@165", "tap@212", "tap@228", "tap@245", "tap@271");
        Transform boss = Tagged("Target", "Boss").Single().transform;
        float x = boss.position.x;
        h.Continue(20);
        Assert.Contains("frame 91: text Score: 2", h.Log);
        // Each boss hit scores 2 and pushes the boss to larger x, so the score of 10 at frame 277
        // means five hits.
        Assert.True(boss.position.x > x);
        h.Continue(167);
        Assert.Contains("frame 277: text Score: 10", h.Log);
        // This steps up to 30 frames until the beaten boss's diamonds appear. Between 3 and 5
        // drop, and BossCount stays 1.
        for (int i = 0; i < 30 && Tagged("Diamond").Length == 0; i++)
            h.Continue(1);
        Assert.InRange(Tagged("Diamond").Length, 3, 5);
        Assert.Equal(1, Game.BossCount);
    }

    [Fact]
    public void DeathEndsTheGameAndRestartStartsTheSameModeAtOnce()
    {
        Host h = Play("Gate", 130, "seed=2", "tap@47", "tap@63", "tap@79", "tap@101", "tap@121");
        // A Stone on the player kills it in the next frame, stopping the music, playing the
        // game-over sound and asking for an ad.
        Spawn("Stone", Player.transform.position);
        h.Continue(1);
        Assert.True(Player.IsDie);
        Assert.Equal(GameState.GameOver, Game.GameState);
        Assert.False(SoundManager.Instance.music.isPlaying);
        Assert.Equal(SoundManager.Instance.gameOver, SoundManager.Instance.effects.lastPlayed);
        Assert.Contains("frame 131: android: show_Inter_Ad()", h.Log);
        Assert.Contains("screen: ui FinalScore \"8\"", h.Screen());
        Assert.Contains("screen: ui BestScore \"8\"", h.Screen());

        // Restart at frame 140 reloads Gameplay after frame 0 and puts the same Gate mode straight
        // into Playing with no menu, keeping HighScore at 8.
        h.Continue(12, "click@140:Restart");
        Assert.Contains(h.Log, l => l.EndsWith("scene Gameplay loaded") && !l.StartsWith("frame 0"));
        Assert.Equal((int)Mode.Gate, GameManager.gameMode);
        Assert.Equal(GameState.Playing, Game.GameState);
        Assert.DoesNotContain("screen: ui Menu", h.Screen());
        Assert.Equal(8, ScoreManager.Instance.HighScore);
    }

    [Fact]
    public void ChoosingACharacterSavesItAndSetsTheTrailAndAnimation()
    {
        // Character2 is saved as index 2, turns the trail red fading to alpha 0, and sets the
        // animator state of that name.
        Host.Run("Gameplay", "30", "click@20:Character2");
        Assert.Equal(2, PlayerPrefs.GetInt(CharacterManager.CURRENT_CHARACTER_KEY));
        TrailRenderer trail = Player.GetComponentInChildren<TrailRenderer>();
        Assert.Equal(new Color(1, 0, 0, 1), trail.startColor);
        Assert.Equal(new Color(1, 0, 0, 0), trail.endColor);
        Assert.Equal("Character2", Player.GetComponent<Animator>().state);
    }

    [Fact]
    public void BackKeyShowsTheExitConfirmationNoClosesYesQuits()
    {
        // Escape opens a GUILayout dialog, which the stub lists as "screen: gui" lines. No clears
        // it, and Yes after another Escape calls Application.Quit, which logs quit.
        Host h = Host.Run("Gameplay", "35", "key@30:Escape");
        Assert.Contains("screen: gui label: Exit Game", h.Screen());
        Assert.Contains("screen: gui button: Yes", h.Screen());
        h.Continue(10, "click@40:No");
        Assert.DoesNotContain(h.Screen(), l => l.StartsWith("screen: gui"));
        h.Continue(20, "key@50:Escape", "click@55:Yes");
        Assert.Contains("frame 55: quit", h.Log);
    }

    // Each new group stands 4 or 5 past the last; a diamond in its free gap clears its still obstacles
    [Fact]
    public void ObstacleGroupsLeaveAFreeGapForTheDiamond()
    {
        Host h = Play("Endless", 11);
        Game.coinFrequency = 1;
        for (int i = 0; i < 40; i++)
        {
            float last = GameManager.mileStones;
            // Placing the player at the latest milestone's x makes the next group appear within
            // one frame, and the loop repeats this for 40 groups.
            Player.transform.position = new Vector3(last, -50, 0);
            h.Continue(1);
            float x = GameManager.mileStones;
            Assert.Contains((float)System.Math.Round(x - last, 3), new[] { 4f, 5f });
            // The player's newest mark lies 1.2 past the group's x.
            Assert.Equal(x + 1.2f, Player.MileStoneList.Last(), 3);
            float y = Tagged("Diamond").Single(d => d.transform.position.x == x).transform.position.y;
            foreach (GameObject o in Tagged("Obstacle").Where(o => o.transform.position.x == x && o.GetComponent<ObstacleController>()))
            {
                BoxCollider2D b = o.GetComponent<BoxCollider2D>();
                // This is the collider's lower edge in world y: position plus offset minus half
                // the height. For example, y 1, offset 0 and height 2 give a bottom at 0 and a top
                // at 2, and the diamond must lie outside that span.
                float bottom = o.transform.position.y + b.offset.y - b.size.y / 2;
                Assert.True(y < bottom || y > bottom + b.size.y, o.name + " at " + o.transform.position.y + " blocks " + y);
            }
        }
    }

    [Fact]
    public void NoPowerUpIsPlacedWhileTheCapIsReached()
    {
        Host h = Play("Endless", 11);
        Game.coinFrequency = 0;
        Game.powerUpFrequency = 1;
        // With coins off and powerUpFrequency 1, the loop runs once with count at powerMax and
        // once at powerMax - 1.
        for (int count = Game.powerMax; count >= Game.powerMax - 1; count--)
        {
            Game.PowerCount = count;
            Player.transform.position = new Vector3(GameManager.mileStones, -50, 0);
            h.Continue(1);
            // At the cap nothing is placed. One below the cap, a single power-up brings the count
            // back to powerMax, so exactly one PowerUp exists at the end.
            Assert.Equal(Game.powerMax, Game.PowerCount);
        }
        Assert.Single(Tagged("PowerUp"));
    }

    // A sheet shows its hit points as its sprite; it breaks at the last hit, a boss at its level's
    [Fact]
    public void SheetsAndBossesBreakAfterTheirHitPoints()
    {
        Host h = Play("Gate", 60);
        foreach (GameObject target in Tagged("Target"))
        {
            // Substring(5) drops the first five characters of the sprite name and parses the rest
            // as the hit count, so "xxxxx3" gives 3.
            int hp = int.Parse(target.GetComponent<SpriteRenderer>().sprite.name.Substring(5));
            for (int hit = 1; hit <= hp; hit++)
            {
                Assert.True(Player.TargetList.Contains(target.transform));
                Player.transform.position = target.transform.position;
                h.Continue(1);
                // Each hit is one frame on the target, then one frame away at (-2.5, -50), so that
                // the next overlap counts as a new hit.
                Player.transform.position = new Vector3(-2.5f, -50, 0);
                h.Continue(1);
            }
            Assert.False(Player.TargetList.Contains(target.transform));
        }

        h = Play("Timing", 60);
        Transform boss = Tagged("Target", "Boss").Single().transform;
        // Sprite boss1 means 3 hit points and any other boss sprite means 5. At 2 points a hit the
        // score ends at 6 or 10.
        int bossHp = boss.GetComponent<SpriteRenderer>().sprite.name == "boss1" ? 3 : 5;
        for (int hit = 1; hit <= bossHp; hit++)
        {
            Assert.True(Player.TargetList.Contains(boss));
            Player.transform.position = boss.position;
            h.Continue(1);
            Player.transform.position = new Vector3(-2.5f, -50, 0);
            h.Continue(1);
        }
        Assert.False(Player.TargetList.Contains(boss));
        Assert.Equal(2 * bossHp, ScoreManager.Instance.Score);
    }

    [Fact]
    public void CoinStoreAddsRemovesResetsAndIsKeptAcrossSceneLoads()
    {
        Host h = Host.Run("Gameplay", "5", "pref:TotalCoins=5");
        CoinManager store = CoinManager.Instance;
        Assert.Equal(5, store.Coins);
        int shown = 0;
        System.Action<int> listener = c => shown = c;
        CoinManager.CoinsUpdated += listener;
        store.AddCoins(3);
        Assert.Equal(8, shown);
        // RemoveCoins goes below zero here, 8 - 10 = -2, and saves that value.
        store.RemoveCoins(10);
        Assert.Equal(-2, store.Coins);
        Assert.Equal(-2, PlayerPrefs.GetInt("TotalCoins"));
        CoinManager.CoinsUpdated -= listener;
        PlayerPrefs.SetInt("TotalCoins", 7);
        // Reset rereads TotalCoins from PlayerPrefs, which here is 7.
        store.Reset();
        Assert.Equal(7, store.Coins);

        UnityEngine.SceneManagement.SceneManager.LoadScene("Gameplay");
        h.Continue(2);
        // After the reload the same CoinManager instance is still live, since Unity's bool
        // conversion is true only for an object not destroyed, and Find returns its GameObject.
        Assert.Same(store, CoinManager.Instance);
        Assert.True(store);
        Assert.Same(store.gameObject, GameObject.Find("CoinManager"));
    }
}
