/*
 * Animates one resource palm by growth level. It grows a stage on start and on each upgrade, and
 * picks its damage and death clips from tables indexed by that same level. ResourceManager counts
 * the palm under area and calls playDead when it dies.
 */
using UnityEngine;
using Fury.Behaviors;
public class ResourceUnit : Unit {

    public int intervalUpgrade;
    // The resource area this palm was counted to (ResourceManager.resourceMap index).
    public int area;

    private static string[] arrayGrowAnimationName = { "born", "small_to_mid", "mid_to_big", "big_to_big2", "big2_to_big3", "big3_to_big4" };
    private static string[] arrayDamageAnimationName = { string.Empty, "small_dmg", "mid_dmg", "big_dmg", "big_dmg2", "big_dmg3", "big_dmg4" };
    private static string[] arrayDeadAnimationName = { string.Empty, "small_dead", "mid_dead", "big_dead", "big_dead2", "big_dead3", "big_dead4" };
    public SkeletonAnimation sprite;
    private void Start()
    {
        sprite = transform.Find("Palm").GetComponent<SkeletonAnimation>();
        sprite.gameObject.GetComponent<MeshRenderer>().enabled = true;

        upgradeResource();

        AddStatus(GameController.instance.resourceBuff, this);

        // Int Range(0, 5) returns 0 to 4, so this branch runs for 1 palm in 5.
        float number = Random.Range(0, 5);

        if (number == 0)
        {
            // Takes an object from the vt pool, sets its frame and places it above the palm at ten
            // times the unit height.
            vt Vt = GameController.instance.poolVT.retrieve();
            Vt.sprite.SetCurFrame(10);
            Vector3 pos = transform.position;
            pos.y += Properties.Height*10;
            Vt.gameObject.transform.position = pos;
        }

    }

    /// <summary>
    /// Plays the grow clip at the current level and then raises level, so grow index n leads to
    /// damage and death index n+1.
    /// </summary>
    public void upgradeResource()
    {
        // Level stops at 6, the last index the damage and death tables hold, after the last grow.
        if (level <= 5)
        {

            sprite.state.SetAnimation(arrayGrowAnimationName[level], false);
            level++;

        }
    }

    public void kenaHit()
    {
        string damageAnimationName = arrayDamageAnimationName[level];

        // The damage clip restarts only if nothing is playing, another clip is playing, or the
        // same clip is at least 90 percent done, so rapid hits don't keep resetting it to its
        // first frame.
        if (sprite.state.Animation == null || sprite.state.Animation.Name != damageAnimationName
            || sprite.state.Time/sprite.state.Animation.Duration >= 0.9
            )
        {
            sprite.state.SetAnimation(damageAnimationName, false);

        }

    }



    public void playDead()
    {
        // The death clip matches the current growth stage.
        sprite.state.SetAnimation(arrayDeadAnimationName[level], false);
    }
}
