using UnityEngine;

/// <summary>
/// The rewarded video. When enabled it asks the ad network for a video and tells the level manager
/// once one is ready; a video watched to the end tells it VideoAdComplete.
/// </summary>
public class VideoAdsManager : MonoBehaviour
{
	public GameObject levelMngr;

	void OnEnable()
	{
		RewardedVideo.Request(VideoReady);
	}

	void VideoReady()
	{
		levelMngr.SendMessage("VideoAdAvailable");
	}

	public void ShowRewardedAd()
	{
		RewardedVideo.Show(VideoClosed);
	}

	void VideoClosed(bool watched)
	{
		if (watched)
			levelMngr.SendMessage("VideoAdComplete");
	}
}
