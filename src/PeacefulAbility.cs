using System;
using UnityEngine;

// Wanders between random waypoints or stands still.
public class PeacefulAbility : PassiveAbility 
{
    public float standPossibility = 0.5f;
    
    PathFindAbility pathFinder;
    Health health;

    bool scared;

    protected override void Start() 
    {
        base.Start();
        pathFinder = this.GetAbility<PathFindAbility>();
        health = this.GetAbility<Health>();
    }

    public override void Act() 
    {
        base.Act();
        // At full health, with chance standPossibility (50% by default), it stands by
        // targeting itself. Otherwise, or when hurt, it heads to a random waypoint.
        if (UnityEngine.Random.value < standPossibility && health.Value == health.maxValue) 
        { 
            pathFinder.target = animal.transform;
        }
        else 
        {
            pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
        }
    }

    void Update() 
    {
        // Once hurt, it keeps fleeing to a new random waypoint each time it reaches one.
        if(!scared || pathFinder.TargetReached)
        {
            if(health.Value < health.maxValue)
            {
                scared = true;
                pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
            }
        }
    }
}
