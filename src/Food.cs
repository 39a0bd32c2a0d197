using UnityEngine;

/// <summary>
/// Something that can be eaten bit by bit; it is gone once all of its size is eaten.
/// </summary>
public class Food : MonoBehaviour
{
	public float size = 1f;

	public float progress;

	private float eaten;

	public float Eat(EatAbility eater, float amount)
	{
		float bite = Mathf.Min(amount, this.size - this.eaten);
		this.eaten += bite;
		this.progress = this.eaten / this.size;
		if (this.eaten >= this.size)
		{
			eater.Ate(this.size);
			eater.trigger.Release(base.gameObject);
			UnityEngine.Object.Destroy(base.gameObject);
		}
		return bite;
	}

	/// <summary>
	/// The item's Food; a dead animal gets one the size of its body.
	/// </summary>
	public static Food Check(GameObject item)
	{
		Food food = item.GetComponent<Food>();
		if (food == null)
		{
			food = item.AddComponent<Food>();
			Animal animal = item.GetComponent<Animal>();
			if (animal != null)
			{
				food.size = animal.size;
			}
		}
		return food;
	}
}
