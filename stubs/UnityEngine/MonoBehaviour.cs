// Stand-in for UnityEngine.MonoBehaviour: a script, sent the engine's messages by the frame loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        // Awake once the object is first active; OnEnable/OnDisable when enabled-and-active changes.
        internal void RefreshState()
        {
            bool active = !destroyed && gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
                active = !destroyed && gameObject.activeInHierarchy;
            }
            bool nowLive = active && enabled;
            if (nowLive == live) return;
            live = nowLive;
            Host.Send(this, nowLive ? "OnEnable" : "OnDisable");
        }

        public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
    }
}
