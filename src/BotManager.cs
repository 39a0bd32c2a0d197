/*
 * Keeps the bot population near maxBots and toggles bots on or off by their distance from the
 * player. Each frame it checks one slice of botCheckStep bots, activating those within
 * maxBotDistance and deactivating the rest. It then spawns random bot prefabs at random waypoints,
 * maxBots minus the current count. Bots add themselves to the list in Bot.Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManager : MonoBehaviour
{
	public int maxBots = 200;
	public int allysCount = 5;
	public int botCheckStep = 10;

	static BotManager instance;

	public static BotManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<BotManager>();
			}
			return instance;
		}
	}

	public int currentStep;

	public Transform[] wayPoints;
	public Transform[] allysPoints;

	public List<Bot> bots;

	public float maxBotDistance = 30;
	float sqrMaxBotDistance;

	Transform player;
	Transform botContainer;

	void Start()
	{
		botContainer = new GameObject("Container").transform;
		botContainer.parent = transform;

		player = Player.Instance.transform;
		sqrMaxBotDistance = maxBotDistance * maxBotDistance;
		Initialize();
	}	

	void Update()
	{
		int step = currentStep * botCheckStep;

		// With 25 bots and a step of 10, successive frames check 0-9, 10-19 and 20-24, then wrap
		// to 0.
		for (int i = step; i < step + botCheckStep && i < bots.Count; i++)
		{
			CheckBot(bots[i]);
		}

		currentStep ++;
		if (currentStep * botCheckStep > bots.Count)
		{
			currentStep = 0;
		}
		InstantiateBots();
	}

	void Initialize()
	{
	}

	void InstantiateBots()
	{
		for (int i = 0; i < maxBots - bots.Count; i++)
		{
			GameObject bot = Instantiate(GamePrefabs.Instance.bots.RandomItem(), wayPoints.RandomItem().position, Quaternion.identity);
			bot.transform.parent = botContainer;
		}
	}

	void CheckBot(Bot bot)
	{
		// Comparing squared distances avoids a square root.
		float distance = (player.position - bot.transform.position).sqrMagnitude;
		if (distance > sqrMaxBotDistance)
		{
			bot.gameObject.SetActive(false);
		}
		else
		{
			bot.gameObject.SetActive(true);
		}
	}
}
