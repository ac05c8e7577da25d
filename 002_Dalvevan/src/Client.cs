using System;
using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// Builds the API requests from Constants and the session, and sends them through MonoClient.
    /// </summary>
    static class Client
    {
        // A failed request hands an empty reply, which Session reads as FAILED.
        internal static void StartSession(string signature, StringTypeCallback callback)
        {
            Send("SESSION", "signature=" + Uri.EscapeDataString(signature), float.MaxValue, www => callback(www != null ? www.text : "{}"));
        }

        // The callback runs only when the server took the install.
        internal static void Install(StringTypeCallback callback, bool testing)
        {
            Send("INSTALL", "session_id=" + Session.sessionId + "&testing=" + (testing ? 1 : 0), float.MaxValue, www =>
            {
                if (www != null)
                {
                    callback(www.text);
                }
            });
        }

        // Hands the reply, or null when it failed or came after the deadline.
        internal static void Fetch(Constants.AD_TYPE type, float deadline, StringTypeCallback callback)
        {
            Send("FETCH", AdQuery(type), deadline, www => callback(www != null ? www.text : null));
        }

        internal static void Impression(Constants.AD_TYPE type, string adId)
        {
            Send("IMPRESSION", AdQuery(type) + "&ad_id=" + adId, float.MaxValue, null);
        }

        internal static void Click(Constants.AD_TYPE type, string adId)
        {
            Send("CLICK", AdQuery(type) + "&ad_id=" + adId, float.MaxValue, null);
        }

        static string AdQuery(Constants.AD_TYPE type)
        {
            return "session_id=" + Session.sessionId + "&ad_type=" + (int)type + "&testing=" + (Session.testingMode ? 1 : 0);
        }

        static void Send(string name, string query, float deadline, Action<WWW> done)
        {
            string url = Constants.apiUrl + Constants.URL[name] + "?sdk=" + Uri.EscapeDataString(Constants.SDK["PREFIX"] + Constants.SDK["VERSION"])
                + "&country=" + Uri.EscapeDataString(Device.GetCountry()) + "&bundle_version=" + Uri.EscapeDataString(Device.bundleVersion) + "&" + query;
            Logger.Debug("REQUEST: " + url);
            MonoClient.Instance.Request(url, deadline, done);
        }
    }
}
