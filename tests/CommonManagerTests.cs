/*
 * Checks two static helpers of CommonManager. The assembly attribute also makes every test class
 * in this assembly run one at a time. GenerateRandArray must return each index from 0 to 8 exactly
 * once. GenerateMoney builds active copies of an inactive coin under the purse. Each copy is named
 * and tagged with its value and denomination index, given its sprite, and its ObjManager points
 * back at it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CommonManagerTests : Play
{
	[Fact]
	public void GenerateRandArrayGivesEachIndexOnce()
	{
		int[] ary = CommonManager.GenerateRandArray(new int[9], 9);
		Assert.Equal(Enumerable.Range(0, 9), ary.OrderBy(n => n));
	}

	[Fact]
	public void GenerateMoneyMakesTheGreatestValuesFirst()
	{
		Load("Info1");
		GameObject coin = new GameObject("coin");
		coin.AddComponent<Image>();
		coin.AddComponent<ObjManager>();
		coin.SetActive(false);
		Transform purse = new GameObject("purse").transform;
		Sprite[] sprites = { new Sprite("one", new Vector2(1, 1)), new Sprite("five", new Vector2(2, 1)), new Sprite("ten", new Vector2(3, 1)) };
		GameObject[] money = CommonManager.GenerateMoney(17, coin, sprites, new[] { 1, 5, 10 }, purse, 50);
		// 17 splits as 10 + 5 + 1 + 1, largest first.
		Assert.Equal(new[] { "10", "5", "1", "1" }, money.Select(m => m.name));
		Assert.Equal(new[] { 10, 5, 1, 1 }, money.Select(m => m.GetComponent<ObjManager>().myID));
		Assert.Equal(new[] { 2, 1, 0, 0 }, money.Select(m => m.GetComponent<ObjManager>().myGroup));
		Assert.Equal(new[] { "ten", "five", "one", "one" }, money.Select(m => m.GetComponent<Image>().sprite.name));
		// The ten's width of 150 is checked against the factor 50 and its sprite, sized 3 by 1.
		Assert.Equal(150, money[0].GetComponent<RectTransform>().sizeDelta.x);
		Assert.All(money, m => Assert.True(m.activeSelf && m.transform.parent == purse && m.GetComponent<ObjManager>().Iam == m));
	}
}
