// Stand-in for the rewarded-video ad network, an outside service that is not rebuilt: a video is
// ready as soon as one is asked for, and each one shown is reported watched to the end.
using System;
using UnityEngine;

public static class RewardedVideo
{
	/// <summary>
	/// Whether the network has a video to give.
	/// </summary>
	public static bool hasVideo = true;

	public static void Request(Action onReady)
	{
		if (hasVideo)
			onReady();
	}

	public static void Show(Action<bool> onClosed)
	{
		Debug.Log("[ad] rewarded video watched");
		onClosed(true);
	}
}
