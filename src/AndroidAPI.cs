/*
 * Calls into Java through Unity's Android bridge: each method reads the current activity from
 * UnityPlayer, then either passes it with text and a file path to a Java share method or asks it
 * for the app's package name.
 */
using UnityEngine;
public class AndroidAPI : MonoBehaviour {
    public static void Share(string content, string filepath) {
        using (AndroidJavaClass shareSuper = new AndroidJavaClass("com.jaldavel.unity.ShareManager"))
        using (AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
            // The order must match the Java method's parameters: activity, then text, then path.
            object[] parms = new object[3] { currentActivity, content, filepath };
            shareSuper.CallStatic("share", parms);
        }
    }

    public static string getPackageName() {
        using (AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject getPackageName = activity.Call<AndroidJavaObject>("getPackageName")) {
            return getPackageName.Call<string>("toString");
        }
    }
}
