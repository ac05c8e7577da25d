using UnityEngine;
using Fury.Behaviors;

namespace Fury.Database
{
    /// <summary>
    /// An ability asset. A cast checks OnCheckUseOnTarget, runs OnBeginCast, and after CastTime
    /// seconds OnEndCast with the tag OnBeginCast returned; the caster may not cast it again
    /// for CastCooldown seconds from the start.
    /// </summary>
    public class Ability : ChangeSource
    {
        public Texture2D Icon;
        public GameObject Effect;
        public float CastTime;
        public float CastCooldown;

        public string Name { get { return name; } }

        public virtual bool OnCheckUseOnTarget(Fury.Behaviors.Unit caster, Targetable target, Vector3 position)
        {
            return true;
        }

        public virtual object OnBeginCast(Fury.Behaviors.Unit caster, Targetable target, Vector3 position)
        {
            return null;
        }

        public virtual void OnEndCast(object tag, Fury.Behaviors.Unit caster, Targetable target, Vector3 position)
        {
        }
    }
}
