using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    // BallSplash: pads at y -1 (box 1 high, top at -0.5), the character a sphere of radius 0.5
    // resting just above the first pad, so a landing is caught well above the -0.89 miss line.
    public static void Game2()
    {
        // The title waits with time stopped (the stand-in has no collision response to hold the
        // character on its pad); playerScript.Start sets the round's time scale.
        Time.timeScale = 0;

        GameObject Pad(GameObject pad)
        {
            pad.tag = "splash";
            pad.transform.rotation = Quaternion.Euler(-90f, -180f, 0f);
            pad.transform.localScale = new Vector3(0.7f, 0.7f, 1.5f);
            pad.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 2f / 3f);
            pad.AddComponent<Animator>().enabled = false;
            return pad;
        }
        GameObject Mark(string name)
        {
            GameObject mark = Engine.Prefab(name);
            mark.AddComponent<SpriteRenderer>();
            return mark;
        }
        GameObject coin = Engine.Prefab("coin");
        SphereCollider coinCollider = coin.AddComponent<SphereCollider>();
        coinCollider.radius = 0.5f;
        coinCollider.isTrigger = true;

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        tapToPlay tap = camera.AddComponent<tapToPlay>();
        tap.randomState = true;
        tap.sound = new AudioClip();
        followCamera follow = camera.AddComponent<followCamera>();
        follow.enabled = false;
        gameOver over = camera.AddComponent<gameOver>();
        camera.AddComponent<choseLevel>().colors = new[] { new Color(1f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 1f), new Color(1f, 0.8f, 0.2f), new Color(0.4f, 0.9f, 0.4f) };
        new GameObject("EventSystem").AddComponent<EventSystem>();

        GameObject player = new GameObject("gameObje");
        player.transform.position = new Vector3(0f, 0.05f, 0f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        playerScript ps = player.AddComponent<playerScript>();
        ps.enabled = false;
        ps.Splash = Pad(Engine.Prefab("Splash"));
        ps.splashTexture = Mark("splashTexture");
        ps.gameTexture = Mark("gameTexture");
        ps.coin = coin;
        ps.sounds = new[] { new AudioClip(), new AudioClip() };
        foreach (string name in new[] { "forward", "forward", "right" })
        {
            GameObject pad = Pad(new GameObject(name));
            pad.transform.position = new Vector3(0f, -1f, 2f * ps.spawnedObje.Count);
            ps.spawnedObje.Add(pad);
        }
        follow.gameObje = player;

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject mainMenu = Child("mainMenu", canvas);
        tap.gameName = Child("gameName", mainMenu).AddComponent<Text>();
        GameObject gameMenu = Child("gameMenu", canvas);
        ps.score = Child("score", gameMenu).AddComponent<Text>();
        ps.score.text = "0";
        GameObject gameOverMenu = Child("gameOverMenu", canvas);
        over.scoreText = Child("overScore", gameOverMenu).AddComponent<Text>();
        over.bestText = Child("bestScore", gameOverMenu).AddComponent<Text>();
        GameObject restart = Child("restart", gameOverMenu);
        restart.AddComponent<Button>().onClick.AddListener(() => SceneManager.LoadScene("game2"));
        Engine.SetScreenRect(restart, new Rect(260f, 300f, 200f, 100f));
        tap.backgame = Child("backgame", canvas);
        tap.backgame.AddComponent<Button>().onClick.AddListener(() => SceneManager.LoadScene("Mainmenu"));
        Engine.SetScreenRect(tap.backgame, new Rect(20f, 1140f, 120f, 120f));
        ps.gameMenu = gameMenu;
        ps.gameOverMenu = gameOverMenu;
    }
}
