/*
 * Cross-promotion unit: Init records first launch in PlayerPrefs, initialises the ad slots, shows
 * a loading overlay for waitingTime seconds and posts the app id to crossPromotionURL. A response
 * with at least three loaded products fills the slots, shows the more-games button, sets the
 * shared loaded flag and opens the popup for returning users; every successful response also sets
 * the rate level in config.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SUCrossPromotion : BaseSUUnit
{
	[SerializeField] CrossPromotionItem bigAd;
	[SerializeField] CrossPromotionItem[] smallAd;
	[SerializeField]
	Configuration config;
	
	public int android_id;
	public int iOS_id;

	[SerializeField] GameObject adObj;
	[SerializeField] GameObject moreGameButton;
	
	/// <summary>
	/// Set to 1 on the first Init, so later launches count as returning users.
	/// </summary>
	string key_userOpened = "__OPENED_ONCE__";
	bool returnUser;

	[SerializeField] string crossPromotionURL = "http://203.0.113.10/product/index.php/Global_advertise/get_android_ad";
	/// <summary>
	/// Static, so shared by every instance; ShowPopup and HidePopup do nothing while it is false.
	/// </summary>
	static bool isCrossPromotionLoaded;

    public static bool IsCrossPromotionLoaded
    {
        get
        {
            return isCrossPromotionLoaded;
        }
    }

    public Configuration Config
    {
        get
        {
            return config;
        }
    }

    /// <summary>
    /// Sent as appId; always android_id.
    /// </summary>
    public int id
	{
		get
		{
			return android_id;
		}
	}
	
	public void ShowPopup()
	{
		if(!isCrossPromotionLoaded)
			return;
		if(!adObj.activeInHierarchy)
			adObj.SetActive(true);
	}
	
	public void HidePopup()
	{
		if(!isCrossPromotionLoaded)
			return;
		if(adObj.activeInHierarchy)
			adObj.SetActive(false);
	}
	
	[SerializeField] GameObject crossObj;

    [SerializeField]
    GameObject loadingObj;

    [SerializeField]
    float waitingTime;

    /// <summary>
    /// Runs beside the request and hides the overlay after waitingTime whether or not loading
    /// finished.
    /// </summary>
    IEnumerator Loading()
    {
        loadingObj.SetActive(true);
        yield return new WaitForSeconds(waitingTime);
        loadingObj.SetActive(false);
    }

	public void ShowOnUI(bool show)
	{
		crossObj.SetActive(show);
	}

	public void Close()
	{
		adObj.SetActive(false);
	}

	public override void Init ()
	{
        // A missing key reads as 0, so only the first launch is new; the flag is saved right away.
        int userOpened = PlayerPrefs.GetInt(key_userOpened, 0);
		returnUser = userOpened == 1 ? true : false;
		print("Return user? " + returnUser);
		if (!returnUser)
		{
			PlayerPrefs.SetInt(key_userOpened, 1);
			PlayerPrefs.Save();
		}
		
		bigAd.Init();
		foreach(CrossPromotionItem smItem in smallAd)
		{
			smItem.Init();
		}
		StartCoroutine(LoadCrossPromotion());
        StartCoroutine(Loading());

		if(moreGameButton != null)
			moreGameButton.SetActive(false);
	}

    [System.Serializable]
    public class Configuration
    {
        public int minLevelShowRate;

        public void SetMinLevelShowRate(int level)
        {
            minLevelShowRate = level;
        }
    }
	
	IEnumerator LoadCrossPromotion()
	{
		bool reload = false;
		// Cleared at each attempt, including retries.
		isCrossPromotionLoaded = false;

        WWWForm form = new WWWForm();
        form.AddField("appId", id);
        using (WWW w = new WWW(crossPromotionURL, form.data))
        {
            yield return w;
            if(string.IsNullOrEmpty(w.error))
            {
                int count = 0;
                CrossPromoJSON json = JsonUtility.FromJson<CrossPromoJSON>(w.text);
                // E.g. a valid big ad plus two valid small ads reaches the threshold of 3.
                if(json.smart_more_app.big_ad.isLoaded())
                    count++;
                foreach(CrossPromoJSON.Product p in json.smart_more_app.small_ad)
                {
                    if(p.isLoaded())
                        count++;
                }

                // Below three, the slots stay empty and the flag stays false, but the rate level
                // is still set.
                if(count >= 3)
                {
                    count = 0;
                    // Only the total is checked, so entries that failed isLoaded are still passed
                    // to their slots.
                    bigAd.LoadItem(json.smart_more_app.big_ad);
                    foreach(CrossPromotionItem cri in smallAd)
                    {
                        // Small entries fill the slots in order, one per slot; slots past the
                        // last entry stay empty.
                        if(count < json.smart_more_app.small_ad.Length)
                            cri.LoadItem(json.smart_more_app.small_ad[count++]);
                    }

                    if(moreGameButton != null)
                        moreGameButton.SetActive(true);
                    isCrossPromotionLoaded = true;

                    if(returnUser)
                        ShowPopup();
                    
                }

                config.SetMinLevelShowRate(json.number_level_passed_to_rate.rate_condition);
                reload = false;
            }
            else
            {
                reload = true;
            }
        }

		// Any request error restarts the whole coroutine immediately with no delay, repeating
		// until a request succeeds.
		if(reload)
		{
			yield return StartCoroutine(LoadCrossPromotion());
        }
	}
}
