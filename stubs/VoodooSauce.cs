// Stand-in for the VoodooSauce ad and A/B-testing SDK: no ads are shown; each call is recorded in events and printed.
// The cohort is settable (VOODOO_COHORT at start); a rewarded video, when available, completes on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class VoodooSauce
{
	public static string cohort = Environment.GetEnvironmentVariable("VOODOO_COHORT");
	public static bool rewardedVideoAvailable = true;
	public static List<string> events = new List<string>();

	static void Log(string call)
	{
		events.Add(call);
		Console.WriteLine("[VoodooSauce] " + call);
	}

	public static string GetPlayerCohort() => cohort;

	public static void SetInterstitialAdsDisplayConditions(int delayBeforeFirst, int delayBetween, int maxGamesBetween) => Log($"SetInterstitialAdsDisplayConditions {delayBeforeFirst} {delayBetween} {maxGamesBetween}");

	public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties = null) => Log("TrackCustomEvent " + eventName + (eventProperties == null ? "" : string.Concat(eventProperties.Select(p => $" {p.Key}={p.Value}"))));

	public static void OnGameStarted() => Log("OnGameStarted");

	public static void OnGameFinished(bool levelComplete, float score) => Log($"OnGameFinished {levelComplete} {score}");

	public static bool IsRewardedVideoAvailable() => rewardedVideoAvailable;

	public static void ShowRewardedVideo(Action<bool> onComplete)
	{
		bool shown = rewardedVideoAvailable;
		Log("ShowRewardedVideo " + shown);
		Host.NextFrame(() => onComplete(shown));
	}

	public static void ShowCrossPromo() => Log("ShowCrossPromo");

	public static void HideCrossPromo() => Log("HideCrossPromo");

	public static void HideBanner() => Log("HideBanner");

	public static void ShowCohortDebugMenu() => Log("ShowCohortDebugMenu");
}
