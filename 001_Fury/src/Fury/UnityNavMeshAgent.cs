/*
 * Exposes a Unity NavMeshAgent, added in Awake, through INavMeshAgent by forwarding each property
 * and call to it. SetDestination first clamps the target between two door x positions and to a z
 * range of ±25, unless GameController's isEnd equals 10. It then re-issues the path only when the
 * target moved horizontally or the agent is standing still. Info holds fixed revision and trial
 * values.
 */
using System.Reflection;
using UnityEngine;

namespace Fury
{
	[Obfuscation(Feature = "renaming", Exclude = true)]
	internal class UnityNavMeshAgent : MonoBehaviour, INavMeshAgent
	{
        /// <summary>
        /// Assigned in Awake; every forwarding member reads it directly.
        /// </summary>
        public NavMeshAgent Agent;

        #region Mandatory interface functions

        Vector3 INavMeshAgent.velocity
        {
            get { return Agent.velocity; }
        }

        float INavMeshAgent.radius
        {
            get { return Agent.radius; }
            set { Agent.radius = value; }
        }

        float INavMeshAgent.acceleration
        {
            get { return Agent.acceleration; }
            set { Agent.acceleration = value; }
        }

        float INavMeshAgent.angularSpeed
        {
            get { return Agent.angularSpeed; }
            set { Agent.angularSpeed = value; }
        }

        float INavMeshAgent.speed
        {
            get { return Agent.speed; }
            set { Agent.speed = value; }
        }

        Vector3 INavMeshAgent.nextPosition
        {
            get { return Agent.nextPosition; }
            set { Agent.nextPosition = value; }
        }

        Vector3 INavMeshAgent.destination
        {
            get { return Agent.destination; }
        }

        bool INavMeshAgent.updatePosition
        {
            get { return Agent.updatePosition; }
            set { Agent.updatePosition = value; }
        }

        bool INavMeshAgent.updateRotation
        {
            get { return Agent.updateRotation; }
            set { Agent.updateRotation = value; }
        }

        bool INavMeshAgent.isDestroyed
        {
            // Unity's overloaded equality makes this == null true once the component has been
            // destroyed.
            get { return this == null || Agent == null; }
        }

        void INavMeshAgent.Stop()
        {
            Agent.Stop();
        }

        void INavMeshAgent.Destroy()
        {
            Destroy(Agent);
            Destroy(this);
        }

        void INavMeshAgent.SetDestination(Vector3 d)
        {
            // door[1] acts as the lower x bound and door[0] as the upper bound; for example, z =
            // 40 becomes 25.
            if(GameController.instance.isEnd != 10)
            {
                if (d.x < GameController.instance.door[1].transform.position.x)
                {
                    d.x = GameController.instance.door[1].transform.position.x;
                }
                else if (d.x > GameController.instance.door[0].transform.position.x)
                {
                    d.x = GameController.instance.door[0].transform.position.x;
                }
                d.z = Mathf.Clamp(d.z, -25.0f, 25.0f);
            }
            // Heights are zeroed so only horizontal change counts; a target of (5.05,3,5) against
            // (5,0,5) differs by 0.05 and is skipped unless the agent's velocity is zero.
            Vector3 current = Agent.destination;
            current.y = 0;
            Vector3 requested = d;
            requested.y = 0;
            if ((current - requested).magnitude > 0.1f || Agent.velocity.magnitude == 0.0f)
            {
                Agent.SetDestination(d);
            }
        }

        #endregion

        #region Non-interface

        private void Awake()
        {
            // A zero base offset places the transform at the agent's navmesh position.
            Agent = gameObject.AddComponent<NavMeshAgent>();
            Agent.baseOffset = 0f;
        }

        private void OnDestroy()
        {
            Destroy(Agent);
        }

        #endregion

        /// <summary>
        /// Any nonzero velocity counts as moving.
        /// </summary>
        public bool isMoving()
        {
            if (Agent.velocity.magnitude != 0.0f)
            {
                return true;
            }
            return false;
        }
    }

    public class Info
    {
        public static int Revision
        {
            get
            {
                return 290;
            }
        }
        /// <summary>
        /// A compile-time constant, so code that reads it is folded at build time.
        /// </summary>
        public const bool IsTrial = false;
    }
}
