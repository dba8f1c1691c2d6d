using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// On the dress-up's video object: tells the dress-up, when it is turned on, that a rewarded video
/// is ready, and shows the video through VideoAdHandler. The dress-up's VideoAdAvailable and
/// VideoAdComplete are wired to the two events.
/// </summary>
public class VideoAdsManager : MonoBehaviour
{
	public UnityEvent onVideoAvailable = new UnityEvent();
	public UnityEvent onVideoComplete = new UnityEvent();

	void OnEnable()
	{
		if (VideoAdHandler.Instance != null && VideoAdHandler.Instance.IsRewardedVideoAvailable())
		{
			onVideoAvailable.Invoke();
		}
	}
	/// <summary>
	/// Shows the video; onVideoComplete is raised once the reward comes. With no video loaded,
	/// VideoAdHandler asks for one and nothing is raised.
	/// </summary>
	public void ShowRewardedAd()
	{
		if (VideoAdHandler.Instance != null)
		{
			VideoAdHandler.Instance.ShowRewardVideo(VideoRewarded);
		}
	}
	void VideoRewarded()
	{
		onVideoComplete.Invoke();
	}
}
