using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static GameObject LauncherCamera()
    {
        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Service>();
        return cam;
    }

    public static void PreLoad()
    {
        LauncherCamera();
        new GameObject("Loading").AddComponent<LoadingUIType>();
    }

    public static void Mainmenu()
    {
        LauncherMenu();
    }

    public static void Mainmenu1()
    {
        LauncherMenu();
    }

    // Both menus hold the same objects; only their art differs.
    static void LauncherMenu()
    {
        LauncherCamera();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var menu = canvas.AddComponent<protectballonMainmenu>();
        GameObject Ui(string name) => Child(name, canvas);
        menu.CoinShowText = Ui("CoinShowText").AddComponent<Text>();
        menu.CoinAddBtn = Ui("CoinAddBtn").AddComponent<Button>();
        menu.Game4Lock = Ui("Game4Lock");
        menu.game1 = Ui("game1");
        menu.game2_1 = Ui("game2_1");
        menu.game2_2 = Ui("game2_2");
        menu.game3 = Ui("game3");
        menu.game4 = Ui("game4");
        menu.game5 = Ui("game5");
        menu.game6 = Ui("game6");
        Ui("BallShoot").AddComponent<Button>().onClick.AddListener(menu.BallShoot);
        Ui("BallPass").AddComponent<Button>().onClick.AddListener(menu.BallPass);
        Ui("BallDownword").AddComponent<Button>().onClick.AddListener(menu.BallDownword);
        Ui("ProtectLovelyPet").AddComponent<Button>().onClick.AddListener(menu.ProtectLovelyPet);
        Ui("ProtectBallon").AddComponent<Button>().onClick.AddListener(menu.ProtectBallon);
        Ui("SquareSprint").AddComponent<Button>().onClick.AddListener(menu.SquareSprint);
        Ui("BallSplash").AddComponent<Button>().onClick.AddListener(menu.BallSplash);
        Ui("Cdkey").AddComponent<Button>().onClick.AddListener(menu.Cdkey);
    }
}
