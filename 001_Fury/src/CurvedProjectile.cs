using UnityEngine;

/// <summary>
/// An arrow that arcs from where it is made to its target in FlightTime seconds, following the
/// target while it lives, then calls fp and is removed.
/// </summary>
public class CurvedProjectile : MonoBehaviour
{
    public delegate void FP(Fury.Behaviors.Unit attacker, Fury.Behaviors.Unit target);

    const float FlightTime = 0.5f;
    const float ArcHeight = 4f;

    public Fury.Database.Weapon weapon;
    public Fury.Behaviors.Unit attacker;
    public Fury.Behaviors.Unit target;
    public FP fp;

    Vector3 start, end;
    float elapsed;

    void Start()
    {
        start = transform.position;
        end = start;
    }

    void Update()
    {
        if (target) {
            end = target.transform.position;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Min(elapsed / FlightTime, 1f);
        // A parabola over the straight line, highest halfway.
        transform.position = Vector3.Lerp(start, end, t) + Vector3.up * ArcHeight * 4f * t * (1f - t);
        if (t >= 1f) {
            fp(attacker, target);
            Destroy(gameObject);
        }
    }
}
