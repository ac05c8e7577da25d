/*
 * Holds the SDK's shared static settings: API base URLs, endpoint paths, the downloadable asset
 * table, timing values and SDK identity. Several fields are not readonly. DalvevanManager's
 * setters and its staging StartSession overload overwrite them at runtime, so any later reader
 * sees the last value set. Assets are looked up by literal string keys, so a renamed key breaks
 * every caller that still uses the old one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalvevan
{
    static class Constants
    {
        /// <summary>
        /// Not readonly: DalvevanManager replaces it with the staging or JP URL before the session
        /// starts, so requests use whichever was set last.
        /// </summary>
        internal static string apiUrl = "https://api.adnetwork.example";
        internal static string stagingUrl = "https://api.staging-adnetwork.example";
        internal static string jpUrl = "https://api.adnetwork-jp.example";
        /// <summary>
        /// "XX" is the not-set marker. StartSession compares against it to log a hint on non-iPhone
        /// builds outside the editor. SetCountry replaces it.
        /// </summary>
        internal static string countryCode = "XX";
        /// <summary>
        /// Utility.storagePath joins this name to persistentDataPath only once, when Utility is
        /// first used. Changing it after that has no effect on where storage is read or written.
        /// </summary>
        internal static string storageFileName = "Dalvevan.json";
        /// <summary>
        /// SetCacheTimeout replaces this default.
        /// </summary>
        internal static float CACHE_TIMEOUT = 5f;
        internal static string LOGGER_PREFIX = "[Dalvevan] ";
        internal static Dictionary<string, string> URL = new Dictionary<string, string>
        {
            {"SESSION", "/v1/sessions"},
            {"INSTALL", "/v1/apps/install"},
            {"FETCH", "/v1/ads/fetch"},
            {"IMPRESSION", "/v1/ads/impression"},
            {"CLICK", "/v1/ads/click"}
		};

        /// <summary>
        /// DownloadAssets reads each of these nine keys by literal name, so a missing key throws
        /// KeyNotFoundException. DownloadRequest skips any file that already exists under
        /// persistentDataPath. If a URL changes but its file name stays the same, the new file is
        /// never fetched, so each entry needs its own file name.
        /// </summary>
        internal static Dictionary<string, AssetSettings> ASSETS = new Dictionary<string, AssetSettings>
        {
            {"FULLPAGE_CLOSE_BUTTON", new AssetSettings("https://cdn.adnetwork.example/parts/close.png","close.png")},
            {"RECOMMEND_HEADER_PORTRAIT", new AssetSettings("https://cdn.adnetwork.example/parts/header_portrait.png","header_portrait.png")}, 
            {"RECOMMEND_HEADER_LANDSCAPE", new AssetSettings("https://cdn.adnetwork.example/parts/header_landscape.png","header_landscape.png")},
            {"RECOMMEND_HEADER_BACK_BUTTON", new AssetSettings("https://cdn.adnetwork.example/parts/back.png","back.png")},
            {"RECOMMEND_INSTALL_BUTTON", new AssetSettings("https://cdn.adnetwork.example/parts/install.png","install.png")},
            {"RECOMMEND_MASK_FILE_NORMAL_PORTRAIT", new AssetSettings("https://cdn.adnetwork.example/parts/recommend_mask_portrait.png","recommend_mask_portrait.png")},
            {"RECOMMEND_MASK_FILE_NORMAL_LANDSCAPE", new AssetSettings("https://cdn.adnetwork.example/parts/recommend_mask_landscape.png","recommend_mask_landscape.png")},
            {"RECOMMEND_MASK_FILE_TALL_PORTRAIT", new AssetSettings("https://cdn.adnetwork.example/parts/recommend_mask_tall_portrait.png","recommend_mask_tall_portrait.png")},
            {"RECOMMEND_MASK_FILE_TALL_LANDSCAPE", new AssetSettings("https://cdn.adnetwork.example/parts/recommend_mask_tall_landscape.png","recommend_mask_tall_landscape.png")}
        };

        internal static Dictionary<string, float> TIME = new Dictionary<string, float>
        {
            {"SHOW", 2.5f},
			{"HIDE", 2.5f},
			{"MIN_INTERVAL", 5.0f}
		};
		
		internal static Dictionary<string, string> SDK = new Dictionary<string, string>
		{
			{"PREFIX", "unity-"},
			{"VERSION", "0.2.0"}
		};

        // Ad Formats
        // 0: Icon
        // 1: Fullpage
        // 2: Medium
        // 3: Normal
        // 4: Recommend
        internal enum AD_TYPE
        {
            ICON,
            FULLPAGE,
            MEDIUM_BANNER,
            NORMAL_BANNER,
            RECOMMEND
        }
    }
}
