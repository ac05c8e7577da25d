using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// The icon ad (80x80), in a corner of the screen.
    /// </summary>
    class IconAd : Ad<IconAd>
    {
        const float size = 80;

        public IconAd()
        {
            adType = Constants.AD_TYPE.ICON;
        }

        internal void Show()
        {
            Show(IconPosition.TopLeft, 0, 0);
        }

        // The offsets move the icon in from the corner; an icon already shown stays where it is.
        internal void Show(IconPosition position, float xOffset, float yOffset)
        {
            bool left = position == IconPosition.TopLeft || position == IconPosition.BottomLeft;
            bool top = position == IconPosition.TopLeft || position == IconPosition.TopRight;
            if (!isAdShown) adRect = new Rect(left ? xOffset : standardResX - size - xOffset, top ? yOffset : standardResY - size - yOffset, size, size);
            base.Show(null);
        }
    }
}
