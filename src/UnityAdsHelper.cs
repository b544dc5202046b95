using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads: an interstitial between days, and the rewarded ad whose reward goes to
/// Controller_Game once the ad was watched to the end.
/// </summary>
public class UnityAdsHelper : Singleton<UnityAdsHelper>
{
	/// <summary>
	/// Shows nothing once the remove-ads item has been bought.
	/// </summary>
	public void ShowAd()
	{
		if (PlayerPrefs.GetInt("RemoveADs", 0) == 1)
			return;

		Advertisement.Show();
	}

	public void ShowRewardedAd()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			Controller_Game.Instance.RewardAD();
		}
		else
		{
			Debug.Log("Rewarded ad not finished: " + result);
		}
	}
}
