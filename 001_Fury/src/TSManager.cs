/*
 * Persistent test panel for the ad manager. On wake it survives scene loads and creates the
 * manager component if none was assigned. On start it passes the device country code. Each GUI
 * pass draws a scaled set of buttons that start a session and cache, show or hide icon, medium,
 * normal, fullpage and recommend ads. While hideGUI is set nothing is drawn, and FullpageCallback
 * clears it.
 */
using UnityEngine;
using Dalvevan;

public class TSManager : MonoBehaviour
{
    public string androidSignatureKey = "YOUR_ANDROID_SIGNATURE_KEY";
    public string iPhoneSignatureKey;
    public DalvevanManager adManager;
    
    private bool hideGUI;

    void Awake()
    {
        //adManager is an empty object in unity. Attach DalvevanManager to it as a component
        DontDestroyOnLoad(gameObject);

        // Awake runs before Start, so adManager is non-null by the time Start and OnGUI use it.
        if(adManager == null)
        {
            adManager = gameObject.AddComponent<DalvevanManager>();
        }
    }

    void Start()
    {
        GetCountry dalveVanObj = new GetCountry();
        adManager.SetCountry(dalveVanObj.GetCountryCode());
    }

    private void FullpageCallback()
    {
        Debug.Log("CALLBACK from fullpage hide");
        hideGUI = false;
    }

    void OnGUI ()
    {
        if(hideGUI) return;
        // The layout is made for a 568 by 320 screen. For example, 1136 by 640 gives scales of 2
        // and 2. The axes scale separately, so other aspect ratios stretch the panel.
        float ratio = Screen.width / 568.0f;
        GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (ratio, Screen.height / 320.0f, 1));

        GUILayout.BeginArea (new Rect (0, 0, 568, 320));

        GUILayout.BeginVertical ();

        if (GUILayout.Button("Start Session", GUILayout.Width (120))) 
		{
            // Both platform keys are passed in the same call, whatever platform is running.
            adManager.StartSession (iPhoneSignatureKey, androidSignatureKey, true, null);
        }

        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Cache Icon", GUILayout.Width (120))) 
		{
            adManager.CacheIcon();
        }

        if (GUILayout.Button("Show Icon", GUILayout.Width (120)))
        {
            adManager.ShowIcon();
        }

        if (GUILayout.Button("Icon w/ offset", GUILayout.Width (120)))
        {
            // Shows the icon at the top-right with zero x and y offsets.
            adManager.ShowIcon(IconPosition.TopRight, 0, 0);
        }

        if (GUILayout.Button("Hide Icon", GUILayout.Width (120)))
        {
            adManager.HideIcon();
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Cache Medium", GUILayout.Width (120))) 
		{
            adManager.CacheMedium();
        }

        if (GUILayout.Button("Show Medium", GUILayout.Width (120))) 
		{
            adManager.ShowMedium(null);
        }

        if (GUILayout.Button("Hide Medium", GUILayout.Width (120))) 
		{
            adManager.HideMedium();
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Cache Normal", GUILayout.Width (120))) 
		{
            adManager.CacheNormal();
        }

        if (GUILayout.Button("Show Normal", GUILayout.Width (120))) 
		{
            adManager.ShowNormal(null);
        }

        if (GUILayout.Button("Hide Normal", GUILayout.Width (120))) 
		{
            adManager.HideNormal();
        }
        GUILayout.EndHorizontal();

        GUILayout.Space (10);

        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Cache Fullpage", GUILayout.Width (120))) 
		{
            adManager.CacheFullpage();
        }


        if (GUILayout.Button("Show Fullpage", GUILayout.Width (120))) 
		{
            // FullpageCallback is passed so that hideGUI is reset to false when the manager
            // invokes it.
            adManager.ShowFullpage(FullpageCallback);
        }

        GUILayout.EndHorizontal();

        GUILayout.Space (10);

        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Cache Recommend", GUILayout.Width (120))) 
		{
            adManager.CacheRecommend();
        }

        if (GUILayout.Button("Show Recommend", GUILayout.Width (120))) 
		{
            // Reuses the fullpage callback, so the recommend ad clears hideGUI the same way.
            adManager.ShowRecommend(FullpageCallback);
        }

        GUILayout.EndHorizontal();

        GUILayout.EndVertical();

        GUILayout.EndArea();
    }

}
