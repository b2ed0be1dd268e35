/// <summary>
/// Saved as one digit each in this order, so renumbering changes saved achievements. The six
/// location achievements stand together in the order LevelGame checks them.
/// </summary>
[System.Serializable]
public enum ACHIEVEMENT
{
	Novice,
	Amateur,
	Medalist,
	Honorable,
	Expert,
	ImALegend,
	SilverSnowman,
	CheerfulCarousel,
	LonelyPalm,
	GoldSnowman,
	GoldWheel,
	GoldPalm,
	Advanced,
	TheBest,
	TheFirstStep,
	WelcomeToFunland,
	HelloDreamIsland,
	LuckyStiff,
	Rescuer,
	Serpentine,
	Rote,
	ChipsAreFlying,
	Bender,
	Spark,
	Flame,
	Twinkle,
	Smile,
	Joy,
	Delight,
	Persistent,
	HighPressure,
	Destroyer,
	InadmissibleLuxury,
	Count,
}
