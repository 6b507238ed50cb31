using UnityEngine;

/// <summary>
/// Values the launcher shares between its scenes; the Android activity's answers land here.
/// </summary>
public class GlobalValue
{
    // The activity's UI type: 1 opens Mainmenu, 2 Mainmenu1.
    public static int UITpyeAppear;

    // 1 while the comment lock applies to game 4.
    public static int CommentAppear;

    // Ten saved records; index 6 unlocks game 4.
    public static int[] TheRecordNumber;
}
