// Stands in for the ad service (AdsManager): no ad is ever ready, and showing one shows nothing.
public class AdsManager
{
	public static readonly AdsManager instance = new AdsManager();

	public bool CheckAds()
	{
		return false;
	}

	public bool IsAdsRewardReady()
	{
		return false;
	}

	public void ShowAds()
	{
	}
}
