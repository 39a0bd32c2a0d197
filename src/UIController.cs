/*
 * Drives the screen fader and the progress bars. FadeTo and ShowProgressBar each keep one running
 * coroutine and stop it before starting another, so the newer call wins. NewProgressBar clones the
 * shared bar and runs the clone on its own, destroying it at the end. ShowProgress and
 * ResetProgressBar set the shared bar at once and stop its running animation; clones are not
 * affected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen fades and the progress bars with their icon.
/// </summary>
public class UIController : MonoBehaviour
{
	private static UIController instance;

	public Image damageFader;

	public Image fader;

	public ProgressBar progressBar;

	private Coroutine fadeCoroutine;

	private Coroutine progressCoroutine;

	public static UIController Instance
	{
		get
		{
			if (UIController.instance == null)
			{
				UIController.instance = UnityEngine.Object.FindObjectOfType<UIController>();
			}
			return UIController.instance;
		}
	}

	public void FadeTo(Color color, float seconds)
	{
		if (this.fadeCoroutine != null)
		{
			base.StopCoroutine(this.fadeCoroutine);
		}
		this.fadeCoroutine = base.StartCoroutine(this.FadeCoroutine(color, seconds));
	}

	private IEnumerator FadeCoroutine(Color color, float seconds)
	{
		Color from = this.fader.color;
		// Unscaled time keeps the fade running while the time scale is 0. With seconds 2, the
		// color is halfway at t 1. With seconds 0 or less the loop is skipped, and the color is
		// set at once.
		for (float t = 0f; t < seconds; t += Time.unscaledDeltaTime)
		{
			this.fader.color = Color.Lerp(from, color, t / seconds);
			yield return null;
		}
		// The final set lands exactly on the target, which the last loop step stops short of.
		this.fader.color = color;
	}

	public void ShowProgressBar(Sprite icon, float from, float to, float seconds, bool realTime)
	{
		if (this.progressCoroutine != null)
		{
			base.StopCoroutine(this.progressCoroutine);
		}
		this.progressCoroutine = base.StartCoroutine(this.ProgressCoroutine(this.progressBar, icon, from, to, seconds, realTime));
	}

	public void NewProgressBar(Sprite icon, float from, float to, float seconds, bool realTime)
	{
		ProgressBar bar = UnityEngine.Object.Instantiate<ProgressBar>(this.progressBar);
		// The clone goes next to the shared bar, under the same parent.
		bar.transform.SetParent(this.progressBar.transform.parent);
		base.StartCoroutine(this.ProgressCoroutine(bar, icon, from, to, seconds, realTime));
	}

	private IEnumerator ProgressCoroutine(ProgressBar bar, Sprite icon, float from, float to, float seconds, bool realTime)
	{
		bar.icon.sprite = icon;
		bar.gameObject.SetActive(true);
		// realTime picks unscaled time, so the bar still moves while the game is paused.
		for (float t = 0f; t < seconds; t += realTime ? Time.unscaledDeltaTime : Time.deltaTime)
		{
			bar.FillAmount = Mathf.Lerp(from, to, t / seconds);
			yield return null;
		}
		bar.FillAmount = to;
		// The shared bar is reused, so it is only hidden; clones are destroyed.
		if (bar == this.progressBar)
		{
			bar.gameObject.SetActive(false);
		}
		else
		{
			UnityEngine.Object.Destroy(bar.gameObject);
		}
	}

	public void ResetProgressBar(Sprite icon, float value)
	{
		this.ShowProgress(icon, value, 1f, false);
	}

	public void ShowProgress(Sprite icon, float value, float max, bool hide)
	{
		if (this.progressCoroutine != null)
		{
			base.StopCoroutine(this.progressCoroutine);
		}
		this.progressBar.icon.sprite = icon;
		// The fill is a share of max: value 30 of max 120 fills 0.25.
		this.progressBar.FillAmount = value / max;
		this.progressBar.gameObject.SetActive(!hide);
	}
}
