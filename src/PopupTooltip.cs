/// <summary>
/// Tip groups of the tip table that the popups show.
/// </summary>
public static class PopupTooltip {
	public static class Type {
		public const int INCUBATOR_LEVEL_UP = Integers.TIP_INCUBATOR_BUY;
	}
}
