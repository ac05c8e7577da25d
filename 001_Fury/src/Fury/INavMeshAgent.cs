/*
 * Declares the navigation agent a unit moves through: steering settings and position to read or
 * set, velocity and destination to read, and calls to set a destination, stop or destroy it.
 */
using UnityEngine;

namespace Fury
{
    /// <summary>
    /// The navigation agent a unit walks with; MovementController drives it.
    /// </summary>
    public interface INavMeshAgent
    {
        Vector3 velocity { get; }
        float radius { get; set; }
        float acceleration { get; set; }
        float angularSpeed { get; set; }
        float speed { get; set; }
        Vector3 nextPosition { get; set; }
        /// <summary>
        /// Read-only here, so implementers change the destination only through SetDestination.
        /// </summary>
        Vector3 destination { get; }
        bool updatePosition { get; set; }
        bool updateRotation { get; set; }
        bool isDestroyed { get; }
        void Stop();
        void Destroy();
        void SetDestination(Vector3 d);
    }
}
