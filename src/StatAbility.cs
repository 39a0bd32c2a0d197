using UnityEngine;

/// <summary>
/// A value between 0 and maxValue that starts full. Falling under lowValue calls OnLowValue once,
/// climbing back calls OnNormalValue once.
/// </summary>
public class StatAbility : PassiveAbility
{
	public float maxValue = 100f;

	public float[] perLevelMaxValues;

	public float lowValue = 10f;

	private float value;

	private bool low;

	public float Value
	{
		get
		{
			return this.value;
		}
		set
		{
			this.value = Mathf.Clamp(value, 0f, this.maxValue);
			if (!this.low && this.value < this.lowValue)
			{
				this.low = true;
				this.OnLowValue();
			}
			else if (this.low && this.value >= this.lowValue)
			{
				this.low = false;
				this.OnNormalValue();
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.value = this.maxValue;
	}

	public override void UpdateLevel()
	{
		if (this.perLevelMaxValues != null && this.perLevelMaxValues.Length > 0)
		{
			this.maxValue = this.perLevelMaxValues[base.level];
		}
	}

	public void UpdateToMaxValue()
	{
		this.Value = this.maxValue;
	}

	protected virtual void OnLowValue()
	{
	}

	protected virtual void OnNormalValue()
	{
	}
}
