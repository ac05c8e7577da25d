using LitJson;
using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// What the five ad formats share: the cache of one fetch of their AD_TYPE with its images, the
    /// show/hide state and its timing (Constants.TIME), impressions, clicks and the close control.
    /// Positions are in the standard resolution; guiMatrix scales it to the screen.
    /// </summary>
    abstract class Ad<T> : MonoBehaviour where T : Ad<T>
    {
        internal static T Instance;

        internal float standardResX = 960f;
        internal float standardResY = 640f;
        internal bool isAdShown;
        internal Rect adRect;

        protected Constants.AD_TYPE adType;
        protected string closeLabel = "Close";
        // The cached ads (one, or the list of the recommend ad); null until one is cached.
        protected JsonData ads;

        VoidTypeCallback hideCallback;
        float fetchedAt = float.MinValue;
        float shownAt;
        float hiddenAt = float.MinValue;

        internal Matrix4x4 guiMatrix
        {
            get { return Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.width / standardResX, Screen.height / standardResY, 1)); }
        }

        static float Now
        {
            get { return Time.realtimeSinceStartup; }
        }

        void Awake()
        {
            Instance = (T)this;
        }

        // Fetches one ad and saves its images; what is not in by CACHE_TIMEOUT is dropped. A new
        // fetch within MIN_INTERVAL of the last one is skipped.
        internal void Cache(BoolTypeCallback callback)
        {
            if (Now - fetchedAt < Constants.TIME["MIN_INTERVAL"])
            {
                Logger.Info(adType + " fetched less than " + Constants.TIME["MIN_INTERVAL"] + "s ago");
                return;
            }
            fetchedAt = Now;
            float deadline = Now + Constants.CACHE_TIMEOUT;
            Client.Fetch(adType, deadline, reply =>
            {
                JsonData fetched = reply != null ? JsonMapper.ToObject(reply)["ads"] : null;
                if (fetched == null || fetched.Count == 0)
                {
                    Cached(callback, null);
                    return;
                }
                int pending = fetched.Count;
                for (int i = 0; i < fetched.Count; i++)
                {
                    string imageUrl = (string)fetched[i]["image_url"];
                    MonoClient.Instance.AsyncDownload(imageUrl, imageUrl.Substring(imageUrl.LastIndexOf('/') + 1), saved =>
                    {
                        // One failed image drops the whole fetch.
                        if (pending > 0)
                        {
                            pending = saved ? pending - 1 : 0;
                            if (pending == 0)
                            {
                                Cached(callback, saved ? fetched : null);
                            }
                        }
                    }, Application.persistentDataPath + "/", deadline);
                }
            });
        }

        void Cached(BoolTypeCallback callback, JsonData fetched)
        {
            Logger.Debug(adType + (fetched != null ? " cached" : " not cached"));
            if (fetched != null)
            {
                ads = fetched;
            }
            if (callback != null)
            {
                callback(fetched != null);
            }
        }

        // Shows the cached ad and sends its impressions; not within HIDE seconds of the last hide.
        internal void Show(VoidTypeCallback hideCallback)
        {
            if (ads == null || isAdShown || Now - hiddenAt < Constants.TIME["HIDE"])
            {
                Logger.Info(adType + " not shown: not cached, already shown, or hidden less than " + Constants.TIME["HIDE"] + "s ago");
                return;
            }
            this.hideCallback = hideCallback;
            isAdShown = true;
            shownAt = Now;
            for (int i = 0; i < ads.Count; i++)
            {
                Client.Impression(adType, (string)ads[i]["ad_id"]);
            }
        }

        internal void Hide()
        {
            if (isAdShown)
            {
                isAdShown = false;
                hiddenAt = Now;
            }
        }

        // Draws the ad as a button that opens its link, and the close control once SHOW seconds
        // have passed.
        internal virtual void HandleOnGUI(int windowId)
        {
            if (GUILayout.Button((string)ads[0]["title"], GUILayout.Width(adRect.width)))
            {
                Click(ads[0]);
            }
            DrawClose();
        }

        protected void DrawClose()
        {
            if (Now - shownAt >= Constants.TIME["SHOW"] && GUILayout.Button(closeLabel))
            {
                Hide();
                if (hideCallback != null)
                {
                    hideCallback();
                }
            }
        }

        protected void Click(JsonData ad)
        {
            Client.Click(adType, (string)ad["ad_id"]);
            Application.OpenURL((string)ad["link_url"]);
        }
    }
}
