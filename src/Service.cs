using UnityEngine;

/// <summary>
/// Bridge to the app's Android activity (on the Main Camera). Its answers are kept in GlobalValue.
/// </summary>
public class Service : MonoBehaviour
{
    // True only inside the editor, which has no activity.
    public static bool UnityEditor = Application.isEditor;

    AndroidJavaObject Activity()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void CallUIType()
    {
        if (!UnityEditor)
        {
            GlobalValue.UITpyeAppear = Activity().Call<int>("UIType");
        }
    }

    public void CallCheckAgain()
    {
        if (!UnityEditor)
        {
            GlobalValue.CommentAppear = Activity().Call<int>("CheckAgain");
        }
    }

    public void CallCdkey()
    {
        if (!UnityEditor)
        {
            Activity().Call("Cdkey");
        }
    }

    public void CallComment(int index)
    {
        if (!UnityEditor)
        {
            Activity().Call("Comment", index);
        }
    }

    public void CallShowAds()
    {
        if (!UnityEditor)
        {
            Activity().Call("show_Inter_Ad");
        }
    }
}
