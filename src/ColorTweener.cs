/*
 * Pulses the text's alpha between 0 and 1 in real time, at a rate set by speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorTweener : MonoBehaviour
{
	public float speed = 1.0f;

	public Text text;

	Color color;

	void Start()
	{
		color = text.color;
	}

	void Update()
    {
        color.a = (1.0f + Mathf.Cos(Time.realtimeSinceStartup * speed)) / 2.0f;

        text.color = color;
    }
}
