using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartReachesMain()
	{
		using (TestGame game = TestGame.Start())
		{
			Assert.True(SceneBase.Instance.mPermissionPage.activeSelf);
			game.ToMain();
			Assert.Equal("Main", TestGame.Top);
		}
	}
}
