public enum GameState
{
	mainView,
	gameView,
	levelComplete,
}
