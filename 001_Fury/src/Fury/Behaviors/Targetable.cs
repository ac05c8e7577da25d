using UnityEngine;
using Fury.Controllers;

namespace Fury.Behaviors
{
    /// <summary>
    /// Something in the world that can be targeted: a unit or a deposit. The Manager finds it by
    /// Identifier.
    /// </summary>
    public class Targetable : MonoBehaviour
    {
        public static readonly Targetable NULL = null;

        /// <summary>
        /// Size on the ground; a weapon reaches a target within its Range plus this.
        /// </summary>
        public float Radius = 1f;

        public int Identifier { get; internal set; }
        public Commander Owner { get; internal set; }
        public ControllerSet Controllers { get; private set; }

        /// <summary>
        /// True for a target of that commander or of none.
        /// </summary>
        public bool IsTeamOrNeutral(Commander commander)
        {
            return Owner == null || Owner == commander;
        }

        protected virtual void Awake()
        {
            Controllers = new ControllerSet(this);
        }

        protected virtual void OnDestroy()
        {
            if (Manager.Instance)
                Manager.Instance.Forget(Identifier);
            if (Owner != null)
                Owner.Units.Remove(Identifier);
        }
    }
}
