/*
 * Cycles through the cams array, keeping only the one at index active and wrapping to the first
 * past the end.
 */
using UnityEngine;

public class CamChanger : MonoBehaviour
{
	public GameObject[] cams;
	public int index;

	void Start()
	{
		SetCam();
	}

	public void ChangeCam()
	{
		index  ++;
		SetCam();
	}

	void SetCam()
	{
		if (index >= cams.Length)
		{
			index = 0;
		}

		for (int i = 0; i < cams.Length; i++)
		{
			cams[i].SetActive(i == index);
		}
	}

	void Update()
	{
	}
}
