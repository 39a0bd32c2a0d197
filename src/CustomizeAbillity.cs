/*
 * Lets an animal switch between skins, each changing a model, a material or both. Start loads the
 * player's selection and bought flags from PlayerPrefs, or picks a random skin for any other
 * animal, then applies it through SetCustom. BuyCustom charges through GameManager.Buy and applies
 * the skin on success. SetCustom ends by saving, which writes only for the player's ability. Keys
 * include the runtime type name, so subclasses keep separate records.
 */
using System;
using LANRIDOR;
using UnityEngine;

// Cool part: You can put eather model or material, in one class.
[Serializable]
public class Customizable
{
    public int price;
    public bool bought;

    public bool changeModel;
    public GameObject model;
    public bool changeMaterial;
    public Material material;
    
    /// <summary>
    /// When true, the chosen model is instantiated in place of startModel; when false, every listed
    /// model already exists and is only toggled active.
    /// </summary>
    public bool changeByInstantiating = true;
}

public class CustomizeAbillity : Ability
{
    public GameObject startModel;
    public int selected = 0;
    public Customizable[] customizable;

    protected override void Start()
    {
        base.Start();
        if(this.animal == Player.Instance)
        {
            // A missing key reads as 0, so the first skin is selected by default.
            selected = PlayerPrefs.GetInt($"Customizable_{GetType()}_selected");
            // Entry 0 is always owned, and its flag is never saved.
            customizable[0].bought = true;
            for(int i = 1; i < customizable.Length; i++)
                customizable[i].bought = PlayerPrefs.GetInt($"Customizable_{GetType()}_{i}_bought") == 0 ? false : true;
        }
        else
        {
            // Other animals get any skin, whether bought or not.
            selected = UnityEngine.Random.Range(0, customizable.Length);
        }
        SetCustom(selected);
    }

    public virtual void SetCustom(int set)
    {
        // An index at or past the array length is ignored, but prefs are still saved.
        if(set < customizable.Length)
        {
            selected = set;
            if(customizable[selected].changeModel)
            {
                if(!customizable[selected].changeByInstantiating) {
                    foreach(var c in customizable)
                        c.model.SetActive(false);
                    customizable[selected].model.SetActive(true);
                    animal.animator = animal.GetComponentInChildren<Animator>();
                } else {
                    if(customizable[selected].model == null)
                    {
                        Debug.Log("There is no model!");
                    }
                    else
                    {
                        // The new instance takes startModel's pose, parent and scale and becomes
                        // startModel, so a material change below applies to it; its Animator is
                        // the animal's.
                        GameObject model = Instantiate(customizable[selected].model, startModel.transform.position, startModel.transform.rotation);
                        model.transform.parent = startModel.transform.parent;
                        model.transform.localScale = startModel.transform.localScale;
                        Destroy(startModel);
                        startModel = model;
                        animal.animator = model.GetComponentInChildren<Animator>();
                    }
                }
            }
            
            // The material goes onto every renderer under startModel.
            if(customizable[selected].changeMaterial)
            {
                if(customizable[selected].material == null)
                {
                    Debug.Log("There is no material!");
                }
                else
                {
                    Renderer[] renderers = startModel.GetComponentsInChildren<Renderer>();
                    foreach(var r in renderers)
                    {
                        r.material = customizable[selected].material;
                    }
                }
            }
        }
        SavePlayerPrefs();
    }

    public virtual bool BuyCustom(int index)
    {
        var custom = customizable[index];
        // The && means Buy is only tried for an entry not yet owned, so owned skins are never
        // charged.
        if(!custom.bought && GameManager.Instance.Buy(custom.price))
        {
            custom.bought = true;
            selected = index;
            SetCustom(selected);
            return true;
        }
        else
        {
            // On failure the current selection is applied again, which also saves prefs again.
            SetCustom(selected);
            return false;
        }
    }

    protected void SavePlayerPrefs()
    {
        if(playerAbility)
        {
            PlayerPrefs.SetInt($"Customizable_{GetType()}_selected", selected);

            for(int i = 1; i < customizable.Length; i++)
                PlayerPrefs.SetInt($"Customizable_{GetType()}_{i}_bought", customizable[i].bought == false ? 0 : 1);
        }
    }
}
