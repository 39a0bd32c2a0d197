/*
 * Hatches an egg. It shows a progress bar for the parent's current grow time and waits that long.
 * It then spawns a random ally at the egg, plays its sound, awards 40 money, reports GrowCockroach
 * progress and destroys the egg half a second later.
 */
using UnityEngine;
using System.Collections;
using LANRIDOR;

public class CockroachEgg : MonoBehaviour
{
	public LayEggAbility parent;
	GrowEggAbility growEggAbility;

	public Sprite eggProgressSprite;

	void Start()
	{
		growEggAbility = parent.GetAbility<GrowEggAbility>();

		UIController.Instance.NewProgressBar(eggProgressSprite, 0, 1, growEggAbility.currentGrowTime, false);

		StartCoroutine(Await());
	}

	IEnumerator Await()
	{
		yield return new WaitForSeconds(growEggAbility.currentGrowTime);
		SpawnCockroach();
	}

	void SpawnCockroach()
	{
		GameObject newCockroach = Instantiate(GamePrefabs.Instance.allys.RandomItem(), transform.position, transform.rotation);
		Destroy(gameObject, 0.5f);
		GameManager.Instance.AddMoney(40);

		Mission.Progress(TaskType.GrowCockroach, 1);
		
		newCockroach.GetComponent<AudioSource>().Play();
	}
}
