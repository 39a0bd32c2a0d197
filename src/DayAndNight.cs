/*
 * Cycles skybox exposure and ambient intensity between 0.5 and 1.1 over a 720-second period, half
 * of it being DayLength.
 */
using UnityEngine;

public class DayAndNight : MonoBehaviour
{
	float DayLength = 360f;
	float DayFrequency;
	float defaultExposure = 0.8f;
	float exposure;

	void Start()
	{
		DayFrequency = Mathf.PI / DayLength;
	}

	void Update()
	{
		exposure = defaultExposure + Mathf.Cos(Time.time * DayFrequency) * 0.3f;
		RenderSettings.skybox.SetFloat("_Exposure", exposure);
		RenderSettings.ambientIntensity = exposure;
	}
}
