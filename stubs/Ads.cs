// Stand-in for the ad SDK (namespace cdi.ad): an ad service is not rebuilt. Banners and interstitials log
// a line; a rewarded video logs a line and reports that it was watched to the end.
using System;
using UnityEngine;

namespace cdi.ad
{
	public static class AdsMaster
	{
		public static void HideBanner() => Debug.Log("Ads: hide banner");
		public static void ShowBanner(Action onShown)
		{
			Debug.Log("Ads: show banner");
			onShown?.Invoke();
		}
		public static void ShowInterstitial(Action onShown, Action onClosed)
		{
			Debug.Log("Ads: show interstitial");
			onShown?.Invoke();
			onClosed?.Invoke();
		}
		public static void ShowReward(Action<bool> onFinished)
		{
			Debug.Log("Ads: rewarded video watched to the end");
			onFinished?.Invoke(true);
		}
	}

	public class AdsMasterSettingLoader
	{
		public static AdsMasterSettingLoader Instance { get; } = new AdsMasterSettingLoader();
		public void hideBanner() => Debug.Log("Ads settings: hide banner");
		public void showBanner() => Debug.Log("Ads settings: show banner");
		public void ShowInterstitial() => Debug.Log("Ads settings: show interstitial");
		public void GameOver() => Debug.Log("Ads settings: game over");
	}
}
