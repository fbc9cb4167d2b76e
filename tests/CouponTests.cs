using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Test-only empty first scene: CouponManager needs no game scene.
public class SceneCouponStart : Scene { }

/// <summary>
/// CouponManager against the servers' stand-in: a code pays its rewards once, and the same code
/// from the same user is then refused.
/// </summary>
public class CouponTests
{
	[Fact]
	public void CouponPaysOnceThenFails()
	{
		using (GameServer server = GameServer.Start())
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "coupon-" + Guid.NewGuid().ToString("N")));
			Player.Start("CouponStart");

			CouponServerData.Reward[] rewards = null;
			string failedCode = null;
			CouponManager.Instance.OnReward += r => rewards = r;
			CouponManager.Instance.OnFailed += (code, desc) => failedCode = code;

			CouponManager.Instance.CouponCheck("WELCOME");
			Assert.True(Player.RunUntil(() => rewards != null || failedCode != null, 10));
			Assert.Null(failedCode);
			Assert.Equal(new[] { "1:1000", "2:10" }, rewards.Select(r => r.compIdx + ":" + r.compCnt));
			Assert.NotEqual(string.Empty, Singleton<UserInfoManager>.Instance.getCouponUserId());

			rewards = null;
			CouponManager.Instance.CouponCheck("WELCOME");
			Assert.True(Player.RunUntil(() => rewards != null || failedCode != null, 10));
			Assert.Null(rewards);
			Assert.Equal("31000102", failedCode);
			Assert.Single(server.Requests, r => r.Contains("excuteGenerateUser"));
		}
	}
}
