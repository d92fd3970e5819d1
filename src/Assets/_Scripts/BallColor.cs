public enum BallColor
{
	White,
	Red,
	Blue,
	Green,
}
