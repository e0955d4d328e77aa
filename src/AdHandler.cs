/*
 * Starts Unity Ads on supported platforms and shows a video ad when one is ready. A static event
 * is raised only when the viewer watches the ad to the end, and the reward amount is read through
 * a static property.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdHandler : MonoBehaviour {

	// Singleton instance
	public static AdHandler instance;
	public static int AdReward { 
		get {
			// Falls back to searching the scene when Awake has not run yet; if the scene holds no
			// AdHandler, this lookup returns null and reading adReward from it throws.
			if(instance == null) return FindObjectOfType<AdHandler>().adReward;
			else return instance.adReward;
		} 
	}
	
	public  string androidID;
	public  string iosID;
	public  bool disableTestMode;
	
	[SerializeField] private int adReward;

	public delegate void AdEvent ();
	public static event AdEvent e_AdFinished;

	private string thisID;
	
	void Awake()
	{
		// The last AdHandler to wake becomes the shared instance.
		instance = this;
		
		if (Advertisement.isSupported) {			
			thisID = androidID;

			// Test ads are used only in debug builds, and only while disableTestMode is off.
			bool testMode = (Debug.isDebugBuild && !disableTestMode);
			
			Advertisement.allowPrecache = true;
			Advertisement.Initialize(thisID, testMode);
		}
	}

	public bool IsReady() {
		return Advertisement.isReady();
	}
	
	public void Play()
	{
		if (Advertisement.isReady()) {
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResultWithReward;
			Advertisement.Show(null, options);
		}
	}
	
	private void HandleShowResultWithReward (ShowResult result)
	{
		// Skipped and failed results match no case, so they raise nothing.
		switch (result) {
		case ShowResult.Finished:
			if(e_AdFinished != null) e_AdFinished();
			break;
		}
	}
}
