/*
 * On death, each child collider except the corpse's main one is enabled and given a rigidbody with
 * a small explosion force at the world origin, and then the main collider is destroyed.
 */
using UnityEngine;

using Fury.Behaviors;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

class DummyLogic : global::Fury.Database.Unit
{
    public override void OnDead(Unit corpse, Unit killer)
    {
        var tSubColliders = corpse.GetComponentsInChildren<Collider>();

        foreach (var tSubCollider in tSubColliders) {
            if (tSubCollider != corpse.collider) {
                tSubCollider.enabled = true;
                var tRB = tSubCollider.gameObject.AddComponent<Rigidbody>();
                tRB.WakeUp();
                tRB.AddExplosionForce(1, Vector3.zero, 0.1f);
            }
        }

        Object.Destroy(corpse.collider);
    }
}
