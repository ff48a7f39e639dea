// Stand-ins for the two ad services' managers. No network is reached: an interstitial "loads" at
// once unless the environment variable NO_ADS is set, and showing one only prints.
using System;

public class AdmobManager {
	public static AdmobManager instance = new AdmobManager ();
	bool interstitialLoaded;

	public void RequestBanner () { }
	/// <summary>The flag that the callers pass changes nothing here.</summary>
	public void RequestInterstitial (bool flag) {
		if (Environment.GetEnvironmentVariable ("NO_ADS") == null)
			interstitialLoaded = true;
	}
	public bool IsInterstitialReady () { return interstitialLoaded; }
	public void ShowInterstitial () {
		if (interstitialLoaded)
			Console.WriteLine ("interstitial ad shown");
		interstitialLoaded = false;
	}
}

public class IAS_Manager {
	public static IAS_Manager Instance = new IAS_Manager ();

	public void ResetMainBanners () { Console.WriteLine ("main banners reset"); }
}
