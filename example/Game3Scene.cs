using System.Collections.Generic;
using HopIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // HopIn: the ball (radius 0.3) waits at (-1, 1); each hop sets its velocity to (2.5, 7) under
    // gravity 1.5 x 9.81, so a tap every 56 frames keeps it between 1 and 2.6, 7/3 further on.
    // Circles stand 7 apart (three hops) from x 5, hoop at 2.15, their Under/Above triggers 0.7
    // apart (more than the ball) so the side it enters by is clear; each vertical line stands 2.2
    // past its circle. Floor lines at -3, one between each two circles, carry an acorn and a loop
    // trigger; the camera edge lies just above the view (orthographic size 6 around y 2).
    public static void Game3()
    {
        GameObject Put(string name, GameObject parent, float x, float y, bool asset = false)
        {
            GameObject go = asset ? Engine.Prefab(name, parent.transform) : new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.AddComponent<SpriteRenderer>();
            return go;
        }
        T Box<T>(GameObject go, float w, float h, bool trigger) where T : Collider2D
        {
            T c = go.AddComponent<T>();
            c.isTrigger = trigger;
            if (c is BoxCollider2D box) box.size = new Vector2(w, h);
            if (c is CircleCollider2D circle) circle.radius = w;
            return c;
        }

        GameObject manager = new GameObject("GameManager");
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 2, -10);
        Camera cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 6;
        MoveCamera moveCamera = camera.AddComponent<MoveCamera>();
        moveCamera.shakeIntensityValue = 0.3f;
        moveCamera.shakeDecayValue = 0.01f;
        Box<BoxCollider2D>(Put("CameraEdge", camera, 0, 6.5f), 20, 1, true);
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // Components in the order their Awakes need: GameManager.instance first, the player
        // (CharactersCtrl) before AudioManager, all before EventManager subscribes them.
        GameManager gm = manager.AddComponent<GameManager>();
        gm.mainCamera = camera;
        gm.hurtsEffect = Put("HurtsEffect", null, 0, 0);
        gm.hurtsEffect.AddComponent<Animator>();
        CharactersCtrl chars = manager.AddComponent<CharactersCtrl>();
        chars.charactersNames = new[] { "MovedEye", "Ball" };
        chars.charactersContainer = new GameObject("Characters");
        Looper looper = manager.AddComponent<Looper>();
        MenuManager menu = manager.AddComponent<MenuManager>();
        manager.AddComponent<AudioManager>();
        manager.AddComponent<ColorCtrl>().colors = new List<Color32> { new Color32(240, 90, 90, 255), new Color32(80, 160, 240, 255), new Color32(250, 200, 60, 255) };
        Parallax parallax = manager.AddComponent<Parallax>();
        parallax.speedClouds = 0.5f;
        parallax.speedMountains = 0.3f;
        manager.AddComponent<EventManager>();

        GameObject Character(GameObject body)
        {
            body.AddComponent<SpriteRenderer>();
            Box<CircleCollider2D>(body, 0.3f, 0, false);
            body.AddComponent<Rigidbody2D>().gravityScale = 1.5f;
            MovePlayer mover = body.AddComponent<MovePlayer>();
            mover.velocityX = 2.5f;
            mover.velocityY = 7f;
            body.AddComponent<Animator>();
            body.AddComponent<AudioSource>();
            return body;
        }
        GameObject movedEye = Engine.Prefab("MovedEye");
        Eye eye = Character(Engine.Prefab("Body", movedEye.transform)).AddComponent<Eye>();
        eye.enabled = false;
        eye.stepAngle = 45;
        eye.eyeContainer = Engine.Prefab("EyeContainer", movedEye.transform).transform;
        eye.eye = Put("Eye", eye.eyeContainer.gameObject, 0.1f, 0.05f, true).transform;
        eye.eyeIn = Put("EyeIn", eye.eye.gameObject, 0.03f, 0, true).transform;
        Engine.AddResource("Prefab/Characters/", movedEye);
        Engine.AddResource("Prefab/Characters/", Character(Engine.Prefab("Ball")));

        for (int i = 0; i < 4; i++)
        {
            float x = 5 + 7 * i;
            GameObject circle = Put("Circle", null, x, 2.15f);
            circle.AddComponent<Animator>();
            circle.AddComponent<Circle>();
            Put("СirclePartUp", circle, 0, 0.1f);
            GameObject down = Put("СirclePartDown", circle, 0, -0.1f);
            Box<BoxCollider2D>(down, 0.2f, 0.2f, false).offset = new Vector2(-1, 0);
            Box<BoxCollider2D>(down, 0.2f, 0.2f, false).offset = new Vector2(1, 0);
            Box<BoxCollider2D>(Put("AboveCircle", circle, 0, 0.55f), 1.6f, 0.4f, true);
            Box<BoxCollider2D>(Put("UnderCircle", circle, 0, -0.55f), 1.6f, 0.4f, true);
            Put("СircleForAnim", circle, 0, 0);
            looper.ListCircles.Add(circle.transform);

            GameObject vertical = Put("LineVertical", null, x + 2.2f, 2.15f);
            vertical.AddComponent<LineVertical>();
            Box<BoxCollider2D>(Put("LineVerticalUp", vertical, 0, 5), 0.2f, 10, false);
            Box<BoxCollider2D>(Put("LineVerticalDown", vertical, 0, -5), 0.2f, 10, false);
            looper.ListLinesVertical.Add(vertical.transform);

            GameObject line = Put("Line", null, x - 3.5f, -3);
            Box<BoxCollider2D>(line, 7, 0.2f, false);
            Box<BoxCollider2D>(Put("LoopColliderItems", line, 0, 5), 0.2f, 20, true);
            Box<CircleCollider2D>(Put("Acorn", line, 0, 4.5f), 0.3f, 0, true);
            looper.ListLines.Add(line.transform);
        }
        // Parallax reads a tile's width from its collider (mountains 10 x 1.5); three tiles a
        // kind, wide enough that each check recycles more than the ball has gone.
        parallax.clouds = new List<Transform>();
        parallax.mountains = new List<Transform>();
        for (int i = -1; i < 2; i++)
        {
            parallax.clouds.Add(Box<BoxCollider2D>(Put("Cloud", null, 10 * i, 6.5f), 10, 1, true).transform);
            GameObject mountain = Put("Mountain", null, 15 * i, -2);
            mountain.transform.localScale = new Vector3(1.5f, 1, 1);
            parallax.mountains.Add(Box<BoxCollider2D>(mountain, 10, 2, true).transform);
        }

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        Text Label(string name, GameObject parent, string text)
        {
            Text t = Child(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }
        menu.tapToJump = Label("tapToJump", canvas, "Tap to jump").gameObject;
        menu.backButton = Label("backButton", canvas, "Back").gameObject;
        menu.scoreText = Label("Score", canvas, "0");
        menu.gameOverMenu = Label("GameOverMenu", canvas, "Game over").gameObject;
        menu.gameOverScoreText = Label("GameOverScore", menu.gameOverMenu, "");
        menu.bestScoreText = Label("BestScore", menu.gameOverMenu, "");
        Label("Restart", menu.gameOverMenu, "Restart").gameObject.AddComponent<Button>().onClick.AddListener(menu.Restart);
        menu.gameOverMenu.SetActive(false);
    }
}
