/*
 * Makes an animal follow and defend another animal once SetAlly has been called; while isAlly is
 * false Act returns at once. CheckItem collects activated aggressive animals that enter
 * triggerCollider into enemies, and UncheckItem drops them. Act attacks while any enemies remain,
 * and otherwise scans around the animal to point pathfinding at an active aggressor or back at the
 * ally. SetAlly needs the peacefulAbility and pathFindAbility that Start fetches, and ForceStart
 * lets a caller run Start early.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllyAbility : PassiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public bool isAlly;
    public bool iFuckedWithYou;

    public float allyDefenseRadius;
    public LayerMask allyDefenseMask;

    PathFindAbility pathFindAbility;
    PeacefulAbility peacefulAbility;
    AttackAbility attackAbility;

    Animal ally;
    /// <summary>
    /// Filled by CheckItem and emptied by UncheckItem, and by Act once an enemy's Health reaches 0.
    /// </summary>
    List<AgressiveAbility> enemies;
    protected override void Awake()
    {
        base.Awake();

        enemies = new List<AgressiveAbility>();
    }

    protected override void Start()
    {
        base.Start();
        pathFindAbility = this.GetAbility<PathFindAbility>();
        peacefulAbility = this.GetAbility<PeacefulAbility>();
        attackAbility   = this.GetAbility<AttackAbility>();
    }

    public void ForceStart()
    {
        Start();
    }

    public override void Act()
    {
        base.Act();
        if(!isAlly)
        {
            return;
        }

        if(enemies.Count > 0)
        {
            // Iterates backwards so that RemoveAt does not skip the element that shifts into index
            // i.
            for(int i = enemies.Count - 1; i >= 0; i--)
            {
                if(enemies[i].GetAbility<Health>().Value == 0)
                {
                    enemies.RemoveAt(i);
                }
            }
            attackAbility.Act();
        }
        else
        {
            bool allyIsInTheRange = false;
            // Sweeps a sphere of radius allyDefenseRadius upward by the same distance, covering a
            // capsule over the animal.
            RaycastHit[] hits = Physics.SphereCastAll(animal.transform.position, allyDefenseRadius, Vector3.up, allyDefenseRadius, allyDefenseMask);
            foreach(var h in hits)
            {
                Animal a = h.collider.GetComponent<Animal>();
                if (a != null)
                {
                    AgressiveAbility aa = a.GetAbility<AgressiveAbility>();
                    if(aa != null && aa.activated)
                    {
                        // When several aggressors are hit, the last one in hits becomes the
                        // target.
                        pathFindAbility.target = a.transform; 
                    }
                    else if(a == ally)
                    {
                        allyIsInTheRange = true;
                    }
                }
            }
            // If the ally was not seen in range, the ally becomes the target again, replacing any
            // aggressor chosen above in this pass.
            if(!allyIsInTheRange)
            {
                pathFindAbility.target = ally.transform;
            }
        }
    }

    public override bool CheckItem(GameObject item)
    {
        Animal a = item.GetComponent<Animal>();
        if (a != null)
        {
            AgressiveAbility agressive = a.GetAbility<AgressiveAbility>();
            if (agressive != null && agressive.activated)
            {
                enemies.Add(agressive);
            }
        }

        return base.CheckItem(item);
    }

    public override void UncheckItem(GameObject item)
    {
        Animal a = item.GetComponent<Animal>();
        if (a != null)
        {
            AgressiveAbility agressive = a.GetAbility<AgressiveAbility>();
            if (agressive != null)
            {
                enemies.Remove(agressive);
            }
        }
        base.UncheckItem(item);
    }

    public void SetAlly(Animal animal)
    {
        // The cast gives null when the animal is not a Bot.
        BotManager.Instance.bots.Remove(this.animal as Bot);

        peacefulAbility.AddDeactivator(this);
        isAlly = true;
        ally = animal;
        this.animal.side = Animal.Side.Ally;
        pathFindAbility.target = ally.transform;
        // Only from here on does triggerCollider call CheckItem, so enemies are collected only
        // after SetAlly.
        triggerCollider.itemCheckers.Add(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if(ally != null)
        {
            // Takes itself out of the ally's GetAllysAbility list.
            ally.GetAbility<GetAllysAbility>().allies.Remove(this);
        }
    }
}
