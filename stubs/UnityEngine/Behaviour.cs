// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                (this as MonoBehaviour)?.RefreshState();
            }
        }

        internal void SetEnabledSilently(bool value) { enabledValue = value; }

        internal override bool isEnabled { get { return enabledValue; } }
    }
}
