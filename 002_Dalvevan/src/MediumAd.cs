using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// The medium banner (300x250), in the middle of the screen.
    /// </summary>
    class MediumAd : Ad<MediumAd>
    {
        public MediumAd()
        {
            adType = Constants.AD_TYPE.MEDIUM_BANNER;
            adRect = new Rect((standardResX - 300) / 2, (standardResY - 250) / 2, 300, 250);
        }
    }
}
