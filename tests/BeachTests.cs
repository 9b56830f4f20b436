/*
 * Covers the beach scene's three stages, chosen by setting CommonManager.beachLevel before Load.
 * The stages are scooping sand and building a castle, the girl's boat ride, and drawing lines,
 * filling the bucket and decorating with shells. Scoop carries a tool from a pile to a target in
 * one drag, and DrawLine runs Tool1Drag five times over sands11[3]. ToTheShells replays the third
 * stage up to the shells, so the reward test can reach that point twice. Fixed waits let timed
 * movements and animations finish before each check.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BeachTests : Play
{
	static float Y(string name)
	{
		return Obj(name).transform.position.y;
	}

	static float Fill(string line)
	{
		return Obj(line).GetComponent<Image>().fillAmount;
	}

	/// <summary>
	/// Passing a screen point for the target drops the scoop away from the bucket.
	/// </summary>
	void Scoop(string pile, string to = "bucket")
	{
		Run("call ToolBeginDrag", "mouse " + pile, "call ToolDrag", "mouse " + to, "call ToolDrag", "call EndDrag");
	}

	void DrawLine()
	{
		Run("call Tool1BeginDrag", "mouse sands11[3]", "repeat 5 call Tool1Drag", "call Tool1EndDrag");
	}

	void ScoopAll(string piles)
	{
		for (int n = 0; n < 3; n++)
			Scoop(piles + "[" + n + "]");
	}

	/// <summary>
	/// Pours the bucket onto the first sand part and waits for the pour. It then drags the part to
	/// the seventh hand point and waits for it to settle. These are the steps A3 checks one by one.
	/// </summary>
	void PourAndPlaceTheBucket()
	{
		Drag("BucketBeginDreag bucket", "BucketDrag", "BucketEndDrag", "bucketSParts[0]");
		Run("wait 4");
		Drag("BucketBeginDreag bucketSParts[0]", "BucketDrag", "BucketEndDrag", "handAnimPoints[6]");
		Run("wait 2.4");
	}

	void ToTheShells()
	{
		// The level is set again on each call, so a second call restarts the third stage rather
		// than going on from where the first ended.
		CommonManager.beachLevel = 2;
		Load("Beach");
		DrawLine();
		DrawLine();
		ScoopAll("sandds");
		PourAndPlaceTheBucket();
	}

	[Fact]
	public void A1ScoopsTheSandPoursItAndBuildsACastle()
	{
		Load("Beach");
		// A scoop carried away from the bucket leaves the pile in place.
		Scoop("sands[0]", "100 100");
		Assert.True(Shown("sands[0]"));
		float sand = Y("sandB");
		ScoopAll("sands");
		Assert.False(Shown("sands[2]") || Shown("tools[0]"));
		// The three scoops raise the sand in the bucket by 0.6 in total, compared to three
		// decimals.
		Assert.Equal(sand + 0.6f, Y("sandB"), 3);
		Assert.True(TakesInput("bucket"));
		Drag("BucketBeginDreag bucket", "BucketDrag", "BucketEndDrag", "sandBig");
		Assert.True(Shown("sandBig") && Playing("bucket", "RotateZTo-70"));
		Run("wait 2");
		Assert.True(Shown("girls[1]") && Shown("panel2"));
		Assert.False(Shown("girls[0]"));
		Run("call ShowPanel2Group 1");
		Assert.True(Shown("panel2G2"));
		Assert.False(Shown("panel2G1"));
		// A castle dropped away from the sand shows no model. Only the drop on sandBig sets
		// castelSprs[2].
		Drag("CastelBeginDreag panel2G2/2", "CastelDrag", "CastelEndDrag", "100 100");
		Assert.False(Shown("castelModel"));
		Drag("CastelBeginDreag panel2G2/2", "CastelDrag", "CastelEndDrag", "sandBig");
		Assert.Equal("castelSprs[2]", SpriteOf("castelModel"));
		Assert.True(Playing("handAnim", "HandAnimG") && Obj("particles[1]").GetComponent<ParticleSystem>().isPlaying);
		Assert.Contains("[sound] revealClip", output.ToString());
		Assert.False(Shown("doneBtn"));
		Run("wait 2");
		Assert.True(Shown("doneBtn"));
		Assert.False(Shown("sandBig"));
		Run("call GotoBoatLevel");
		Assert.False(Shown("panel2"));
		Assert.True(Shown("popup") && Shown("popupBtn"));
	}

	[Fact]
	public void A2TheGirlRidesTheBoatAndComesBack()
	{
		// Level 1 starts at the boat ride with the popup already shown.
		CommonManager.beachLevel = 1;
		Load("Beach");
		Assert.True(Shown("popup"));
		Vector3 start = Obj("girls[0]").transform.position;
		Drag("GirlBeginDreag", "GirlDrag", "GirlEndDrag", "100 100");
		Assert.True(Shown("girls[0]"));
		Assert.False(Shown("boatGirl"));
		Assert.Equal(start, Obj("girls[0]").transform.position);
		Drag("GirlBeginDreag", "GirlDrag", "GirlEndDrag", "boat");
		Assert.True(Shown("boatGirl"));
		Assert.False(Shown("girls[0]"));
		// The waits chain the ride. At 2.6 s the boat faces 180 degrees. 2 s later it is within a
		// unit of the fourth hand point and faces 0. 3 s later it faces 180 again, and 2 s after
		// that it sits at the fifth hand point, with the popup button back.
		Run("wait 2.6");
		Assert.Equal(180, Obj("boat").transform.rotation.eulerAngles.y);
		Run("wait 2");
		Assert.True(Vector3.Distance(Obj("handAnimPoints[3]").transform.position, Obj("boat").transform.position) < 1);
		Assert.Equal(0, Obj("boat").transform.rotation.eulerAngles.y);
		Run("wait 3");
		Assert.Equal(180, Obj("boat").transform.rotation.eulerAngles.y);
		Assert.False(Shown("popupBtn1"));
		Run("wait 2");
		Assert.Equal(Obj("handAnimPoints[4]").transform.position, Obj("boat").transform.position);
		Assert.True(Shown("popup") && Shown("popupBtn1") && Shown("girls[0]"));
	}

	[Fact]
	public void A3DrawsTheLinesFillsTheBucketAndDecoratesTheCastle()
	{
		CommonManager.beachLevel = 2;
		Load("Beach");
		// Two Tool1Drag calls fill the second line to 0.4. Three more bring it to 1 and reveal the
		// next line and the hand arrow.
		Run("call Tool1BeginDrag", "mouse sands11[3]", "call Tool1Drag", "call Tool1Drag");
		Assert.Equal(0.4f, Fill("sands11[1]"));
		Run("repeat 3 call Tool1Drag", "call Tool1EndDrag");
		Assert.Equal(1, Fill("sands11[1]"));
		Assert.True(Shown("sands11[2]") && Shown("arrowHand"));
		Assert.Equal(0, Fill("sands11[8]"));
		DrawLine();
		Assert.Equal(1, Fill("sands11[8]"));
		Assert.True(Shown("bucket") && Shown("tools[0]"));
		Assert.False(Shown("tools[1]"));
		float sand = Y("sandB");
		ScoopAll("sandds");
		// In this stage the three scoops raise the sand by 1.5, not by 0.6 as in the first.
		Assert.Equal(sand + 1.5f, Y("sandB"), 3);
		Assert.True(Shown("bucketSParts[0]"));
		Vector3 part = Obj("bucketSParts[0]").transform.position;
		Drag("BucketBeginDreag bucket", "BucketDrag", "BucketEndDrag", "bucketSParts[0]");
		Assert.True(Playing("bucket", "RotateZTo-70") && Playing("bucketSParts[1]", "SandSAnim"));
		Run("wait 2");
		Assert.False(Shown("bucket"));
		// The sand part takes no input while it moves. 2.1 s later it takes input again, back at
		// its y and within one unit of its x.
		Assert.False(TakesInput("bucketSParts[0]"));
		Run("wait 2.1");
		Assert.True(TakesInput("bucketSParts[0]"));
		Assert.Equal(part.y, Y("bucketSParts[0]"));
		Assert.InRange(Obj("bucketSParts[0]").transform.position.x, part.x - 1, part.x + 1);
		Drag("BucketBeginDreag bucketSParts[0]", "BucketDrag", "BucketEndDrag", "handAnimPoints[6]");
		Run("wait 1");
		Assert.True(Shown("panel2S"));
		Assert.False(Shown("shellI[0]"));
		Run("wait 1.4");
		Assert.True(Shown("shellI[0]") && Shown("shellProps[0]"));
		Assert.False(Shown("shellProps[1]"));
		Run("wait 2");
		Assert.True(Shown("shellProps[1]"));
		// Dropping shellProps[1]/2 shows shellProps[4]. Shells dropped afterwards fill shells3 in
		// drop order, so dropping shells 0, 2, 1 sets those sprites, and the done button appears
		// with the third.
		Drag("CastelBeginDreag shellProps[1]/2", "CastelDrag", "JwellEndDrag", "shellProps[0]");
		Assert.True(Shown("shellProps[4]"));
		int[] order = { 0, 2, 1 };
		for (int n = 0; n < 3; n++)
		{
			Drag("CastelBeginDreag shellI[" + order[n] + "]", "CastelDrag", "ShellEndDrag", "shellProps[0]");
			Assert.Equal("shellSprs[" + order[n] + "]", SpriteOf("shells3[" + n + "]"));
			Assert.True(Shown("shells3[" + n + "]"));
			Assert.False(Shown("shells1[" + n + "]") || Shown("shells2[" + n + "]"));
			Assert.Equal(n == 2, Shown("doneBtn1"));
		}
		// Picking shellProps[1]/1 instead hides shellProps[4] and the done button. Three drops of
		// shell 1 then fill shells2, and the done button shows again.
		Drag("CastelBeginDreag shellProps[1]/1", "CastelDrag", "JwellEndDrag", "shellProps[0]");
		Assert.False(Shown("shellProps[4]") || Shown("doneBtn1"));
		for (int n = 0; n < 3; n++)
			Drag("CastelBeginDreag shellI[1]", "CastelDrag", "ShellEndDrag", "shellProps[0]");
		Assert.True(Shown("shells2[2]") && Shown("doneBtn1"));
		Run("call LevelFinished");
		Assert.True(Shown("nextBtn") && Shown("flowerP"));
		Assert.Contains("[sound] levelFinishClip", output.ToString());
		// Finishing this stage stores 1 under the PlayerPrefs key lock.
		Assert.Equal(1, PlayerPrefs.GetInt("lock", 0));
	}

	[Fact]
	public void ARewardUnlockedAtTheShellsStaysUnlocked()
	{
		ToTheShells();
		for (int n = 0; n < 3; n++)
		{
			Assert.True(Shown("rewardBtns[" + n + "]"));
			Assert.False(TakesInput("rewardObjs[" + n + "]"));
		}
		// Unlocking reward 1 hides its button, lets its object take input, moves the first
		// particles onto it and plays the reveal sound.
		Run("call UnlockReward rewardBtns[1]");
		Assert.False(Shown("rewardBtns[1]"));
		Assert.True(TakesInput("rewardObjs[1]"));
		Assert.Equal(Obj("rewardObjs[1]").transform.position, Obj("particles[0]").transform.position);
		Assert.Contains("[sound] revealClip", output.ToString());
		// After a full replay from Load, reward 1 stays unlocked while reward 0 still shows its
		// button.
		ToTheShells();
		Assert.False(Shown("rewardBtns[1]"));
		Assert.True(TakesInput("rewardObjs[1]"));
		Assert.True(Shown("rewardBtns[0]"));
	}
}
