using UnityEngine;

/// <summary>
/// The scene files' stand-ins: one builder a scene, registered by name. The builders of each game
/// are in their own file.
/// </summary>
public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("PreLoad", PreLoad);
        Engine.RegisterScene("Mainmenu", Mainmenu);
        Engine.RegisterScene("Mainmenu1", Mainmenu1);
        Engine.RegisterScene("game2", Game2);
        Engine.RegisterScene("game3", Game3);
        Engine.RegisterScene("Gameplay", Gameplay);
        Engine.RegisterScene("Samples", Samples);
    }

    // The tween samples: a cube that moves, a cube that turns, and the info overlay.
    public static void Samples()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        GameObject moveCube = new GameObject("MoveSample");
        moveCube.transform.position = new Vector3(-2, 0, 0);
        moveCube.AddComponent<MoveSample>();
        GameObject rotateCube = new GameObject("RotateSample");
        rotateCube.transform.position = new Vector3(2, 0, 0);
        rotateCube.AddComponent<RotateSample>();
        new GameObject("SampleInfo").AddComponent<SampleInfo>();
    }

    // A UI object under its parent, as the scenes' canvases hold them.
    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }
}
