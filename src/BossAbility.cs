/*
 * On Start, records the boss's starting position as a new "BossStartPos" marker parented under
 * GameManager's mapMarksContainer, and caches the boss's aggressive and path-finding abilities.
 */
using LANRIDOR;
using UnityEngine;

public class BossAbility : PassiveAbility {
    Transform startPos;
    AgressiveAbility agressiveAbility;
    PathFindAbility pathFindAbility;

    protected override void Start() {
        base.Start();
        startPos = new GameObject("BossStartPos").transform;
        startPos.position = transform.position;
        startPos.parent = GameManager.Instance.mapMarksContainer;

        agressiveAbility = this.GetAbility<AgressiveAbility>();
        pathFindAbility = this.GetAbility<PathFindAbility>();
    }
}
