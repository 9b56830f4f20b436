/*
 * Follows the phone call in the conversation scene. After 2.1 s the ringing phone is still at its
 * y and within a unit of its x. A drop away leaves it shown within 2 units of the girl. A drop on
 * the girl hides it and starts the dialogue, whose lines are checked at fixed waits.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConversationTests : Play
{
	static string Said(string text)
	{
		return Obj(text).GetComponent<Text>().text;
	}

	[Fact]
	public void ThePhoneAnsweredPlaysTheCallThenTheTalkWithMother()
	{
		Load("Conversation");
		Vector3 start = Obj("phone").transform.position;
		Run("wait 2.1");
		Assert.True(Shown("phone1") && Shown("callDisp") && Shown("arrowHand"));
		Assert.Equal(start.y, Obj("phone").transform.position.y);
		Assert.InRange(Obj("phone").transform.position.x, start.x - 1, start.x + 1);
		Drag("beginDrag phone", "onDragObj", "DropObj", "100 100");
		Assert.True(Shown("phone"));
		Assert.True(Vector3.Distance(Obj("phone").transform.position, Obj("girlChar").transform.position) < 2);
		Drag("beginDrag phone", "onDragObj", "DropObj", "girlChar");
		Assert.False(Shown("phone"));
		Assert.Equal(" 嗨 ", Said("conv1Text"));
		Run("wait 2");
		Assert.Equal(" 嗨，你好吗？", Said("conv2Text"));
		Assert.False(Shown("conv1Disp"));
		// The waits add up along the dialogue. The mother's call shows the phone 3.5 s after the
		// last line to the friend. The next button and the mother's exit come only after the final
		// line.
		Run("wait 12");
		Assert.Equal(" 好的，那我们一会在公园见！", Said("conv2Text"));
		Run("wait 3.5");
		Assert.True(Shown("phone"));
		Assert.Equal("妈妈", Said("conv1Text"));
		Run("wait 2");
		Assert.Equal(" 怎么啦，宝贝", Said("conv3Text"));
		Assert.False(Shown("nextBtn"));
		Run("wait 20");
		Assert.Equal(" 知道了，妈妈，谢谢你.. 我要去做准备啦", Said("conv1Text"));
		Assert.True(Shown("nextBtn"));
		Assert.True(Playing("momChar", "momOut"));
	}
}
