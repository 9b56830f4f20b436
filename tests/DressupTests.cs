/*
 * Tests the dress-up scenes. Props are shown page by page under Panel3PropsParent and dropped on
 * model parts, which sets the parts' sprites and CommonManager.dress. A locked reward unlocks and
 * stays unlocked across reloads. The scrolling variant moves its lists and sets their arrows.
 * Dress drags an item with BeginDrag, OnDrag and EndDrag onto a named part or a screen point.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DressupTests : Play
{
	void Dress(string item, string part)
	{
		Drag("BeginDrag " + item, "OnDrag", "EndDrag", part);
	}

	[Fact]
	public void ItemsDroppedOnTheirPartsDressTheModelPageByPage()
	{
		Load("Dressup");
		// Group 0 shows items 0 to 2 and only the down arrow. Later calls of -1 and -2 page
		// forward to items 3 and 4 and back again.
		Run("call ShowPanel3Props 0");
		Assert.True(Shown("panel3") && Shown("Panel3PropsParent/0") && Shown("Panel3PropsParent/2"));
		Assert.False(Shown("Panel3PropsParent/3"));
		// Items are 130 wide and laid out downward, with item 2 below item 0.
		Assert.Equal(130, Obj("Panel3PropsParent/0").GetComponent<RectTransform>().sizeDelta.x);
		Assert.True(Obj("Panel3PropsParent/2").transform.localPosition.y < Obj("Panel3PropsParent/0").transform.localPosition.y);
		Assert.True(Shown("p3BtnDown"));
		Assert.False(Shown("p3BtnUp"));
		Vector3 start = Obj("Panel3PropsParent/0").transform.position;
		Dress("Panel3PropsParent/0", "100 100");
		Assert.False(Shown("modelParts[0]"));
		Assert.Equal(start, Obj("Panel3PropsParent/0").transform.position);
		Dress("Panel3PropsParent/0", "modelParts[0]");
		Assert.Equal("modelPropsSpr[0]", SpriteOf("modelParts[0]"));
		Assert.Equal("modelPropsSpr[0]", CommonManager.dress[0].name);
		Assert.True(Obj("particles[0]").GetComponent<ParticleSystem>().isPlaying);
		Assert.Contains("[sound] revealClip", output.ToString());
		Run("call ShowPanel3Props -1");
		Assert.True(Shown("Panel3PropsParent/3") && Shown("Panel3PropsParent/4"));
		Assert.True(Shown("p3BtnUp"));
		Assert.False(Shown("p3BtnDown"));
		start = Obj("Panel3PropsParent/3").transform.position;
		// Item 3 dropped on part 0 returns to its place, and the part keeps the sprite from item
		// 0.
		Dress("Panel3PropsParent/3", "modelParts[0]");
		Assert.Equal(start, Obj("Panel3PropsParent/3").transform.position);
		Assert.Equal("modelPropsSpr[0]", SpriteOf("modelParts[0]"));
		Run("call OnClick Panel3PropsParent/3");
		Assert.Contains("On click 3", output.ToString());
		Run("call ShowPanel3Props -2");
		Assert.True(Shown("Panel3PropsParent/0"));
		Run("call ShowPanel3Props 1");
		Dress("Panel3PropsParent/5", "modelParts[1]");
		Assert.False(Shown("doneBtn"));
		// Group 2 shows item 14 with neither arrow. Dressing parts 0, 1 and 2 is what brings up
		// the done button.
		Run("call ShowPanel3Props 2");
		Assert.True(Shown("Panel3PropsParent/14"));
		Assert.False(Shown("p3BtnDown") || Shown("p3BtnUp"));
		Dress("Panel3PropsParent/10", "modelParts[2]");
		Assert.True(Shown("doneBtn"));
		Run("call LevelFinished");
		Assert.True(Shown("nextBtn[0]") && Shown("particles[2]"));
		Assert.Contains("[sound] levelFinishClip", output.ToString());
		Assert.True(Playing("panel2", "Pane2AnimR") && Playing("panel3", "Pane3AnimR"));
		Run("call ShowPanel2Group 1");
		Assert.True(Shown("panel2G2"));
		Assert.False(Shown("panel2G1"));
	}

	[Fact]
	public void ALockedRewardItemUnlocksForGood()
	{
		Load("Dressup");
		Run("call ShowPanel3Props 0");
		Assert.False(TakesInput("Panel3PropsParent/1"));
		Assert.True(Shown("Panel3PropsParent/Reward1"));
		// Unlocking Reward1 makes item 1 take input and moves the second particles onto it. After
		// a reload item 1 still takes input, and no child named Reward remains active.
		Run("call UnlockReward Panel3PropsParent/Reward1");
		Assert.True(TakesInput("Panel3PropsParent/1"));
		Assert.False(Shown("rewardBtnsParent/Reward-1"));
		Assert.Equal(Obj("Panel3PropsParent/1").transform.position, Obj("particles[1]").transform.position);
		Assert.Contains("[sound] revealClip", output.ToString());
		Load("Dressup");
		Run("call ShowPanel3Props 0");
		Assert.True(TakesInput("Panel3PropsParent/1"));
		Transform items = Obj("Panel3PropsParent").transform;
		Assert.DoesNotContain(Enumerable.Range(0, items.childCount).Select(items.GetChild), t => t.gameObject.activeSelf && t.name.StartsWith("Reward"));
	}

	[Fact]
	public void TheScrollingListsJumpAndSetTheirArrows()
	{
		Load("DressupScroll");
		// ShowPanel2Content 1 moves the content to y 500 with only the up arrow. A Scroll2 call
		// right after the jump leaves the arrows alone. After 0.2 s, 0.9 shows only the down arrow
		// and 0.5 shows both.
		Run("call ShowPanel2Content 1");
		Assert.Equal(500, Obj("panel2Content").GetComponent<RectTransform>().anchoredPosition.y);
		Assert.True(Shown("p2BtnUp"));
		Assert.False(Shown("p2BtnDown"));
		Run("call Scroll2 panel2Content 0.9");
		Assert.False(Shown("p2BtnDown"));
		Run("wait 0.2", "call Scroll2 panel2Content 0.9");
		Assert.True(Shown("p2BtnDown"));
		Assert.False(Shown("p2BtnUp"));
		Run("call Scroll2 panel2Content 0.5");
		Assert.True(Shown("p2BtnDown") && Shown("p2BtnUp"));
		Run("call ShowPanel3Content 1", "wait 0.2", "call Scroll3 panel3Content 0.1");
		Assert.True(Shown("p3BtnUpS"));
		Assert.False(Shown("p3BtnDownS"));
		Run("call ShowPanel3Props 1");
		Assert.True(Shown("panel3S"));
		// In the scroll panel, group 1 lists items 5 to 9 as the first five children, with the
		// Reward7 marker shown among them.
		Assert.Equal(new[] { "5", "6", "7", "8", "9" }, Enumerable.Range(0, 5).Select(n => Obj("panel3Content").transform.GetChild(n).name));
		Assert.True(Shown("panel3Content/Reward7"));
	}
}
