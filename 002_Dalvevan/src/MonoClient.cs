using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// Sends the SDK's requests with WWW, each in its own coroutine.
    /// </summary>
    class MonoClient : MonoBehaviour
    {
        internal static MonoClient Instance;

        void Awake()
        {
            Instance = this;
        }

        // done gets the finished WWW, or null when it failed or was not done by the deadline
        // (seconds on Time.realtimeSinceStartup).
        internal void Request(string url, float deadline, Action<WWW> done)
        {
            StartCoroutine(Send(url, deadline, done));
        }

        // Saves the file as path + filename; the callback tells whether it was saved.
        internal void AsyncDownload(string url, string filename, BoolTypeCallback callback, string path, float deadline = float.MaxValue)
        {
            Request(url, deadline, www =>
            {
                if (www != null)
                {
                    File.WriteAllBytes(path + filename, www.bytes);
                }
                if (callback != null)
                {
                    callback(www != null);
                }
            });
        }

        IEnumerator Send(string url, float deadline, Action<WWW> done)
        {
            WWW www = new WWW(url);
            while (!www.isDone && Time.realtimeSinceStartup < deadline)
            {
                yield return null;
            }
            bool ok = www.isDone && string.IsNullOrEmpty(www.error);
            if (!ok)
            {
                Logger.Info("Request failed: " + url + " " + (www.isDone ? www.error : "timed out"));
            }
            if (done != null)
            {
                done(ok ? www : null);
            }
        }
    }
}
