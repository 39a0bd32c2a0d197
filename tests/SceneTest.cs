using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and PlayerPrefs with the example scene built, not yet started.
/// </summary>
public abstract class SceneTest
{
	protected readonly ExampleScene scene;

	protected readonly Player player;

	protected SceneTest()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		GBNHZshow.Instance.shown.Clear();
		LANRIDORFlurry.Instance.events.Clear();
		this.scene = ExampleScene.Build();
		this.scene.botManager.maxBots = 0;
		this.player = this.scene.player;
	}

	protected void Play()
	{
		this.scene.root.SetActive(true);
		Run(0.1f);
	}

	protected static void Run(float seconds, float frame = 1f / 60f)
	{
		for (float t = 0f; t < seconds; t += frame)
		{
			Engine.Frame(frame);
		}
	}

	protected T Get<T>() where T : Ability
	{
		return this.player.GetAbility<T>();
	}
}
