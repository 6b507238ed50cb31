using UnityEngine;

/// <summary>
/// Bridge to the app's Android activity (on the Main Camera). Its answers are kept in GlobalValue.
/// </summary>
public class Service : MonoBehaviour
{
    // True only inside the editor, which has no activity.
    public static bool UnityEditor = Application.isEditor;

    // The caller releases the activity object it gets.
    AndroidJavaObject Activity()
    {
        using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void CallUIType()
    {
        if (!UnityEditor)
        {
            using AndroidJavaObject activity = Activity();
            GlobalValue.UITpyeAppear = activity.Call<int>("UIType");
        }
    }

    public void CallCheckAgain()
    {
        if (!UnityEditor)
        {
            using AndroidJavaObject activity = Activity();
            GlobalValue.CommentAppear = activity.Call<int>("CheckAgain");
        }
    }

    public void CallCdkey()
    {
        if (!UnityEditor)
        {
            using AndroidJavaObject activity = Activity();
            activity.Call("Cdkey");
        }
    }

    public void CallComment(int index)
    {
        if (!UnityEditor)
        {
            using AndroidJavaObject activity = Activity();
            activity.Call("Comment", index);
        }
    }

    public void CallShowAds()
    {
        if (!UnityEditor)
        {
            using AndroidJavaObject activity = Activity();
            activity.Call("show_Inter_Ad");
        }
    }
}
