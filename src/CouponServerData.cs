/// <summary>
/// What the coupon server answers for a coupon: its rewards, in the order the server lists them.
/// </summary>
public class CouponServerData
{
	/// <summary>
	/// compIdx: 1 gold, 2 gem, 3 point, 4 ticket (as PopupCoupon pays them); compCnt is the amount.
	/// </summary>
	public class Reward
	{
		public int compIdx;
		public int compCnt;
	}
}
