using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// The full-page ad: covers the standard screen.
    /// </summary>
    class FullpageAd : Ad<FullpageAd>
    {
        public FullpageAd()
        {
            adType = Constants.AD_TYPE.FULLPAGE;
            adRect = new Rect(0, 0, standardResX, standardResY);
        }

        internal Rect bgRect
        {
            get { return adRect; }
        }
    }
}
