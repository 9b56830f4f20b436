/*
 * Plays the bath scene from start to finish by passing script commands to Run. After each step it
 * checks which of the five tool buttons takes input, which objects show, which sounds play and how
 * far the fades have gone. Open shows an item and starts dragging it onto the model. Use repeats
 * Drag until the item hides, capped at 600 calls so a stalled step fails the asserts that follow.
 * The single test depends on the order of its steps, since each finished step unlocks the next
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BathTests : Play
{
	static float Alpha(string name)
	{
		return Obj(name).GetComponent<CanvasGroup>().alpha;
	}

	void Open(int item)
	{
		Run("call ShowObj " + item, "call BeginDrag objs[" + item + "]", "mouse model");
	}

	/// <summary>
	/// Drags the item over the model until it is used up and hides, as a player would.
	/// </summary>
	void Use(int item)
	{
		Open(item);
		for (int n = 0; n < 600 && Shown("objs[" + item + "]"); n++)
			Run("call Drag");
		Run("call EndDrag");
	}

	/// <summary>
	/// Exactly one button, n, must take input and be white, while the rest keep the manager's
	/// btnClr. An n outside 0 to 4, such as -1, expects every button to be locked.
	/// </summary>
	static void OnlyButton(int n)
	{
		for (int b = 0; b < 5; b++)
		{
			Assert.Equal(b == n, TakesInput("btns[" + b + "]"));
			Assert.Equal(b == n ? Color.white : Script<BathManager>().btnClr, Obj("btns[" + b + "]").GetComponent<Image>().color);
		}
	}

	[Fact]
	public void TheSevenStepsRunInOrderEachUnlockingOnlyTheNext()
	{
		Load("Bath");
		OnlyButton(0);
		Open(0);
		Assert.True(Shown("objs[0]") && Shown("progressBar"));
		Assert.Contains("[sound] particleClips[2] (loop)", output.ToString());
		// 250 Drag calls leave the drops about half faded, between 0.49 and 0.51. The progress
		// bar's x scale must then equal that alpha exactly.
		Run("repeat 250 call Drag");
		Assert.InRange(Alpha("drops"), 0.49f, 0.51f);
		Assert.Equal(Alpha("drops"), Obj("progressBar1").transform.localScale.x);
		Assert.True(Playing("eyeAC", "EyeClose"));
		Run("mouse 100 100", "call Drag");
		Assert.True(Playing("eyeAC", "EyeBlink"));
		Run("call EndDrag");
		Assert.Contains("[sound] particleClips[2] stops", output.ToString());
		Use(0);
		OnlyButton(1);
		Use(3);
		Assert.Equal(0, Alpha("soapBubble"));
		Vector3 start = Obj("objs[1]").transform.position;
		// A drop at (300, 300), away from the model, must not count. After 1.5 s the item is back
		// where it started, no drop sound has played and the shampoo animation stays hidden.
		Run("call ShowObj 1", "call BeginDrag objs[1]", "mouse 300 300", "call Drag", "call EndDrag", "wait 1.5");
		Assert.DoesNotContain("[sound] dropClip", output.ToString());
		Assert.Equal(start, Obj("objs[1]").transform.position);
		Assert.True(Shown("objs[1]"));
		Assert.False(Shown("shampAnim"));
		OnlyButton(1);
		Open(1);
		Run("call Drag", "call EndDrag");
		Assert.Contains("[sound] dropClip", output.ToString());
		Assert.True(Shown("shampAnim"));
		OnlyButton(1);
		// The next button unlocks only after the 1.5 s wait.
		Run("wait 1.5");
		OnlyButton(2);
		Use(2);
		Assert.Equal(1, Alpha("shampBubble"), 2);
		OnlyButton(0);
		Use(0);
		Assert.Equal(0, Alpha("shampBubble"), 2);
		OnlyButton(3);
		Use(3);
		Assert.Equal(1, Alpha("soapBubble"), 2);
		OnlyButton(0);
		Use(0);
		OnlyButton(4);
		Open(4);
		Assert.Equal("towel", SpriteOf("objs[4]"));
		Run("call EndDrag");
		Assert.Equal("towel1", SpriteOf("objs[4]"));
		Assert.False(Shown("nextBtn[0]"));
		Use(4);
		Assert.Equal(0, Alpha("drops"), 2);
		// -1 means no button is live once the towel step ends.
		OnlyButton(-1);
		Assert.True(Shown("flowerP1") && Shown("flowerP2") && Shown("nextBtn[0]"));
		Assert.Contains("[sound] levelFinishClip", output.ToString());
		Assert.True(Playing("panel2", "Pane2AnimR"));
	}
}
