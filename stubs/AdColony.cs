// Stand-in for the AdColony video-ad SDK: a configured zone has a video unless a test switched videos
// off; a video shown plays through at once.
using System;
using System.Collections.Generic;

public static class AdColony {
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static bool videosOff;
	static HashSet<string> zones = new HashSet<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds) { zones.UnionWith(zoneIds); }
	public static bool IsVideoAvailable(string zoneId) { return !videosOff && zones.Contains(zoneId); }

	public static void ShowVideoAd() {
		if (OnVideoStarted != null) OnVideoStarted();
		if (OnVideoFinished != null) OnVideoFinished(true);
	}

	public static void Reset() { zones.Clear(); videosOff = false; OnVideoStarted = null; OnVideoFinished = null; }
}
