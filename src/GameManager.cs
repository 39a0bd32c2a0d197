/*
 * Keeps the player's money in PlayerPrefs under "money", so it lives outside the instance and
 * lasts between runs. Instance finds the manager once and caches it. Buy refuses when money is
 * short and otherwise subtracts the price. DelayedLose shows the lose screen after loseDelay
 * seconds.
 */
using System.Collections;
using UnityEngine;

namespace LANRIDOR
{
	/// <summary>
	/// The player's money, kept in PlayerPrefs, and the end of the run.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		private static GameManager instance;

		public Transform mapMarksContainer;

		public GameObject loseScreen;

		public float loseDelay = 2f;

		public static GameManager Instance
		{
			get
			{
				if (GameManager.instance == null)
				{
					GameManager.instance = UnityEngine.Object.FindObjectOfType<GameManager>();
				}
				return GameManager.instance;
			}
		}

		public int Money
		{
			get
			{
				return PlayerPrefs.GetInt("money");
			}
			private set
			{
				PlayerPrefs.SetInt("money", value);
			}
		}

		public bool Buy(int price)
		{
			if (this.Money < price)
			{
				return false;
			}
			// With 50 money, a price of 30 leaves 20.
			this.Money -= price;
			return true;
		}

		public void AddMoney(int amount)
		{
			this.Money += amount;
		}

		public void DelayedLose()
		{
			base.StartCoroutine(this.LoseCoroutine());
		}

		private IEnumerator LoseCoroutine()
		{
			// WaitForSeconds counts scaled time, so a time scale of 0 holds the lose screen back.
			yield return new WaitForSeconds(this.loseDelay);
			this.loseScreen.SetActive(true);
		}
	}
}
