using UnityEngine;

/// <summary>
/// Show ads, this class must be attached to object
/// </summary>
public class AdsController : MonoBehaviour {

	/// <summary>
	/// Set you it to true for compile IN Android Studio
	/// </summary>
	public static bool AndroidStudioProyect = !UnityEngine.Debug.isDebugBuild;

	/// <summary>
	/// Holds the last string passed to VideoRewardResult; stays null until a result arrives and is
	/// never reset by showing another video.
	/// </summary>
	public static string videoRewardResult;
	private static int rewardSelected;

	/// <summary>
	/// Create a new Game Object whith Class AdsController attached
	/// You don't nead instance objects 
	/// </summary>
	static AdsController()
	{
		// Runs once, the first time any member of this class is used, so the object exists before
		// any call below.
		GameObject instanceObject = new GameObject(typeof(AdsController).Name);
		instanceObject.AddComponent<AdsController>();
		DontDestroyOnLoad(instanceObject);
	}

	public static void ShowInterstitial()
	{
		if (AndroidStudioProyect) {
			// Each call makes a fresh Java class handle and disposes it once the call returns.
			using (AndroidJavaClass clase = new AndroidJavaClass("com.game.LoadLibraries"))
				clase.CallStatic ("ShowInterstitialUnity");
		}
	}

	public static void ShowVideo()
	{
		if (AndroidStudioProyect) {
			using (AndroidJavaClass clase = new AndroidJavaClass("com.game.LoadLibraries"))
				clase.CallStatic ("ShowVideoUnity");
		}
	}

	public static void ShowVideoReward(int reward)
	{
		rewardSelected = reward;
		if (AndroidStudioProyect) {
			Debug.Log ("Reward " + reward);
			using (AndroidJavaClass clase = new AndroidJavaClass ("com.game.LoadLibraries"))
				clase.CallStatic ("ShowVideoRewardUnity");
		} else {
			Debug.Log ("Reward debug");
			// Finds the object by the name the static constructor gave it, so renaming that object
			// or the class breaks this lookup.
			GameObject.Find("AdsController").GetComponent<AdsController>().VideoRewardResult("true");
		}
	}

	public void VideoRewardResult(string complete)
	{
		videoRewardResult = complete;
		if (complete.CompareTo ("true") == 0) {
		}
	}

	public static void ShowBanner()
	{
		if (AndroidStudioProyect) {
			using (AndroidJavaClass clase = new AndroidJavaClass("com.game.LoadLibraries"))
				clase.CallStatic ("ShowBannerUnity");
		}
	}

	public static void HideBanner()
	{
		if (AndroidStudioProyect) {
			using (AndroidJavaClass clase = new AndroidJavaClass("com.game.LoadLibraries"))
				clase.CallStatic ("HideBannerUnity");
		}
	}

}
