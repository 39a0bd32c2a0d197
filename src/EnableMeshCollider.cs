/*
 * Turns on the listed mesh colliders one by one, timeDelay unscaled seconds apart, then removes
 * this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableMeshCollider : MonoBehaviour
{
    public List<MeshCollider> meshCollider;
    public float timeDelay = 1f;
    private int i;
    private float timer;

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (meshCollider != null && meshCollider.Count > 0)
        {
            // The timer starts at zero, so the first collider is enabled on the first frame;
            // unscaled time keeps counting even when timeScale is zero.
            timer -= Time.unscaledDeltaTime;
            if (timer < 0)
            {
                if (i < meshCollider.Count)
                {
                    meshCollider[i].enabled = true;
                    i++;
                    timer = timeDelay;
                }
                else
                {
                    Destroy(this);
                }

            }
        }

    }
}
