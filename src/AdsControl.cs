/*
 * Keeps one AdsControl per scene and shows ads through GBNHZshow, either on a timer or after a
 * delay. Outside scene index 0, and while a MissionManager exists, Update shows an ad once 150
 * real-time seconds have passed since the last one and the player has taken no damage for 10
 * seconds. ShowDelayedAds waits the given real-time delay in a coroutine before showing one. Both
 * paths go through ShowAds, which records the time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AdsControl : MonoBehaviour
{
    public Text timerLog;
	static AdsControl _instance;

	public static AdsControl Instance
	{
		get {
			if(_instance == null)																	// lasy instance
            {																						
				_instance = GameObject.FindObjectOfType<AdsControl>();
				if(_instance == null)																// test if user(coder) has added manually
               {
					_instance = new GameObject("AdsControl", typeof(AdsControl)).GetComponent<AdsControl>();	// create one by hand :|
				}
			}
			return _instance;
		}
	}

	static float lastAds;
    public static float lastFreeModeAds;
    private int countPauses;
    private int countUpgrades;
    private int countWinLose;
    private Health playerHealth;

	void Awake() {
		if(_instance == null)
		{																							// Set instance in Awake, so that we don't have errors in Start ("Adverts instance not set"), when we call NextVideoTimer
			_instance = this;
		} else if(_instance != this)
		{
			// A second copy disables its own object, so only the first instance runs Update.
			this.gameObject.SetActive(false);
		}
	}
    void Start()
    {
        playerHealth = Player.Instance.GetAbility<Health>();
    }
    public void CountPauses()
	{
	}

	public void CountUpgrades()
	{
	}

	public void CountMaps()
	{
	}

	public void CountWinLose()
	{
	}

	void ShowAds()
	{
		lastAds = Time.realtimeSinceStartup;



        GBNHZshow.Instance.Show("missiontrigger2");
	}

    public void Update()
    {
        if (Application.loadedLevel != 0)
        {
            if (MissionManager.Instance!=null)
            {
				// Example: last ad at 100 s, last damage at 240 s; at 252 s both checks pass,
				// since 250 < 252.
				if (lastFreeModeAds + 150< Time.realtimeSinceStartup && playerHealth.lastDamage + 10 < Time.realtimeSinceStartup)
				{
					lastFreeModeAds = Time.realtimeSinceStartup;
					timerLog.text = lastFreeModeAds + "\n";
            			ShowAds();
				}




            }

        }
    }

    public void ShowDelayedAds(float delay)
	{
		StartCoroutine(ShowDelayedAdsCoroutine(delay));
	}

	IEnumerator ShowDelayedAdsCoroutine(float delay)
	{
		float t = Time.realtimeSinceStartup + delay;

		while (t > Time.realtimeSinceStartup)
		{
			yield return 0;
		}

		ShowAds();
	}
}
