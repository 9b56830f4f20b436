/*
 * Plays Shop1 and Shop2 and serves three wishes in each. Each wish is read from the index in the
 * dreamItem sprite name. Items are dragged onto "girl", and the test checks the eating animations
 * before waiting for the next wish. Shop1 expects the ice cream, wish 4, among its wishes and
 * builds it through the panel, cone and machine. Shop2 serves every wish through the cone and then
 * expects beachLevel to be 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play
{
	/// <summary>
	/// Takes the text between the brackets of the sprite name, so "a[2]" splits into "a", "2" and
	/// "" and gives 2.
	/// </summary>
	static int Wish()
	{
		return int.Parse(SpriteOf("dreamItem").Split('[', ']')[1]);
	}

	static float ImageAlpha(string name)
	{
		return Obj(name).GetComponent<Image>().canvasRenderer.GetAlpha();
	}

	/// <summary>
	/// Waiting 3.5 seconds lets the eating end before the next wish is read.
	/// </summary>
	void Eaten()
	{
		Assert.True(Shown("hand2") && Playing("hand2", "GirlEat") && Playing("handItem", "lick"));
		Assert.False(Shown("dream"));
		Run("wait 3.5");
	}

	[Fact]
	public void Shop1ServesThreeWishesWithTheIceCreamAmongThem()
	{
		Load("Shop1");
		Run("wait 1.1");
		Vector3 start = Obj("dummy").transform.position;
		List<int> wishes = new List<int>();
		for (int n = 0; n < 3; n++)
		{
			int wish = Wish();
			wishes.Add(wish);
			// A wrong item, (wish + 1) % 4, is dragged in; for wish 3 that is 0, and for wish 4 it
			// is 1. The dummy must snap back to where it started.
			Drag("beginDrag " + (wish + 1) % 4, "onDrag", "endDrag", "girl");
			Assert.Equal(start, Obj("dummy").transform.position);
			// Dropping the right item on empty space at 100 100 still leaves the dream bubble
			// shown.
			Drag("beginDrag " + wish, "onDrag", "endDrag", "100 100");
			Assert.True(Shown("dream"));
			if (wish == 4)
			{
				Assert.True(TakesInput("Btns1"));
				Assert.False(TakesInput("Btns[0]"));
				Run("call ShowPanelIceCream");
				Assert.True(Shown("panel1") && Shown("arrowHand"));
				Drag("beginDrag 5", "onDrag", "endDragCone", "panel1");
				Assert.True(Shown("coneEmpty") && TakesInput("machineBtn"));
				Assert.False(TakesInput("coneBtn"));
				// One second into the fill, the ice is half faded in and the lever is down. After
				// a second more, the ice is opaque, the lever is back up and the cone can be
				// taken.
				Run("call fillIce", "wait 1");
				Assert.InRange(ImageAlpha("ice"), 0.4f, 0.6f);
				Assert.Equal("leverSpr[1]", SpriteOf("lever"));
				Assert.False(TakesInput("coneEmpty"));
				Run("wait 1");
				Assert.Equal(1, ImageAlpha("ice"));
				Assert.Equal("leverSpr[0]", SpriteOf("lever"));
				Assert.True(TakesInput("coneEmpty"));
				Drag("beginDrag 4", "onDrag", "endDrag", "girl");
				Assert.False(Shown("panel1"));
			}
			else
				Drag("beginDrag " + wish, "onDrag", "endDrag", "girl");
			Assert.Equal("dreamItemSp[" + wish + "]", SpriteOf("handItem"));
			Eaten();
		}
		Assert.Contains(4, wishes);
		Assert.Equal(3, wishes.Distinct().Count());
		Assert.True(Shown("nextBtn"));
	}

	[Fact]
	public void Shop2ServesThreeWishesThroughTheConeThenOpensTheBeach()
	{
		Load("Shop2");
		Run("wait 1.1");
		List<int> wishes = new List<int>();
		for (int n = 0; n < 3; n++)
		{
			int wish = Wish();
			wishes.Add(wish);
			Run("call ShowPanelIceCream");
			Drag("beginDrag 5", "onDrag", "endDragCone", "panel1");
			Assert.True(Shown("coneEmpty[" + wish + "]"));
			Run("call fillIce", "wait 2");
			Assert.True(Shown("ice[" + wish + "]") && TakesInput("coneEmpty[" + wish + "]"));
			// A cone dropped away from the girl stays fully visible, so it can be dragged again.
			Drag("beginDrag 4", "onDrag", "endDrag", "100 100");
			Assert.Equal(1, Obj("coneEmpty[" + wish + "]").GetComponent<CanvasGroup>().alpha);
			Drag("beginDrag 4", "onDrag", "endDrag", "girl");
			Assert.False(TakesInput("coneEmpty[" + wish + "]"));
			Assert.Equal("dreamItemSp[" + wish + "]", SpriteOf("handItem"));
			Eaten();
		}
		Assert.Equal(3, wishes.Distinct().Count());
		Assert.DoesNotContain(4, wishes);
		// Finishing Shop2's three wishes raises beachLevel from Play's reset value of 0 to 1.
		Assert.Equal(1, CommonManager.beachLevel);
		Assert.True(Shown("nextBtn"));
	}
}
