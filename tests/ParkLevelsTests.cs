/*
 * Plays each of the six park rides, opened from ParkMenu through selectPlayLevel with the ride's
 * index. Seat drags a girl onto the ride's hit area and passes the index to EndDragObj. Bar reads
 * a progress bar's x scale. Ended checks that the ride's entry in tempVar.Levels is 1, that the
 * next button shows and that CommonManager.playCount is 1. Rides fill their bars either from
 * slider speed over time or by counting swings.
 */
using UnityEngine;
using Xunit;

public class ParkLevelsTests : Play
{
	void Ride(int n)
	{
		Load("ParkMenu");
		Run("call selectPlayLevel " + n);
	}

	void Seat(string girl, int ride)
	{
		Drag("beginDrag " + girl, "onDragObj", "EndDragObj " + ride, "HitArea[" + ride + "]");
	}

	static float Bar(string bar)
	{
		return Obj(bar).transform.localScale.x;
	}

	void Ended(int ride)
	{
		Assert.Equal(1, tempVar.Levels[ride]);
		Assert.True(Shown("nextBtn[0]"));
		Assert.Equal(1, CommonManager.playCount);
	}

	[Fact]
	public void TeacupsTurnOnceBothGirlsSitAndEndWhenTheBarIsFull()
	{
		Ride(0);
		Seat("cupGirls[0]", 0);
		Assert.Equal("cupGirlSp[0]", SpriteOf("cupGirl"));
		Assert.False(Shown("cupSlider"));
		Seat("cupGirls[1]", 0);
		Assert.True(Playing("cupGirl", "cupAniFull"));
		// With both girls seated the animation runs at speed 0.5. The slider raises it to 2, and
		// then 5 s fill about half the bar, with the level still 0. 5.2 s more complete the ride.
		Assert.Equal(0.5f, Obj("cupGirl").GetComponent<Animator>().speed);
		Run("call cupSliderSpeed cupSlider 2", "wait 5");
		Assert.Equal(2f, Obj("cupGirl").GetComponent<Animator>().speed);
		Assert.InRange(Bar("cupBar"), 0.45f, 0.55f);
		Assert.Equal(0, tempVar.Levels[0]);
		Run("wait 5.2");
		Ended(0);
		Assert.True(Shown("cupGirls[0]") && Shown("cupGirls[1]"));
		Assert.False(Shown("cupSlider"));
		Run("call switchScene");
		Assert.Contains("scene Menu loaded", output.ToString());
	}

	[Fact]
	public void TheMerryGoRoundTurnsWhicheverGirlSitsFirst()
	{
		Ride(1);
		Seat("merryGirls[1]", 1);
		Assert.Equal("merryGirlSp[1]", SpriteOf("merryGirl"));
		Seat("merryGirls[0]", 1);
		Assert.True(Playing("merryGirl", "merryAniFull"));
		// At slider speed 20 the ride ends within 1.1 s, whichever girl sat first.
		Run("call merrySliderSpeed merrySlider 20", "wait 1.1");
		Ended(1);
		Assert.True(Shown("merryGirls[0]") && Shown("merryGirls[1]"));
	}

	[Fact]
	public void TheSeesawCountsOnlyFullSwings()
	{
		Ride(2);
		Seat("levelPanels[2]/1", 2);
		Assert.True(Shown("SeeSawGirls[0]"));
		// One girl tips the seesaw to 16 degrees, and the slider stays hidden until the second
		// girl sits.
		Assert.Equal(16f, Obj("SeeSaw").transform.rotation.eulerAngles.z);
		Assert.False(Shown("sliderSeeSaw"));
		Seat("levelPanels[2]/2", 2);
		Assert.True(Shown("sliderSeeSaw"));
		// A lone 16 shows no loader. Nine repeated -16 calls followed by one 16 add only about a
		// tenth of the bar, so a swing counts only as -16 then 16. Nine more full swings end the
		// ride.
		Run("call seeSawSlider sliderSeeSaw 16");
		Assert.False(Shown("loaderSeeSaw"));
		Run("repeat 9 call seeSawSlider sliderSeeSaw -16", "call seeSawSlider sliderSeeSaw 16");
		Assert.InRange(Bar("barSeeSaw"), 0.09f, 0.11f);
		for (int n = 0; n < 9; n++)
			Run("call seeSawSlider sliderSeeSaw -16", "call seeSawSlider sliderSeeSaw 16");
		Ended(2);
		Assert.False(Shown("sliderSeeSaw"));
	}

	[Fact]
	public void TheSpringHorseTakesOneGirlAtATime()
	{
		Ride(3);
		Seat("horseGirls[2]", 3);
		Assert.True(Shown("horseGirls[0]") && Shown("horseSlider"));
		// The next girl takes no input while one rides. Ten slider pairs of 19 and -40 end that
		// girl's turn and pass input on, but the level still needs the second girl.
		Assert.False(TakesInput("horseGirls[3]"));
		for (int n = 0; n < 10; n++)
			Run("call horseSliding horseSlider 19", "call horseSliding horseSlider -40");
		Assert.False(Shown("horseGirls[0]") || Shown("horseSlider"));
		Assert.False(TakesInput("horseGirls[2]"));
		Assert.True(TakesInput("horseGirls[3]"));
		Assert.Equal(0, tempVar.Levels[3]);
		Seat("horseGirls[3]", 3);
		for (int n = 0; n < 10; n++)
			Run("call horseSliding horseSlider 19", "call horseSliding horseSlider -40");
		Ended(3);
	}

	[Fact]
	public void TheSwingsFillEachBarAtTheSlidersSpeed()
	{
		Ride(4);
		Seat("swingGirls[2]", 4);
		Assert.True(Shown("swingGirls[0]") && Shown("swingSlide[0]"));
		Assert.True(Playing("Swing[0]", "Swing2Anim"));
		// Speed 5 fills about half of the first bar in 5 s. 5.2 s more end the first girl's turn
		// without finishing the level.
		Run("call swingSlider swingSlide[0] 5", "wait 5");
		Assert.InRange(Bar("swingBar[0]"), 0.45f, 0.55f);
		Run("wait 5.2");
		Assert.False(Shown("swingGirls[0]"));
		Assert.True(Shown("swingGirls[2]"));
		Assert.False(TakesInput("swingGirls[2]"));
		Assert.Equal(0, tempVar.Levels[4]);
		Seat("swingGirls[3]", 4);
		Run("call swingSlider2 swingSlide[1] 10", "wait 5.2");
		Ended(4);
	}

	[Fact]
	public void EachGirlSlidesFiveTimesAndNoDragCountsWhileSliding()
	{
		Ride(5);
		// Each of the five rounds seats girl 2 and girl 3, drags girl 3 again after 1.75 s and
		// then waits 1.75 s more. bar1 must end exactly full.
		for (int n = 0; n < 5; n++)
		{
			Seat("SliderGirls[2]", 5);
			Assert.True(Shown("SliderGirls[0]"));
			Seat("SliderGirls[3]", 5);
			Assert.True(Shown("SliderGirls[3]"));
			Run("wait 1.75");
			Seat("SliderGirls[3]", 5);
			Run("wait 1.75");
		}
		Assert.Equal(1f, Bar("bar1"), 3);
		Ended(5);
	}

	[Theory]
	[InlineData(0, "cupGirls[0]")]
	[InlineData(1, "merryGirls[0]")]
	[InlineData(2, "levelPanels[2]/1")]
	[InlineData(3, "horseGirls[2]")]
	[InlineData(4, "swingGirls[2]")]
	[InlineData(5, "SliderGirls[2]")]
	public void AGirlDroppedAwayGoesBack(int ride, string girl)
	{
		Ride(ride);
		Vector3 start = Obj(girl).transform.position;
		// (100, 100) is off every hit area, so the girl must be shown again at exactly her start.
		Drag("beginDrag " + girl, "onDragObj", "EndDragObj " + ride, "100 100");
		Assert.True(Shown(girl));
		Assert.Equal(start, Obj(girl).transform.position);
	}
}
