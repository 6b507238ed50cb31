/// <summary>
/// The game's title, shown by tapToPlay.
/// </summary>
public class gameManager
{
    public static string gameName = "Ball Splash";
}
