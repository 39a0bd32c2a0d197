/*
 * Keeps an animal peaceful until it is hurt. Start blocks AgressiveAbility, and any Act that finds
 * health below maxValue blocks PeacefulAbility, unblocks AgressiveAbility and adds this ability as
 * its own deactivator.
 */
using UnityEngine;

// 1. Peaceful if reached < maxValue come to agressive.
public class NeutralAbility : PassiveAbility {
    Health health;
    PeacefulAbility peacefulAbility;
    AgressiveAbility agressiveAbility;

    protected override void Start() {
        base.Start();
        health = this.GetAbility<Health>();
        peacefulAbility = this.GetAbility<PeacefulAbility>();
        agressiveAbility = this.GetAbility<AgressiveAbility>();

        agressiveAbility.AddDeactivator(this);
    }

    public override void Act() {
        base.Act();
        if (health.Value < health.maxValue) {
           peacefulAbility.AddDeactivator(this);
           agressiveAbility.RemoveDeactivator(this);
           AddDeactivator(this);
        }
    }
}
