public static class GameGlobals
{
	public const int soilRows = 36;
	public const int soilColumns = 24;

	// Seconds until the skip button bounces, and until it shows for the cohorts Skip1/Solution1 and Skip2/Solution2
	public const float popSkip = 2f;
	public const float showSkip1 = 15f;
	public const float showSkip2 = 30f;
}
