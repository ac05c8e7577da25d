using UnityEngine;
using Dalvevan;

/// <summary>
/// The stage's ad slot: starts the ad SDK's session with the scene's signatures, caches a
/// full-page ad once the session is up, and shows it when a stage ends.
/// </summary>
public class fakedata : MonoBehaviour
{
    public static fakedata instance;
    public string androidSignatureKey;
    public string iPhoneSignatureKey;

    void Awake()
    {
        instance = this;
        if (DalvevanManager.Instance == null) {
            gameObject.AddComponent<DalvevanManager>();
        }
    }

    void Start()
    {
        DalvevanManager.Instance.StartSession(iPhoneSignatureKey, androidSignatureKey, result => {
            if (result == SessionStartResult.SUCCESS) {
                DalvevanManager.Instance.CacheFullpage();
            }
            return result;
        });
    }

    public void showAds()
    {
        DalvevanManager.Instance.ShowFullpage(null);
    }
}
