/*
 * Wraps the Chartboost ad SDK in one persistent object that caches, checks and shows interstitial,
 * more-apps and rewarded video ads at the default location. Bind finds or creates that object
 * before the first scene loads and makes sure a Chartboost component exists. OnEnable and
 * OnDisable add and remove handlers for the SDK's static events, and most of those handlers only
 * log. Update polls ad availability once a second into flags that the Has and Show methods read. A
 * rewarded video's completion event is forwarded to the IRewardedAds receiver stored by the last
 * successful ShowRewardedVideo call.
 */
using UnityEngine;
using System;
using ChartboostSDK;

public class ChartboostManager : MonoBehaviour
{
    /// <summary>
    /// Set only by Bind, which runs before the first scene loads, so scene scripts can already read
    /// instance from their Awake or Start.
    /// </summary>
    private static ChartboostManager m_instance;
    public static ChartboostManager instance {
        get {
            return m_instance;
        }
    }

    private CBInPlay inPlayAd;

    /// <summary>
    /// Availability flags refreshed by Update at most once a second, so callers see values up to
    /// about a second old. All of them read false until the first poll.
    /// </summary>
    private bool hasInterstitial;
    private bool hasMoreApps;
    private bool hasRewardedVideo;
    private bool hasInPlay;

    /// <summary>
    /// Unscaled time at which Update next polls; because it starts at 0, the first Update polls at
    /// once.
    /// </summary>
    private float timeRef;

    private bool ageGate;
    private bool activeAgeGate;

    private CBStatusBarBehavior statusBar;

    /// <summary>
    /// Passed to the SDK in Start. The show flags below are the answers returned by the
    /// shouldDisplay callbacks, so with their initial true values every display request the SDK
    /// asks about is allowed.
    /// </summary>
    private bool autocache = true;
    private bool showInterstitial = true;
    private bool showMoreApps = true;
    private bool showRewardedVideo = true;

	/// <summary>
	/// Runs once before the first scene loads, so the manager exists without being placed in any
	/// scene. If scenes already hold managers, the first one found is used. DontDestroyOnLoad keeps
	/// it alive across scene changes. A Chartboost component is added to it only when none exists
	/// anywhere, so the SDK component is not duplicated.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Bind () {
        ChartboostManager[] cbm = FindObjectsOfType<ChartboostManager> ();
        if (cbm.Length != 0) {
            m_instance = cbm [0];
        } else {
            GameObject cbmObj = new GameObject ("ChartboostManager");
            m_instance = cbmObj.AddComponent<ChartboostManager> ();
        }
        DontDestroyOnLoad (m_instance.gameObject);
        Chartboost[] chartboost = FindObjectsOfType<Chartboost> ();
        if (chartboost.Length == 0) {
            m_instance.gameObject.AddComponent<Chartboost> ();
        }
    }

    /// <summary>
    /// Receives the reward of the current rewarded video; set in ShowRewardedVideo and read in
    /// didCompleteRewardedVideo.
    /// </summary>
    private IRewardedAds m_rewardedAds;

    /// <summary>
    /// Handlers are added on every enable and removed in OnDisable. The two lists must stay in
    /// step, or a re-enabled manager would get each event twice, or would keep handlers attached
    /// while disabled.
    /// </summary>
    void OnEnable()
	{
        SetupDelegates();
	}

	/// <summary>
	/// Runs after Bind and OnEnable, so the handlers are already attached when the first
	/// interstitial and rewarded video cache requests reach the SDK.
	/// </summary>
	void Start () 
	{
        Chartboost.setAutoCacheAds(autocache);
        Chartboost.setMediation(CBMediation.AdMob, "1.0");
        Debug.Log("soltebex: CB Is Initialized: " + Chartboost.isInitialized());

        Chartboost.setAutoCacheAds(autocache);
        CacheIntersitial ();
        CacheRewardedVideo ();

	}

    /// <summary>
    /// Function for init all delegates which ones have in plugin chat boost.
    /// Actions will response while some behavior of game.
    /// </summary>
    void SetupDelegates()
	{
		
		Chartboost.didInitialize += didInitialize;
		
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.willDisplayVideo += willDisplayVideo;

	}

	void Update()
	{
		//check has ad
		if (Time.unscaledTime > timeRef) 
		{
            this.hasInterstitial = Chartboost.hasInterstitial(CBLocation.Default);
            this.hasMoreApps = Chartboost.hasMoreApps(CBLocation.Default);
            this.hasRewardedVideo = Chartboost.hasRewardedVideo(CBLocation.Default);
            this.hasInPlay = Chartboost.hasInPlay(CBLocation.Default);
            // Schedules the next poll one second later. For example, a poll at 5.3 s sets timeRef
            // to 6.3 s, and every frame until then skips the SDK calls.
            this.timeRef = Time.unscaledTime + 1.0f;
		}
	}

    /// <summary>
    /// Function for cache intersitial ad of chart boost
    /// </summary>
    public void CacheIntersitial()
	{
        Chartboost.cacheInterstitial (CBLocation.Default);
	}

    /// <summary>
    /// Function check has intersitial ad of chart boost
    /// </summary>
    public bool HasIntersitial()
    {
        // Returns the cached flag, not a live SDK query, so it can lag a freshly cached ad by up
        // to a second.
        return this.hasInterstitial;
    }

    /// <summary>
    /// Show intersitial ad of chart boost.
    /// </summary>
    public void ShowIntersitial()
	{
        // When the flag is false, nothing is shown and only a log line is written; this method
        // does not request a new cache.
        if (this.hasInterstitial)
            Chartboost.showInterstitial (CBLocation.Default);
        else
            Debug.Log("soltebex: CB Intersitial CB not ready");
	}

    /// <summary>
    /// Function for cache rewarded video ad of chart boost
    /// </summary>
    public void CacheRewardedVideo() {
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    /// <summary>
    /// Function check has rewarded video ad of chart boost
    /// </summary>
    public bool HasRewardedVideo() {
        return hasRewardedVideo;
    }

    /// <summary>
    /// Show rewared video ad of chart boost.
    /// </summary>
    public void ShowRewardedVideo(IRewardedAds ra)
	{
        // The receiver is stored only when a video is actually shown. It is not cleared
        // afterwards, so it stays the target of completion events until a later successful call
        // replaces it.
        if (hasRewardedVideo) {
            this.m_rewardedAds = ra;
            Chartboost.showRewardedVideo(CBLocation.Default);
        } else
            Debug.Log("soltebex: CB Rewarded Video CB not Ready");
	}

    /// <summary>
    /// Function for cache more apps ad of chart boost
    /// </summary>
    public void CacheMoreApps()
    {
        Chartboost.cacheMoreApps(CBLocation.Default);
    }

    /// <summary>
    /// Function check has more apps ad of chart boost
    /// </summary>
    public bool HasMoreApps()
    {
        return hasMoreApps;
    }

    /// <summary>
    /// Show more apps ad of chart boost.
    /// </summary>
    public void ShowMoreApps()
    {
        if (hasMoreApps)
            Chartboost.showMoreApps(CBLocation.Default);
        else
            Debug.Log("soltebex: CB More apps CB not ready");
    }

    /// <summary>
    /// Cache, show and click in play ad of chart boost, then pass the age gate
    /// </summary>
    private void Functions()
    {
        // Requests an in-play cache and then asks for an in-play ad straight away. When getInPlay
        // gives null, show and click are both skipped, but the age gate is still reported as
        // passed.
        Chartboost.cacheInPlay(CBLocation.Default);
        inPlayAd = Chartboost.getInPlay(CBLocation.Default);
        if (inPlayAd != null)
            inPlayAd.show();

        if (inPlayAd != null)
            inPlayAd.click();

        Chartboost.didPassAgeGate(true);
    }
		
	/// <summary>
	/// Removes exactly the handlers SetupDelegates added. The SDK events are static, so any handler
	/// left attached would keep this object reachable and receiving events after it is disabled.
	/// </summary>
	void OnDisable()
	{
		Chartboost.didInitialize -= didInitialize;

        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;

        Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps -= didDismissMoreApps;
        Chartboost.didCloseMoreApps -= didCloseMoreApps;
        Chartboost.didClickMoreApps -= didClickMoreApps;
        Chartboost.didCacheMoreApps -= didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;

        Chartboost.didFailToRecordClick -= didFailToRecordClick;

        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;

        Chartboost.didCacheInPlay -= didCacheInPlay;
        Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;

        Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
        Chartboost.willDisplayVideo -= willDisplayVideo;
	}

    /// <summary>
    /// Response of invoking start method of chart boost.
    /// </summary>
	void didInitialize(bool status)
	{
        Debug.Log(string.Format("soltebex: CB didInitialize: {0}", status));
	}		

	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error) 
    {
        Debug.Log(string.Format("soltebex: CB didFailToLoadInterstitial: {0} at location {1}", error, location));
    }

    void didDismissInterstitial(CBLocation location) 
    {
        Debug.Log("soltebex: CB didDismissInterstitial: " + location);
    }

    void didCloseInterstitial(CBLocation location) 
    {
        Debug.Log("soltebex: CB didCloseInterstitial: " + location);
    }

    void didClickInterstitial(CBLocation location) 
    {
        Debug.Log("soltebex: CB didClickInterstitial: " + location);
    }

    void didCacheInterstitial(CBLocation location) 
    {
        Debug.Log("soltebex: CB didCacheInterstitial: " + location);
    }

    /// <summary>
    /// The SDK receives the return value as the answer for displaying an interstitial at that
    /// location; showInterstitial is never changed in this class.
    /// </summary>
    bool shouldDisplayInterstitial(CBLocation location) 
    {
        Debug.Log("soltebex: CB shouldDisplayInterstitial @" + location + " : " + showInterstitial);
        return showInterstitial;
    }

    void didDisplayInterstitial(CBLocation location)
    {
        Debug.Log("soltebex: CB didDisplayInterstitial: " + location);
    }
	
	#region capping callbacks
    void didFailToLoadMoreApps(CBLocation location, CBImpressionError error) 
    {
        Debug.Log(String.Format("soltebex: CB didFailToLoadMoreApps: {0} at location: {1}", error, location));
    }

    void didDismissMoreApps(CBLocation location) 
    {
        Debug.Log(String.Format("soltebex: CB didDismissMoreApps at location: {0}", location));
    }

    void didCloseMoreApps(CBLocation location) 
    {
        Debug.Log(String.Format("soltebex: CB didCloseMoreApps at location: {0}", location));
    }

    void didClickMoreApps(CBLocation location) 
    {
        Debug.Log(String.Format("soltebex: CB didClickMoreApps at location: {0}", location));
    }

    void didCacheMoreApps(CBLocation location) 
    {
        Debug.Log(String.Format("soltebex: CB didCacheMoreApps at location: {0}", location));
    }

    bool shouldDisplayMoreApps(CBLocation location) 
    {
        Debug.Log(String.Format("soltebex: CB shouldDisplayMoreApps at location: {0}: {1}", location, showMoreApps));
        return showMoreApps;
    }

    void didDisplayMoreApps(CBLocation location) 
    {
        Debug.Log("soltebex: CB didDisplayMoreApps: " + location);
    }

    void didFailToRecordClick(CBLocation location, CBClickError error) 
    {
        Debug.Log(String.Format("soltebex: CB didFailToRecordClick: {0} at location: {1}", error, location));
    }
    #endregion

    #region RewardedVideo Callbacks
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) 
	{
        Debug.Log(String.Format("soltebex: CB didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	void didDismissRewardedVideo(CBLocation location) 
	{
        Debug.Log("soltebex: CB didDismissRewardedVideo: " + location);
	}
	
	void didCloseRewardedVideo(CBLocation location) 
	{
        Debug.Log("soltebex: CB didCloseRewardedVideo: " + location);
	}
	
	void didClickRewardedVideo(CBLocation location) 
	{
        Debug.Log("soltebex: CB didClickRewardedVideo: " + location);
	}

    void didCacheRewardedVideo(CBLocation location) 
	{
        Debug.Log("soltebex: CB didCacheRewardedVideo: " + location);
	}

    /// <summary>
    /// Works like shouldDisplayInterstitial, but for rewarded videos; showRewardedVideo is never
    /// changed in this class, so the answer is always true.
    /// </summary>
    bool shouldDisplayRewardedVideo(CBLocation location) 
    {
        Debug.Log("soltebex: CB shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo);
        return showRewardedVideo;
    }

    /// <summary>
    /// Forwards the SDK's reward amount to the stored receiver. If no video was shown through
    /// ShowRewardedVideo, the receiver is null and only the log line runs.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward) 
    {
        Debug.Log(String.Format("soltebex: CB didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
        if (m_rewardedAds != null)
            m_rewardedAds.OnRewardedAdsSucceed(reward);
    }

    void didDisplayRewardedVideo(CBLocation location) 
    {
        Debug.Log("soltebex: CB didDisplayRewardedVideo: " + location);
    }
	#endregion
	
	#region InPlay callbacks
	void didCacheInPlay(CBLocation location)	
	{
        Debug.Log("soltebex: CB didCacheInPlay called: " + location);
	}
		
		
	void didFailToLoadInPlay(CBLocation location, CBImpressionError error)	
	{
        Debug.Log(String.Format("soltebex: CB didFailToLoadInPlay: {0} at location: {1}", error, location));
	}
	#endregion

	#region Video callbacks
		
	void didPauseClickForConfirmation() 
	{
		
	}

	void willDisplayVideo(CBLocation location) 
    {
        Debug.Log("soltebex: CB willDisplayVideo: " + location);
	}
	#endregion

    /// <summary>
    /// Track IAP Event
    /// </summary>
	void TrackIAP() 
	{
		Debug.Log("TrackIAP");
		// Reports a Google Play purchase to the SDK using the literal item, price, currency and
		// purchase fields given here.
		Chartboost.trackInAppGooglePlayPurchaseEvent("SampleItem", "TestPurchase", "0.99", "USD", "ProductID", "PurchaseData", "PurchaseSignature");
	}
}
