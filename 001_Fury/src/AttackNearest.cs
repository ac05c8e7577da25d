/*
 * Every quarter second, while the game is playing, this searches every unit of each commander that
 * is neither the unit's own team nor neutral. It orders an attack on the nearest one found within
 * 90% of its weapon's range. If no enemy is that close, it issues no order, so a unit without a
 * weapon never picks targets.
 */
using Fury.Behaviors;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

using UnityEngine;

public class AttackNearest : MonoBehaviour
{
    private float Timer = 0f;

    void Update()
    {
        // The timer counts down even outside the Playing state, so a scan can run on the first
        // playing frame.
        Timer -= Time.deltaTime;

        if (Manager.Instance == null || Manager.Instance.GameState != Fury.GameStates.Playing) return;

        if (Timer < 0f) {
            Timer = 0.25f;

            Unit tSelf = GetComponent<Unit>();
            if (tSelf == Targetable.NULL || tSelf.IsDestroyed) return;
            if (tSelf.Properties.Weapon == null) return;

            Unit tClosest = null;
            // The search starts at 90% of range, so only strictly closer units qualify: with range
            // 10, only enemies nearer than 9 are picked.
            float tDist = tSelf.Properties.Weapon.Range * 0.9f;

            foreach (var tCommander in Manager.Instance.Commanders) {
                if (tSelf.IsTeamOrNeutral(tCommander)) continue;

                foreach (var tUnit in tCommander.Units) {
                    float tNewDist = Vector3.Distance(tUnit.transform.position, tSelf.transform.position);
                    if (tNewDist < tDist) {
                        tDist = tNewDist;
                        tClosest = tUnit;
                    }
                }
            }

            if (tClosest != Targetable.NULL) {
                tSelf.Order(tClosest);
            }
        }
    }
}
