/*
 * Checks the menu. Panel2 selects Level mode, while Panel1 selects Story mode and loads Info1.
 * Completed marks follow tempVar.Levels, and the chosen panel is still shown after a reload. When
 * all six levels are done, Birthday loads and every entry but the last goes back to 0. The level
 * play button stays locked until the beach scene's LevelFinished runs.
 */
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void Panel1StartsTheStoryAndPanel2TheLevels()
	{
		Load("Menu");
		Run("call ShowPanel Panel2");
		Assert.True(Shown("panel2"));
		Assert.Equal("Level", tempVar.GameMode);
		Run("call ShowPanel Panel1");
		Assert.Equal("Story", tempVar.GameMode);
		Assert.Contains("scene Info1 loaded", output.ToString());
	}

	[Fact]
	public void LevelModeShowsTheLevelsDoneAndFiveDoneLoadBirthday()
	{
		tempVar.Levels[1] = 1;
		Load("Menu");
		Assert.True(Shown("Completed[1]"));
		Assert.False(Shown("Completed[0]"));
		Run("call ShowPanel Panel2");
		Load("Menu");
		Assert.True(Shown("panel2"));
		Assert.False(Shown("panel1"));
		tempVar.Levels = new[] { 1, 1, 1, 1, 1, 1 };
		Load("Menu");
		Assert.Contains("scene Birthday loaded", output.ToString());
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 1 }, tempVar.Levels);
	}

	[Fact]
	public void TheLevelPlayButtonOpensOnceTheBeachIsFinished()
	{
		Load("Menu");
		Assert.True(Shown("lock1"));
		Assert.False(TakesInput("levelPlyBtn"));
		Load("Beach");
		Run("call LevelFinished");
		Load("Menu");
		Assert.False(Shown("lock1"));
		Assert.True(TakesInput("levelPlyBtn"));
	}
}
