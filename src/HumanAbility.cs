/*
 * Makes a human hunt the player. Each Act casts a ray from eyesPos toward the player, and a clear
 * sight refreshes lastSeenTime, aims WeaponAttackAbility at the hit point and fires. For
 * seenTimeDelay seconds after the last sighting it chases the player, raises the look-at IK weight
 * and attacks while an animal is inside a trigger. After that it lowers the weight and patrols
 * random human waypoints. CheckItem and UncheckItem keep collidedAnimals matched to the triggers.
 */
using LANRIDOR;
using RootMotion.FinalIK;
using System.Collections.Generic;
using UnityEngine;

// 1. Follow player after seeing him.
// 2. Attack player if close.
// 3. Aim at player.
public class HumanAbility : PassiveAbility
{
    public PlayerTriggerCollider[] triggerColliders;

    public Transform eyesPos;
    public LayerMask sphereCastMask;
    public float sphereCastRadius = 0.5f;
    public float attackCooldown = 3;
    public float lastSeenTime;
    public float tryingToReachTime;
    public float seenTimeDelay = 5;

    PathFindAbility pathFind;
    AttackAbility attackAbility;
    WeaponAttackAbility weaponAttack;
    
    public List<Animal> collidedAnimals;
    public BipedIK ik;

    Animal targetAnimal;
    Transform target;
    Transform[] wayPoints;

    protected override void Start()
    {
        base.Start();
        collidedAnimals  = new List<Animal>();
        pathFind     = this.GetAbility<PathFindAbility>();
        attackAbility= this.GetAbility<AttackAbility>();
        weaponAttack = this.GetAbility<WeaponAttackAbility>();

        foreach(var trigger in triggerColliders)
            trigger.itemCheckers.Add(this);

        // Starting as if just seen makes the human chase for the first seenTimeDelay seconds.
        lastSeenTime = Time.time;

        targetAnimal = Player.Instance;
        target       = targetAnimal.transform;
    }

    public override void Act() 
    {
        base.Act();
        // RaycastTarget also refreshes lastSeenTime and fires the weapon on a clear sight.
        bool found = RaycastTarget();

        if(lastSeenTime + seenTimeDelay > Time.time)
        {
            pathFind.target = target;
            float lookWeight = ik.solvers.lookAt.IKPositionWeight;
            // With refreshTime as the factor, the weight moves part way to 1 on each Act: from 0
            // with refreshTime 0.5 it goes to 0.5, then 0.75.
            ik.solvers.lookAt.IKPositionWeight = Mathf.Lerp(lookWeight, 1, refreshTime);
            if(collidedAnimals.Count > 0)
            {
                attackAbility.Act();
                delay += attackCooldown;
            }
        }
        else
        {
            // A new waypoint is picked when the target is still the player after the chase window,
            // or when the current waypoint is reached.
            if(pathFind.target == target|| pathFind.TargetReached) 
            {
                float lookWeight = ik.solvers.lookAt.IKPositionWeight;
                ik.solvers.lookAt.IKPositionWeight = Mathf.Lerp(lookWeight, 0, refreshTime);
                pathFind.target = GamePrefabs.Instance.cockroachSimulatorItems.humanWaypoints.RandomItem();
            }
        }
    }

    bool RaycastTarget()
    {
        Vector3 direction = target.position - eyesPos.position;
        
        // Only directions more than 160 degrees from eyesPos.forward are unseen, leaving a
        // 40-degree blind cone behind the eyes.
        if(Vector3.Angle(direction, eyesPos.forward) > 160)
            return false;

        Ray ray = new Ray(eyesPos.position, direction);
        RaycastHit rayHit;
        
        // The ray stops at the target's distance and ignores triggers, so the first solid collider
        // on the mask decides sight.
        if(Physics.Raycast(ray, out rayHit, direction.magnitude, sphereCastMask, QueryTriggerInteraction.Ignore))
        {
            Debug.DrawLine(eyesPos.position, rayHit.point);
            // A hit on any other transform blocks sight.
            if(rayHit.collider.transform == target)
            {
                lastSeenTime = Time.time;
                weaponAttack.targetPos = rayHit.point;
                // Turns the weapon so that its negative right axis lines up with the surface
                // normal at the hit point.
                weaponAttack.targetRotation = Quaternion.FromToRotation(-weaponAttack.currentWeapon.transform.right, rayHit.normal);
                weaponAttack.Act(); 
                return true;
            }
        }
        return false;
    }

    public override bool CheckItem(GameObject item)
    {
        Animal itemAnimal = item.GetComponent<Animal>();
        if(itemAnimal != null && !collidedAnimals.Contains(itemAnimal))
        {
            // Any Animal not yet counted is accepted. An attack happens only inside the chase window
            // with delay at or below 0, and only with a punching weapon, but the cooldown is added
            // either way.
            collidedAnimals.Add(itemAnimal);
            if(lastSeenTime + seenTimeDelay > Time.time && delay <= 0)
            {
                if(weaponAttack.currentWeapon.type == Weapon.Type.Punch)
                {
                    attackAbility.Act();
                }
                delay += attackCooldown;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void UncheckItem(GameObject item)
    {
        base.UncheckItem(item);
        Animal itemAnimal = item.GetComponent<Animal>();
        // False for a non-Animal item or one not in the list, and then no rescan happens.
        if(collidedAnimals.Remove(itemAnimal))
        {
            foreach(var trigger in triggerColliders)
            {
                foreach(var i in trigger.collidedObjects)
                {
                    // Each trigger stops at its first newly accepted Animal, so each trigger can
                    // add at most one.
                    if (CheckItem(i))
                        break;
                }
            }
        }
    }
}
