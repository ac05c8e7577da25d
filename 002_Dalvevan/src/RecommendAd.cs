using UnityEngine;

namespace Dalvevan
{
    /// <summary>
    /// The recommend ad: a full-screen list of apps, each with an install button, and a back
    /// control.
    /// </summary>
    class RecommendAd : Ad<RecommendAd>
    {
        public RecommendAd()
        {
            adType = Constants.AD_TYPE.RECOMMEND;
            closeLabel = "Back";
        }

        internal override void HandleOnGUI(int windowId)
        {
            DrawClose();
            for (int i = 0; i < ads.Count; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label((string)ads[i]["title"], GUILayout.Width(standardResX - 200));
                if (GUILayout.Button("Install", GUILayout.Width(200)))
                {
                    Click(ads[i]);
                }
                GUILayout.EndHorizontal();
            }
        }
    }
}
