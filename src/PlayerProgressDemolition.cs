public class PlayerProgressDemolition
{
	public const string AEROBOMB = "aerobomb";

	// The air strike is an in-app purchase.
	public static bool IsAerobombAvailable()
	{
		return DM3D_Purchase.IsPurchased(AEROBOMB);
	}
}
