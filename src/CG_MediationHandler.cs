using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Rewarded-video side of the ad mediation, kept across scenes: it loads one video at a time and
/// shows it when asked. A second copy destroys itself.
/// </summary>
public class CG_MediationHandler : MonoBehaviour
{
	public static CG_MediationHandler Instance;
	public RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// The rewarded-video ad unit; the default is Google's sample test unit.
	/// </summary>
	public string rewardedVideoAdUnitId = "ca-app-pub-3940256099942544/5224354917";

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		rewardBasedVideo = RewardBasedVideoAd.Instance;
	}
	void Start()
	{
		// The first video is loaded at once, so one is ready when a level offers it.
		if (Instance == this)
		{
			RequestRewardBasedVideo();
		}
	}
	public void RequestRewardBasedVideo()
	{
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, rewardedVideoAdUnitId);
	}
	/// <summary>
	/// Shows the loaded video; does nothing while none is loaded.
	/// </summary>
	public void ShowRewardBasedVideo()
	{
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
	}
}
