/*
 * Checks the ParkMenu scene through Play's typed commands. Each test starts from the reset state
 * that Play sets up. It loads the scene, calls handlers by name, and reads active flags,
 * CanvasGroup raycast blocking, particles and logged sounds. Loading the scene again partway
 * through a test checks what carries over into a fresh load.
 */
using UnityEngine;
using Xunit;

public class ParkMenuTests : Play
{
	/// <summary>
	/// Plays one teacup round: it picks level 0, drops both cups on the first hit area, sets the
	/// slider to 20 and waits 1.1 seconds.
	/// </summary>
	void RideTeacups()
	{
		Load("ParkMenu");
		Run("call selectPlayLevel 0");
		Drag("beginDrag cupGirls[0]", "onDragObj", "EndDragObj 0", "HitArea[0]");
		Drag("beginDrag cupGirls[1]", "onDragObj", "EndDragObj 0", "HitArea[0]");
		Run("call cupSliderSpeed cupSlider 20", "wait 1.1");
	}

	[Fact]
	public void PopupsAndNextButtonFollowTheRidesDone()
	{
		Load("ParkMenu");
		Assert.True(Shown("popup1"));
		RideTeacups();
		RideTeacups();
		Load("ParkMenu");
		Assert.False(Shown("popup1"));
		Assert.True(Shown("popup"));
		// After two rounds and a reload, playCount is still expected to read 0.
		Assert.Equal(0, CommonManager.playCount);
		Assert.False(Shown("nextBtn[0]"));
		// Play starts every level at 0, and nextBtn[0] stays hidden then, so this marks all six as
		// 1.
		tempVar.Levels = new[] { 1, 1, 1, 1, 1, 1 };
		Load("ParkMenu");
		Assert.True(Shown("nextBtn[0]"));
		tempVar.GameMode = "Level";
		Load("ParkMenu");
		Assert.True(Shown("nextBtn[1]"));
		// In Level mode, choosing level 3 opens only that level's panel and not the next one.
		Run("call selectPlayLevel 3");
		Assert.True(Shown("levelPanels[3]"));
		Assert.False(Shown("levelPanels[4]"));
	}

	[Fact]
	public void AWatchedVideoUnlocksTheRewardForGood()
	{
		Load("ParkMenu");
		Assert.False(TakesInput("rewardObjs[1]"));
		Run("call UnlockReward rewardBtns[1]");
		Assert.True(Shown("popups[0]"));
		Run("call VideoAdsManager.ShowRewardedAd");
		Assert.False(Shown("rewardBtns[1]"));
		Assert.True(TakesInput("rewardObjs[1]"));
		Assert.True(Obj("particles[0]").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(Obj("rewardObjs[1]").transform.position, Obj("particles[0]").transform.position);
		Assert.Contains("[sound] revealClip", output.ToString());
		// A new load reads the same per-test PlayerPrefs file, so the unlock must survive it while
		// reward 0 still offers its button.
		Load("ParkMenu");
		Assert.False(Shown("rewardBtns[1]"));
		Assert.True(TakesInput("rewardObjs[1]"));
		Assert.True(Shown("rewardBtns[0]"));
	}

	[Fact]
	public void WithNoVideoReadyTheOtherPopupShows()
	{
		// This is set before loading, so the unlock call takes the no-video branch.
		RewardedVideo.hasVideo = false;
		Load("ParkMenu");
		Run("call UnlockReward rewardBtns[0]");
		Assert.True(Shown("popups[1]"));
		Assert.False(Shown("popups[0]"));
	}
}
