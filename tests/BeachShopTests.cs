/*
 * Fills the five bag slots in the beach shop. Each round reads the requested item from the popup
 * sprite's name. It first drops a different item of the same group on the model and checks that
 * this changes nothing. Then it drops the asked item away and checks that this changes nothing
 * either. Only the asked item dropped on the model fills the slot with its sprite.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class BeachShopTests : Play
{
	[Fact]
	public void EachAskedItemFillsTheNextBagSlotUntilTheBagIsFull()
	{
		Load("BeachShop");
		List<string> groups = new List<string>();
		for (int slot = 0; slot < 5; slot++)
		{
			// A sprite name such as obj2Sprs[1] gives group 2 and item 1. A name with no group
			// digit stands for group 0.
			Match asked = Regex.Match(SpriteOf("popupItem"), @"obj(\d?)Sprs\[(\d)\]");
			string group = asked.Groups[1].Value == "" ? "0" : asked.Groups[1].Value;
			groups.Add(group);
			string item = "parents[" + group + "]/" + asked.Groups[2].Value;
			// (index + 1) % 3 picks another item in the same group. For example, index 2 gives 0.
			// After its drop on the model, it must return to its old sibling index under its
			// parent.
			string other = "parents[" + group + "]/" + (int.Parse(asked.Groups[2].Value) + 1) % 3;
			int place = Obj(other).transform.GetSiblingIndex();
			Drag("BeginDrag " + other, "Drag", "EndDrag", "model");
			Drag("BeginDrag " + item, "Drag", "EndDrag", "100 100");
			Assert.False(Shown("bagObjs[" + slot + "]"));
			Assert.Equal(place, Obj(other).transform.GetSiblingIndex());
			Assert.Equal(Obj("parents[" + group + "]").transform, Obj(other).transform.parent);
			Drag("BeginDrag " + item, "Drag", "EndDrag", "model");
			Assert.True(Shown("bagObjs[" + slot + "]"));
			Assert.Equal(asked.Value, SpriteOf("bagObjs[" + slot + "]"));
		}
		// Five distinct groups means no group was asked twice.
		Assert.Equal(5, groups.Distinct().Count());
		Assert.False(Shown("popup"));
		Assert.True(Shown("doneBtn"));
		Run("call LevelFinished");
		Assert.True(Shown("nextBtn") && Shown("flowerP"));
		Assert.Contains("[sound] levelFinishClip", output.ToString());
		Assert.Equal(2, CommonManager.beachLevel);
	}
}
