/*
 * Drives a newborn animal that wanders around home until GrowUp is called. Start blocks its own
 * peaceful and ally behaviour, blocks the same behaviours on parentFemale, points her pathfinding
 * at the child, slows movement to a quarter and records childsBirthTime. Act picks a random point
 * near home on each refresh, while Update drains the parent's timer bar over 90 seconds and calls
 * parent.AllDie when it runs out. GrowUp restores full speed, deactivates this ability and removes
 * parentFemale.
 */
using System.Collections; using System.Collections.Generic; using System; using System.Linq; using UnityEngine;

public class ChildAbility : PassiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public Transform home;
    public Animal parentFemale;
    public MakeChildAbility parent;

    public LayerMask foodLayerMask;

    public float eatFoodRadius = 0.5f;
    public bool grown;

    EatAbility eatAbility;
    PathFindAbility pathFindAbility;
    PeacefulAbility peacefulAbility;
    AllyAbility allyAbility;
    MoveAbility moveAbility;
    Transform runTargetTransform;

    PeacefulAbility parentPeacefulAbility;
    AllyAbility parentAllyAbility;
    PathFindAbility parentPathFindAbility;

    Health healthAbility;

    public float childsBirthTime;

    protected override void Start() 
    {
        base.Start();
        pathFindAbility = this.GetAbility<PathFindAbility>();
        peacefulAbility = this.GetAbility<PeacefulAbility>();
        allyAbility     = this.GetAbility<AllyAbility>();
        moveAbility     = this.GetAbility<MoveAbility>();

        healthAbility = this.GetAbility<Health>();
        
        if(parentFemale != null)
        {
            parentAllyAbility = parentFemale.GetAbility<AllyAbility>();
            parentAllyAbility.AddDeactivator(this);
            
            parentPeacefulAbility = parentFemale.GetAbility<PeacefulAbility>();
            parentPeacefulAbility.AddDeactivator(this);

            parentPathFindAbility = parentFemale.GetAbility<PathFindAbility>();
            parentPathFindAbility.target = transform;
        }

        peacefulAbility.AddDeactivator(this);
        allyAbility.AddDeactivator(this);

        if(home != null)
        {
            runTargetTransform = new GameObject("childRunTarget").transform;
            runTargetTransform.position = home.position;
        }
        // Quarter speed while a child; GrowUp sets it back to 1.
        moveAbility.speedMultiplyer = (0.25f);

        childsBirthTime = Time.time;

        triggerCollider.itemCheckers.Add(this);
    }

    public void ForceStart() 
    {
        Start();
    }

    public override void Act() 
    {
        base.Act();
        // Each offset lies between -eatFoodRadius and eatFoodRadius, so with the default 0.5 the
        // target falls inside a 1 by 1 square centred on home.
        float offsetX = UnityEngine.Random.Range(-1f,1f) * eatFoodRadius;
        float offsetZ = UnityEngine.Random.Range(-1f,1f) * eatFoodRadius;
        
        runTargetTransform.position = home.position + new Vector3(offsetX,0,offsetZ);
        pathFindAbility.target = runTargetTransform;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only a death counts: the object is inactive and its health is 0; the count is then
        // stored under "childsCount".
        if(!gameObject.activeInHierarchy && healthAbility.Value == 0)
        {
            parent.childsCount--;
            PlayerPrefs.SetInt("childsCount", parent.childsCount);
        }
    }

    public void GrowUp()
    {
        parent.RemoveDeactivator(this);
        triggerCollider.itemCheckers.Remove(this);
        allyAbility.RemoveDeactivator(this);
        // Adding itself as a deactivator ends the wandering that Act does.
        AddDeactivator(this);
        grown = true;

        moveAbility.speedMultiplyer = 1;
        animal.transform.localScale = Vector3.one * 0.75f;
        
        if(parentFemale != null)
        {
            Instantiate<GameObject>(GamePrefabs.Instance.childGrowUpParticles, animal.transform.position, Quaternion.identity);

            // The parent female is destroyed 0.1 s after the growth particles spawn.
            Destroy(parentFemale.gameObject, 0.1f);
        }
    }

    private void Update() 
    {
        // The fill falls linearly from 1 at birth to 0 at 90 s; for example, 45 s after birth it
        // is 1 - 45/90 = 0.5. After that it goes negative, and each Update calls AllDie.
        parent.childsTimerBar.FillAmount = 1 - (Time.time - childsBirthTime)/90;
        if(childsBirthTime + 90 < Time.time)
        {
            parent.AllDie();
        }
    }
}
