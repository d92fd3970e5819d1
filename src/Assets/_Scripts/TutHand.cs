public enum TutHand
{
	Off,
	Tap,
	Swipe,
	Dig,
}
