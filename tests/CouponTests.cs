using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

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
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "coupon-test-" + Guid.NewGuid().ToString("N")));
			Player.Start("Base");

			CouponServerData.Reward[] rewards = null;
			string failedCode = null;
			CouponManager.Instance.OnReward += r => rewards = r;
			CouponManager.Instance.OnFailed += (code, desc) => failedCode = code;

			CouponManager.Instance.CouponCheck("WELCOME");
			Assert.True(RunUntil(() => rewards != null || failedCode != null), "no answer from CouponManager");
			Assert.Null(failedCode);
			Assert.Equal(new[] { "1:1000", "2:10" }, rewards.Select(r => r.compIdx + ":" + r.compCnt));
			Assert.NotEqual(string.Empty, Singleton<UserInfoManager>.Instance.getCouponUserId());

			rewards = null;
			CouponManager.Instance.CouponCheck("WELCOME");
			Assert.True(RunUntil(() => rewards != null || failedCode != null), "no answer from CouponManager");
			Assert.Null(rewards);
			Assert.Equal("31000102", failedCode);
			Assert.Equal(1, server.Requests.Count(r => r.Contains("excuteGenerateUser")));
		}
	}

	// WWW waits on real HTTP, so frames are run with a little real time between them.
	static bool RunUntil(Func<bool> cond)
	{
		for (int i = 0; i < 500 && !cond(); i++)
		{
			Player.Step();
			Thread.Sleep(10);
		}
		return cond();
	}
}
