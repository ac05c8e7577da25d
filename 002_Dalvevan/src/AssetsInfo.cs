using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// Asset table keyed by fields; DalvevanManager downloads from Constants.ASSETS instead, so
    /// changes here do not affect what is fetched.
    /// </summary>
    class AssetsInfo
    {
        internal static AssetSettings CLOSE_BUTTON = new AssetSettings("https://cdn.adnetwork.example/parts/close.png","close.png");
        internal static AssetSettings HEADER = new AssetSettings("https://cdn.adnetwork.example/parts/header.png","header.png");
        internal static AssetSettings BACK_BUTTON = new AssetSettings("https://cdn.adnetwork.example/parts/back.png","back.png");
        internal static AssetSettings INSTALL_BUTTON = new AssetSettings("https://cdn.adnetwork.example/parts/install.png","install.png");
        internal static AssetSettings MASK_FILE = new AssetSettings("https://cdn.adnetwork.example/parts/recommend_mask.png","recommend_mask.png");
        internal static AssetSettings MASK_FILE_TALL = new AssetSettings("https://cdn.adnetwork.example/parts/recommend_mask_tall.png","recommend_mask_tall.png");
    }
}
