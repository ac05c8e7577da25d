// Stand-in for the GA analytics plug-in (namespace GA): each event is logged, nothing is sent.
using UnityEngine;

namespace GA
{
    public static class API
    {
        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount, float x, float y, float z)
            {
                Log("Business", eventName + " " + amount + " " + currency, x, y, z);
            }
        }

        public static class Design
        {
            public static void NewEvent(string eventName, float eventValue, float x, float y, float z)
            {
                Log("Design", eventName + " " + eventValue, x, y, z);
            }
        }

        public static class Quality
        {
            public static void NewEvent(string eventName, string message, float x, float y, float z)
            {
                Log("Quality", eventName + " " + message, x, y, z);
            }
        }

        static void Log(string kind, string text, float x, float y, float z)
        {
            Debug.Log("GA " + kind + " event: " + text + " at (" + x + ", " + y + ", " + z + ")");
        }
    }
}
