/*
 * Skin variant where each option is a pre-placed Animator: SetCustom activates only the selected
 * one and makes it the animal's animator.
 */
using LANRIDOR;
using UnityEngine;

public class CustomizeModelAbility : CustomizeAbillity
{
    public Animator[] animators;
    
    public override void SetCustom(int set)
    {
        if (set < customizable.Length) {
            selected = set;

            for (int i = 0; i < animators.Length; i++) {
                animators[i].gameObject.SetActive(i == selected);
            }
            animal.animator = animators[selected];
        }
        SavePlayerPrefs();
    }   
}
