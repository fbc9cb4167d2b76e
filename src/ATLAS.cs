/// <summary>
/// Asset bundle indexes of the package art.
/// </summary>
public static class ATLAS {
	public const int SPECITEMS_13 = Integers.ASSETBUNDLE_INAPP;
}
