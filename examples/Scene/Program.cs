using LANRIDOR;
using UnityEngine;

/// <summary>
/// Plays the example scene for a while at 60 frames a second: the player is steered as a joystick
/// would, eats the food in reach with its button, then walks on.
/// </summary>
public static class Program
{
	public static int Main()
	{
		ExampleScene scene = ExampleScene.Build();
		scene.root.SetActive(true);
		MoveAbility move = scene.player.GetAbility<MoveAbility>();
		EatAbility eat = scene.player.GetAbility<EatAbility>();
		for (int frame = 1; frame <= 60 * 30; frame++)
		{
			Engine.Frame(1f / 60f);
			if (frame == 30)
			{
				eat.button.onClick.Invoke();
			}
			move.moveDirection = (frame > 60 * 10) ? new Vector3(0.3f, 1f, 0f) : Vector3.zero;
			if (frame % (60 * 5) == 0)
			{
				int alive = 0;
				foreach (Bot bot in scene.botManager.bots)
				{
					alive += (bot.GetAbility<Health>().Value > 0f) ? 1 : 0;
				}
				Debug.Log(string.Format("t={0:0}s money={1} health={2:0} satiety={3:0.0} bots alive={4} player at {5}", Time.time, GameManager.Instance.Money, scene.player.GetAbility<Health>().Value, scene.player.GetAbility<Satiety>().Value, alive, scene.player.transform.position));
			}
		}
		return 0;
	}
}
