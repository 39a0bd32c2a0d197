/*
 * Lets an animal eat food it touches. CheckItem, called by trigger, stores a food- or
 * specialFood-tagged object as the current food and adds it as an activator. Act starts eating,
 * and Update takes a bite each frame, turning the consumed size into health and satiety and
 * passing any satiety overflow to LayEggStatus. Ate ends the meal by clearing food. UncheckItem
 * looks for other food still in the trigger when the current food leaves.
 */
using System;
using LANRIDOR;
using UnityEngine;

// 2. Set true IsEating. If food true Update.
//  2. Set speed to food, then if food!=null food.Eat(speed).
// Get money when eat.
public class EatAbility : ActiveAbility
{
    public PlayerTriggerCollider trigger;
    public Food food;
    public bool isEating;
    public float eatSpeed = 10;
    public int specialFoodReward = 200;

    Health health;
    Satiety satiety;
    LayEggStatus layEggStat;

    protected override void Start()
    {
        base.Start();
        health = this.GetAbility<Health>();
        satiety = this.GetAbility<Satiety>();
        layEggStat = this.GetAbility<LayEggStatus>();

        trigger.itemCheckers.Add(this);
    }

    public override void Act()
    {
        if (food != null)
        {
            isEating = true;
            UIController.Instance.ResetProgressBar(buttonSprite, food.progress);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (food != null && isEating)
        {
            animal.animator.SetTrigger("eating");
            float progressBefore = food.progress;

            // The bite scales with frame time: with eatSpeed 10 at 60 fps, each frame asks for
            // about 0.167.
            float consumedSize = food.Eat(this, eatSpeed * Time.deltaTime);
            // Checked again because food may have been cleared during Eat.
            if(food != null)
            {
                UIController.Instance.ShowProgress(buttonSprite, food.progress, 1, false);
                if (health != null) 
                {
                    // Integer Range gives 25 to 29 health per unit of consumed size.
                    health.Value += UnityEngine.Random.Range(25,30) * consumedSize;
                }

                if (satiety != null)
                {
                    float sValueBefore = satiety.Value;
                    // Gives 20 to 49 points per unit of consumed size.
                    float foodPoints = UnityEngine.Random.Range(20, 50) * consumedSize;
                    satiety.Value += foodPoints;

                    if(satiety.Value >= satiety.maxValue)
                    {
                        // Only the excess beyond a full bar goes to egg laying: satiety 90 of 100
                        // plus 30 points gives needed 10 and passes 20 on.
                        float neededPoints = satiety.maxValue - sValueBefore;
                        float reminderPoints = foodPoints - neededPoints;

                        layEggStat.Eat(reminderPoints);
                    }
                }
            }
        }        
    }

    public void Ate(float size)
    {
        if(playerAbility)
        {
            UIController.Instance.ShowProgress(buttonSprite, 1, 1, false);
            // Only the player earns money, 10 per finished meal.
            GameManager.Instance.AddMoney(10);
        }
        isEating = false;
        food = null;
    }

    public override bool CheckItem(GameObject item)
    {
        bool acceptedItem = false;

        if (food == null)
        {
            isEating = false;
        }
        
        if (item.CompareTag("food"))
        {
            AddActivator(item);
            food = Food.Check(item);
            acceptedItem = true;
        }
        else if (item.CompareTag("specialFood"))
        {
            AddActivator(item);
            food = Food.Check(item);
            acceptedItem = true;
        }

        if (food == null)
        {
            isEating = false;
        }

        // True tells UncheckItem's rescan to stop at this item.
        return acceptedItem;
    }

    public override void UncheckItem(GameObject item) 
    {
        if(RemoveActivator(item))
        {
            if(food != null && food.gameObject == item)
            {
                isEating = false;
                food = null;
            }

            // Takes the first remaining collided object that CheckItem accepts as food.
            foreach(var i in trigger.collidedObjects)
            {
                if(i != null)
                {
                    if(CheckItem(i))
                        break;
                }
            }
        }
    }
}
