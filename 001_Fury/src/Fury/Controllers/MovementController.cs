using UnityEngine;
using Fury.Behaviors;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

namespace Fury.Controllers
{
    /// <summary>
    /// Walks a unit with the UnityNavMeshAgent it carries, toward a point or after a target, at
    /// its type's _MoveRate scaled by its ISpeed statuses (0 while stunned). A unit without an
    /// agent stays where it is.
    /// </summary>
    public class MovementController
    {
        readonly Unit Unit;
        INavMeshAgent agent;

        internal MovementController(Unit unit)
        {
            Unit = unit;
        }

        public INavMeshAgent Agent
        {
            get
            {
                if (agent == null)
                    agent = Unit.GetComponent<UnityNavMeshAgent>();
                return agent;
            }
        }

        public Vector3? TargetPosition { get; private set; }
        public Targetable TargetUnit { get; private set; }

        public Vector3 Velocity { get { return LiveAgent == null ? Vector3.zero : LiveAgent.velocity; } }

        public bool isMoving()
        {
            return Velocity.magnitude > 0f;
        }

        INavMeshAgent LiveAgent { get { return Agent == null || Agent.isDestroyed ? null : Agent; } }

        /// <summary>
        /// True once the unit stands within 0.5 (on the ground plane) of where its agent heads,
        /// which may be clamped short of TargetPosition.
        /// </summary>
        internal bool Arrived
        {
            get
            {
                if (LiveAgent == null)
                    return true;
                Vector3 offset = LiveAgent.destination - Unit.transform.position;
                offset.y = 0f;
                return offset.magnitude < 0.5f;
            }
        }

        internal void MoveTo(Vector3 position)
        {
            TargetUnit = null;
            TargetPosition = position;
        }

        internal void Follow(Targetable target)
        {
            TargetPosition = null;
            TargetUnit = target;
        }

        internal void Stop()
        {
            TargetUnit = null;
            TargetPosition = null;
            if (LiveAgent != null)
                LiveAgent.Stop();
        }

        /// <summary>
        /// Sets the agent's speed and heads it for the target, or halts it when hold is set.
        /// </summary>
        internal void Tick(bool hold)
        {
            INavMeshAgent live = LiveAgent;
            if (live == null)
                return;

            StatusController statuses = Unit.Controllers.StatusController;
            live.speed = statuses.IsStunned ? 0f
                : Unit.Properties._MoveRate * statuses.Modifier<Status.ISpeed>((s, from) => s.GetModifier(from, Unit));

            if (hold || (!TargetUnit && TargetPosition == null))
                live.Stop();
            else
                live.SetDestination(TargetUnit ? TargetUnit.transform.position : TargetPosition.Value);
        }
    }
}
