/*
 * Gives the animal one randomly chosen weapon during Awake and places a copy of it in every hand
 * transform.
 */
using LANRIDOR;
using System;
using UnityEngine;

// 1. Find hand slot and put weapon into it on start.
public class CarryWeaponAbility : Ability
{
    public GameObject[] weapons;
    public Transform[] hands;
    public Transform activeHand;

    protected override void Awake() 
    {
        base.Awake();
        // Integer Range excludes the upper bound, so with 3 weapons the index is 0, 1 or 2.
        int random = UnityEngine.Random.Range(0, weapons.Length);
        SetWeapon(random);
    }

    void SetWeapon(int index) 
    {
        foreach (var hand in hands) 
        {
            // A null entry leaves every hand empty.
            if (weapons[index] != null) {
                var item = Instantiate<GameObject>(weapons[index]);
                item.transform.parent  = hand;
                item.transform.localPosition = Vector3.zero;
                // Each copy sits at the hand's origin and keeps the prefab's own local rotation.
                item.transform.localRotation = weapons[index].transform.localRotation;
            }
        }
    }
    
    void FindActiveHand() {
        foreach (var hand in hands) 
        {
            if(hand.gameObject.activeInHierarchy)
            {
                activeHand = hand;
                break;
            }
        }
    }
}
