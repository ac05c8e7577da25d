/*
 * Returns the device's country code. On Android it asks a Java plugin object, fetched once and
 * cached in a static field that every instance shares. On other platforms it returns the fixed
 * code "XX".
 */
using UnityEngine;

public class GetCountry
{
    private static AndroidJavaObject _dalvevanPlugin;

    public string GetCountryCode()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (_dalvevanPlugin == null)
            {
                // The class wrapper is disposed after the lookup, and only the returned instance
                // object is kept for later calls.
                using (var dalvevanPlugin = new AndroidJavaClass("net.topfuncoolgames.dalvevan.Dalvevan")) 
				{
                    _dalvevanPlugin = dalvevanPlugin.CallStatic<AndroidJavaObject>("instance");
                }
            }

            return _dalvevanPlugin.Call<string>("getDeviceCountry");
        }

        else
        {
            return "XX";
        }
    }
}
