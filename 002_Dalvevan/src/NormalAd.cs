using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// The normal banner (320x50), at the bottom of the screen.
    /// </summary>
    class NormalAd : Ad<NormalAd>
    {
        public NormalAd()
        {
            adType = Constants.AD_TYPE.NORMAL_BANNER;
            adRect = new Rect((standardResX - 320) / 2, standardResY - 50, 320, 50);
        }
    }
}
