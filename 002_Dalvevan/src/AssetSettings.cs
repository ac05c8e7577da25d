/*
 * Pairs an asset's download URL with the file name it is saved under.
 */
using UnityEngine;

namespace Dalvevan
{
    class AssetSettings
    {
        public string url;
        public string filename;

        public AssetSettings(string sUrl, string sFilename)
        {
            url = sUrl;
            filename = sFilename;
        }
    }
}
