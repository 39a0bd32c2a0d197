using System;
using UnityEngine;

// Acts on random refresh time
// Set random time to be refreshed.
// Set random input, and refreshTime.
public class RandomMoveAbility : PassiveAbility 
{
    public Vector2 randomTimeRange;

    MoveAbility moveAbility;

    protected override void Start() 
    {
        base.Start();
        moveAbility = this.GetAbility<MoveAbility>();
        // Acting once in Start gives a direction and a refresh time from the first frame.
        Act();
    }

    void SetRandomTime() 
    {
        type = RefreshType.TimedDelay;
        // The next Act comes after a random delay between randomTimeRange.x and .y.
        refreshTime = UnityEngine.Random.Range(randomTimeRange.x, randomTimeRange.y);
    }

    public override void Act() 
    {
        base.Act();    
        // Always moves forward, with a sideways input between -0.5 and 0.5.
        float randomInput = UnityEngine.Random.Range(-0.5f, 0.5f);
        float forward = 1;
        moveAbility.moveDirection = new Vector2(randomInput, forward);
        SetRandomTime();
    }
}
