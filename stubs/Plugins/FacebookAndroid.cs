// Stand-in for the Facebook plug-in for Android: a sign-in service that never signs in; calls are logged.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
    public static void loginWithReadPermissions(string[] permissions)
    {
        Debug.Log("FacebookAndroid: login asked for " + string.Join(", ", permissions) + "; not signed in");
    }

    public static void logout() { Debug.Log("FacebookAndroid: logout"); }

    public static bool isSessionValid() { return false; }

    public static void showDialog(string dialogType, Dictionary<string, string> parameters)
    {
        Debug.Log("FacebookAndroid: dialog " + dialogType + " not shown (not signed in)");
    }
}
