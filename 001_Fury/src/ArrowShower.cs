using UnityEngine;

/// <summary>
/// A volley of arrows falling on dest: after FallTime seconds it deals its caster's weapon damage
/// to the target, if the target is still within HitRadius of dest, and is removed.
/// </summary>
public class ArrowShower : MonoBehaviour
{
    const float FallTime = 0.5f;
    const float HitRadius = 3f;

    public Fury.Behaviors.Unit target;
    public Vector3 dest;
    public Fury.Database.ChangeSource source;
    public Fury.Behaviors.Unit from;

    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < FallTime) {
            return;
        }
        if (target && from && (target.transform.position - dest).magnitude < HitRadius) {
            target.ModifyHealth(-from.Controllers.WeaponController.Properties.Damage, from, source);
        }
        Destroy(gameObject);
    }
}
