/*
 * A KYAgent for towers that, on Start, takes its level from its owner's player entry, buffs itself
 * with the game's level buff and hides its health bar.
 */
using UnityEngine;

public class KYTowerAgent : KYAgent {

    public override void Start() {
        base.Start();
        level = GameController.instance.arrayPlayer[unit.Owner.Identifier].towerLevel;
        unit.AddStatus(GameController.instance.levelBuff, unit);
        HPBar.gameObject.SetActive(false);
    }

    public override void Update() {
        base.Update();
        if(GameController.instance.isEnd == 10) {
            return;
        }
    }
}
