using System;
using System.IO;
using UnityEngine;

namespace Dalvevan
{
    public enum IconPosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum LOGGER_LEVEL
    {
        NONE = 0,       // Disable logging
        RELEASE = 1,    // Don't display <debug> level logs
        INFO = 2,
        DEBUG = 3
    }

    /// <summary>
    /// Dalvevan manager.
    /// Uses composition pattern to use each different ad managers
    /// </summary>
    [AddComponentMenu("Dalvevan/Dalvevan Manager")]
    public class DalvevanManager : MonoBehaviour
    {
        // Singleton instance
        private static DalvevanManager instance;
        public static DalvevanManager Instance
        {
            get
            {
                return instance;
            }
            private set
            {
                instance = value;
            }
        }
        // OnGUI usage
        Rect screenRect;

        /// <summary>
        /// Awake setup.
        /// Initializes all components belonging to Dalvevan
        /// </summary>
        void Awake()
        {
            // A duplicate only destroys this component, not its GameObject, and adds no ad components.
            if (Instance != null && Instance != this)
            {
                Destroy(this);
                return;
            }
            else
            {
                Instance = this;
            }

            // Ad Managers
            gameObject.AddComponent<MonoClient>();
            // Each ad component is expected to set its own Instance; StartSession and OnGUI
            // dereference those singletons.
            gameObject.AddComponent<FullpageAd>();
            gameObject.AddComponent<MediumAd>();
            gameObject.AddComponent<NormalAd>();
            gameObject.AddComponent<IconAd>();
            gameObject.AddComponent<RecommendAd>();
        }

        // Setter for country code
        public void SetCountry(string countryCode)
        {
            Constants.countryCode = countryCode;
        }

        /// <summary>
        /// Starts a session for a specific ios and android signatures
        /// </summary>
        /// <param name="iPhoneSignature">I phone signature.</param>
        /// <param name="androidSignature">Android signature.</param>
        /// <param name="callback">User facing callback.</param>
        public void StartSession(string iPhoneSignature, string androidSignature, Dalvevan.SessionCallback callback)
        {
            // used for render across devices
            screenRect = new Rect(0, 0, FullpageAd.Instance.standardResX, FullpageAd.Instance.standardResY);

            // Every platform other than iPhone, including the editor, uses the Android signature.
            string signature = null;

            // select correct signature
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                signature = iPhoneSignature;
            }
            else
            {
                // check if country set
                if (Constants.countryCode == "XX" && !Application.isEditor)
                {
                    Logger.Debug("No country set yet. Please use the GetCountry script to set the country");
                }
                signature = androidSignature;
            }

            // Empty input fails immediately with FAILED and sends no request or downloads.
            if (signature == null || signature == string.Empty)
            {
                Logger.Info("No signature given");
                if (callback != null)
                {
                    callback(SessionStartResult.FAILED);
                }
                return;
            }

            Session.StartSession(signature, callback);
            // Assets download regardless of whether the session later succeeds.
            DownloadAssets();
        }

        // Starts a session for a specific ios and android signatures
        public void StartSession(string iPhoneSignature, string androidSignature)
        {
            StartSession(iPhoneSignature, androidSignature, null);
        }

        /// <summary>
        /// Starts a session for staging and live (with optional callback)
        /// Note:
        /// this part is experimental.
        /// </summary>
        /// <param name="iPhoneSignature">I phone signature.</param>
        /// <param name="androidSignature">Android signature.</param>
        /// <param name="isStaging">If set to <c>true</c> is staging.</param>
        /// <param name="callback">Callback.</param>
        public void StartSession(string iPhoneSignature, string androidSignature, bool isStaging, Dalvevan.SessionCallback callback)
        {
            // Staging wins over the JP check; the URL change is permanent for the process, so a
            // later call with isStaging false does not restore the default unless the country is
            // JP.
            if (isStaging == true)
            {
                Constants.apiUrl = Constants.stagingUrl;
            }
            else if (Device.GetCountry() == "JP")
            {
                Constants.apiUrl = Constants.jpUrl;
            }
            StartSession(iPhoneSignature, androidSignature, callback);
        }

        // saves storage after a successful install
        void Update()
        {
            // File writes happen here on the main thread, one frame after InstallSuccessful sets
            // the flag; the flag is cleared first so each install saves once.
            if (Session.sessionStarted == true && Session.storageSuccess == true)
            {
                Session.storageSuccess = false;
                Utility.SaveStorage(Session.storage);
            }
        }

        // Downloads all required asset files to the persistent data path
        internal void DownloadAssets()
        {
            DownloadRequest(Constants.ASSETS["FULLPAGE_CLOSE_BUTTON"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_HEADER_PORTRAIT"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_HEADER_LANDSCAPE"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_HEADER_BACK_BUTTON"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_INSTALL_BUTTON"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_MASK_FILE_NORMAL_PORTRAIT"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_MASK_FILE_NORMAL_LANDSCAPE"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_MASK_FILE_TALL_PORTRAIT"]);
            DownloadRequest(Constants.ASSETS["RECOMMEND_MASK_FILE_TALL_LANDSCAPE"]);
        }

        // Helper method to determine whether to download current file param
        internal void DownloadRequest(AssetSettings asset)
        {
            // Files already on disk are never re-fetched, so a changed image at the same URL needs
            // a new file name.
            var persistent = Application.persistentDataPath + "/";
            if (!File.Exists(persistent + asset.filename))
            {
                MonoClient.Instance.AsyncDownload(asset.url, asset.filename, null, persistent);
            }
        }

        /// <summary>
        /// Can only cache one fullpage ad at a time. Cache fullpage ad
        /// </summary>
        public void CacheFullpage()
        {
            FullpageAd.Instance.Cache(null);
        }

        /// <summary>
        /// Show a cached fullpage ad with optional hide callback.
        /// </summary>
        /// <param name="hideCallback">Hide callback.</param>
        public void ShowFullpage(VoidTypeCallback hideCallback)
        {
            FullpageAd.Instance.Show(hideCallback);
        }


        /// <summary>
        /// Can only cache one medium ad at a time. Cache medium ad
        /// </summary>
        public void CacheMedium()
        {
            MediumAd.Instance.Cache(null);
        }

        /// <summary>
        /// Hide the medium ad from view
        /// </summary>
        public void HideMedium()
        {
            MediumAd.Instance.Hide();
        }

        /// <summary>
        /// Show a cached medium ad with optional hide callback.
        /// </summary>
        public void ShowMedium(VoidTypeCallback callback)
        {
            MediumAd.Instance.Show(callback);
        }

        /// <summary>
        /// Can only cache one normal size ad at a time. Cache normal banner ad
        /// </summary>
        public void CacheNormal()
        {
            NormalAd.Instance.Cache(null);
        }

        /// <summary>
        /// Hide the normal sized banner ad from view
        /// </summary>
        public void HideNormal()
        {
            NormalAd.Instance.Hide();
        }

        /// <summary>
        /// Show a normal ad with optional hide callback.
        /// </summary>
        public void ShowNormal(VoidTypeCallback callback)
        {
            NormalAd.Instance.Show(callback);
        }

        /// <summary>
        /// Can only cache one icon ad at a time. Cache icon ad
        /// </summary>
        public void CacheIcon()
        {
            IconAd.Instance.Cache(null);
        }

        /// <summary>
        /// Hide the icon ad from view
        /// </summary>
        public void HideIcon()
        {
            IconAd.Instance.Hide();
        }

        /// <summary>
        /// Show a cached icon ad for specified default position
        /// </summary>
        public void ShowIcon()
        {
            IconAd.Instance.Show();
        }

        /// <summary>
        /// Show a cached icon ad for specified position
        /// </summary>
        /// <param name="iconPosition">Icon position top left, top right, bottom left, bottom right.</param>
        /// <param name="xOffset">x-offset from position float.</param>
        /// <param name="yOffset">y-offset from position float.</param>
        public void ShowIcon(IconPosition iconPosition, float xOffset, float yOffset)
        {
            IconAd.Instance.Show(iconPosition, xOffset, yOffset);
        }

        /// <summary>
        /// Show a recommend ad with optional hide callback.
        /// </summary>
        /// <param name="hideCallback">Hide callback.</param>
        public void ShowRecommend(VoidTypeCallback hideCallback)
        {
            RecommendAd.Instance.Show(hideCallback);
        }

        /// <summary>
        /// Can only cache one recommend ad at a time. Cache recommend ad
        /// </summary>
        public void CacheRecommend()
        {
            RecommendAd.Instance.Cache(null);
        }

        /// <summary>
        /// Sets the cache timeout. Defaults to five seconds
        /// </summary>
        /// <param name="timeout">Timeout.</param>
        public void SetCacheTimeout(float timeout)
        {
            Constants.CACHE_TIMEOUT = timeout;
        }

        /// <summary>
        /// Sets the logger level.
        /// </summary>
        /// <param name="lvl">Lvl.</param>
        public void SetLoggerLevel(LOGGER_LEVEL lvl)
        {
            Logger.SetLevel(lvl);
        }

        /// <summary>
        /// Sets the bundle version. Optional, used for aggregating and displaying info on dashboard
        /// </summary>
        /// <param name="version">Version.</param>
        public void SetBundleVersion(string version)
        {
            Device.bundleVersion = version;
        }

        /// <summary>
        /// Is the session already started ?
        /// </summary>
        public bool IsSessionStarted()
        {
            return Session.sessionStarted;
        }

        void OnGUI()
        {
            // The shared matrix scales all ads from the standard resolution set in FullpageAd.
            GUI.matrix = FullpageAd.Instance.guiMatrix;
            if (FullpageAd.Instance.isAdShown == true)
            {
                // Window ids 0 to 4 must stay unique per ad type, or Unity treats two ads as the
                // same window.
                GUI.Window(0, FullpageAd.Instance.bgRect, FullpageAd.Instance.HandleOnGUI, string.Empty, GUIStyle.none);
            }

            if (RecommendAd.Instance.isAdShown == true)
            {
                // The recommend window uses screenRect, which is only set by StartSession; before
                // that it is an empty rect.
                GUI.Window(1, screenRect, RecommendAd.Instance.HandleOnGUI, string.Empty, GUIStyle.none);
            }

            if (NormalAd.Instance.isAdShown == true)
            {
                GUI.Window(2, NormalAd.Instance.adRect, NormalAd.Instance.HandleOnGUI, string.Empty, GUIStyle.none);
            }

            if (MediumAd.Instance.isAdShown == true)
            {
                GUI.Window(3, MediumAd.Instance.adRect, MediumAd.Instance.HandleOnGUI, string.Empty, GUIStyle.none);
            }

            if (IconAd.Instance.isAdShown == true)
            {
                GUI.Window(4, IconAd.Instance.adRect, IconAd.Instance.HandleOnGUI, string.Empty, GUIStyle.none);
            }
        }
    }
}
