/// <summary>
/// The player's animal; Instance finds it in the scene on first use and caches it.
/// </summary>
public class Player : Animal
{
	private static Player instance;

	public static Player Instance
	{
		get
		{
			if (Player.instance == null)
			{
				Player.instance = UnityEngine.Object.FindObjectOfType<Player>();
			}
			return Player.instance;
		}
	}
}
