using System.Linq;
using Xunit;

// The engine's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CommonManagerTests
{
	[Fact]
	public void GenerateRandArrayGivesEachIndexOnce()
	{
		int[] ary = CommonManager.GenerateRandArray(new int[9], 9);
		Assert.Equal(Enumerable.Range(0, 9), ary.OrderBy(n => n));
	}
}
