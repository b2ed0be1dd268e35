/// <summary>
/// Build targets, named by platform and store.
/// </summary>
[System.Serializable]
public enum GAME_VERSION
{
	iPhonePaid,
	iPadPaid,
	iPhoneFree,
	iPadFree,
	AndroidMarket,
	AndroidAmazonPaid,
	AndroidAmazonFree,
	AndroidGetJar,
	MacOSPaid,
	MacOSFree,
	Windows,
}
