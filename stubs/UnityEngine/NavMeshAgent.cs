// Stands in for Unity's NavMeshAgent: no navigation mesh; the agent walks straight to its destination at its speed.
namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3? simulated;
        Vector3 target;

        public Vector3 velocity { get; private set; }
        public float radius { get; set; } = 0.5f;
        public float acceleration { get; set; } = 8;
        // Kept; the agent does not turn (updateRotation is kept too).
        public float angularSpeed { get; set; } = 120;
        public float speed { get; set; } = 3.5f;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public float baseOffset { get; set; }

        // Where the agent is simulated to be; the transform follows it while updatePosition is set.
        public Vector3 nextPosition
        {
            get { return !updatePosition && simulated.HasValue ? simulated.Value : transform.position; }
            set { simulated = value; }
        }

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        // True while walking to a destination not reached yet.
        public bool hasPath { get; private set; }

        // Straight paths: the next corner is the destination.
        public Vector3 steeringTarget { get { return target; } }

        public void Stop()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            if (!hasPath) return;
            Vector3 from = updatePosition ? transform.position : nextPosition, way = target - from;
            float left = way.magnitude, step = speed * Time.deltaTime;
            bool arrives = left <= step;
            Vector3 next = arrives ? target : from + way / left * step;
            if (arrives) Stop(); else velocity = way / left * speed;
            simulated = next;
            if (updatePosition) transform.position = next;
        }
    }
}
