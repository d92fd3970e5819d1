using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J4, J5, J7-J10 through the example's Main scene
public class GameFlowTests : GameTest
{
	[Fact]
	public void MenuButtonsAreLaidOutFromTheirObstaclesAndFollowThem()
	{
		Load();
		HeavyButtonScript heavy = Host.Find<HeavyButtonScript>();
		Obstacle obstacle = heavy.obstacle;
		// The left cylinder sits half the obstacle length left of centre; a length of 4 puts it at
		// x = -2.
		Assert.Equal(-0.5f * obstacle.length, heavy.leftCylinder.transform.localPosition.x);
		Assert.Equal(2 * obstacle.radius, heavy.rightCylinder.transform.localScale.x);
		Assert.Equal(obstacle.length, heavy.midCube.transform.localScale.x);
		// The mid cube takes the first button colour darkened to 70%, so the test reads it from
		// MainView rather than fixing a value.
		Assert.Equal(MainView.instance.GetButtonColor(0) * 0.7f, heavy.midCube.GetComponent<Renderer>().material.color);

		heavy.transform.position = new Vector3(10, 20, 0);
		// The overlay button and logo only follow their 3D objects once a frame has run.
		Host.Frame();
		Vector2 screen = Camera.main.WorldToScreenPoint(heavy.transform.position);
		Assert.Equal(screen, MainView.instance.buttons[0].GetComponent<RectTransform>().anchoredPosition);
		Vector2 logo = Camera.main.WorldToScreenPoint(Host.Find<LogoItScript>().transform.position);
		Assert.Equal(logo, MainView.instance.logo_it.GetComponent<RectTransform>().anchoredPosition);
	}

	[Fact]
	public void GradientTakesTheThemeOrTheAdminOverride()
	{
		Load();
		Assert.Contains("_TopColor " + Game.theme.backgroundColor1, GradientSprite.instance.canvasRenderer.ToString());

		Do("AdminSettingsView.bottomField 00FF00", "AdminSettingsView.InputFieldChanged bottomField");
		GradientSprite.instance.UpdateGradient();
		Assert.Contains("_BottomColor " + new Color(0, 1, 0), GradientSprite.instance.canvasRenderer.ToString());
	}

	[Fact]
	public void PlayShowsTheLevelAndItsPlate()
	{
		Load();
		// The plate is checked mid-fade and again after two more seconds, so it has faded out
		// within about 3.2 s of Play.
		Do("GameManager.PlayButtonTapped", "wait 1.2");
		Assert.Equal(GameState.gameView, UIManager.state);
		Assert.Equal("Level 1", GameView.instance.levelPlate.levelLabel.text);
		Assert.Equal("easy", GameView.instance.levelPlate.difficultyImage.sprite.name);
		Assert.True(GameView.instance.levelPlate.GetComponent<CanvasGroup>().alpha > 0.5f);
		Assert.Contains("OnGameStarted", VoodooSauce.events);
		Do("wait 2");
		Assert.Equal(0, GameView.instance.levelPlate.GetComponent<CanvasGroup>().alpha);

		Do("GameManager.RestartButtonTapped");
		Assert.Equal(1, Game.restarts);
		// The restart count shows against a limit of 2.
		Assert.Contains("Restart: restarts:1/2", output.ToString());
	}

	[Fact]
	public void SkipIsOfferedAfterRestartsWhileAVideoIsAvailableAndTheNextLevelLocked()
	{
		Load();
		// A single restart is not enough for Skip.
		Do("GameManager.PlayButtonTapped", "GameManager.RestartButtonTapped");
		Assert.False(GameView.instance.skipButton.isShowing);

		VoodooSauce.rewardedVideoAvailable = false;
		// The second restart meets the restart count, but with no video available Skip stays
		// hidden.
		Do("GameManager.RestartButtonTapped");
		Assert.False(GameView.instance.skipButton.isShowing);

		VoodooSauce.rewardedVideoAvailable = true;
		// The third restart has a video but the next level is already unlocked, so Skip stays
		// hidden again.
		DB.UnlockLevel(2);
		Do("GameManager.RestartButtonTapped");
		Assert.False(GameView.instance.skipButton.isShowing);
	}

	[Fact]
	public void SkipPlaysAVideoThenStartsTheNextLevel()
	{
		Load();
		// Two restarts, an available video and a locked level 2 together show Skip.
		Do("GameManager.PlayButtonTapped", "GameManager.RestartButtonTapped", "GameManager.RestartButtonTapped");
		Assert.True(GameView.instance.skipButton.isShowing);

		Do("GameView.SkipButtonTapped", "wait 0.1");
		Assert.Equal(2, Game.playerData.level_id);
		Assert.Equal(1, DB.GetLevelStats(2).unlocked);
		Assert.Contains("rv_type=skip", output.ToString());
	}

	[Theory]
	[InlineData("Skip1", GameGlobals.showSkip1)]
	[InlineData("Solution2", GameGlobals.showSkip2)]
	public void CohortsShowTheSkipButtonAfterTheirDelay(string cohort, float delay)
	{
		VoodooSauce.cohort = cohort;
		Load();
		// The button is checked half a second before and half a second after the cohort's delay.
		Do("GameManager.PlayButtonTapped", "wait " + (delay - 0.5f));
		Assert.False(GameView.instance.skipButton.isShowing);
		Do("wait 1");
		Assert.True(GameView.instance.skipButton.isShowing);
	}

	[Fact]
	public void SolutionCohortsGetTheSolutionForTheVideo()
	{
		VoodooSauce.cohort = "Solution1";
		Load();
		// For Solution cohorts, Skip plays the solution and stays on level 1 instead of advancing.
		Do("GameManager.PlayButtonTapped", "GameView.SkipButtonTapped", "wait 0.1");
		Assert.True(Game.isPlayingSolution);
		Assert.Equal(1, Game.playerData.level_id);
	}

	[Fact]
	public void SolutionComesAtOnceWithUnlimitedSolutionsElseAfterAVideo()
	{
		Load();
		VoodooSauce.rewardedVideoAvailable = false;
		Do("GameManager.PlayButtonTapped", "GameManager.HintButtonTapped false");
		Assert.False(Game.isPlayingSolution);

		VoodooSauce.rewardedVideoAvailable = true;
		Do("GameManager.HintButtonTapped false");
		Assert.True(Game.isPlayingSolution);
		Assert.True(GameView.instance.hintImage.gameObject.activeSelf);
		Assert.Contains("rv_type=solution", output.ToString());

		// Reset the flag and the recorded events so that the unlimited-solutions path is the only
		// source of the next result.
		Game.isPlayingSolution = false;
		VoodooSauce.events.Clear();
		Do("AdminSettingsView.SolutionsButtonTapped", "GameManager.HintButtonTapped false");
		Assert.True(Game.isPlayingSolution);
		// With unlimited solutions no video is requested, so the ad SDK sees no call at all.
		Assert.Empty(VoodooSauce.events);
	}

	[Fact]
	public void LevelCompleteUnlocksTheNextAndShowsTheViewWithContinue()
	{
		Load();
		Do("GameManager.PlayButtonTapped", "GameManager.LevelCompleted", "wait 0.5");
		// The view is still hidden 0.5 s after completion and fully shown by 1.5 s.
		Assert.Equal(0, LevelCompleteView.instance.GetComponent<CanvasGroup>().alpha);
		Do("wait 1");
		Assert.Equal(1, LevelCompleteView.instance.GetComponent<CanvasGroup>().alpha);
		Assert.Equal((1, 1), (DB.GetLevelStats(1).solved, DB.GetLevelStats(2).unlocked));
		Assert.Equal(1, PlayerPrefs.GetInt("score"));
		Assert.True(LevelCompleteView.instance.continueButton.gameObject.activeSelf);
		Assert.Contains("ShowCrossPromo", VoodooSauce.events);

		Do("GameManager.ContinueButtonTapped");
		Assert.Equal("Level 2", GameView.instance.levelPlate.levelLabel.text);
	}

	[Fact]
	public void AFinishedStageUnlocksTheNextAndRatingIsAskedFromFiveSolved()
	{
		Load();
		Do("GameManager.PlayButtonTapped");
		for (int level = 1; level <= 5; level++)
		{
			Do("GameManager.LevelCompleted", "wait 1.5");
			LevelCompleteView view = LevelCompleteView.instance;
			// The stage panel appears only after level 3, which ends a stage, and the rating
			// request only at the fifth solved level.
			Assert.Equal(level == 3, view.stageObject.activeSelf);
			Assert.Equal(level == 5, view.levelRatingRequest.gameObject.activeSelf);
			Assert.True(view.continueButton.gameObject.activeSelf);
			Do("GameManager.ContinueButtonTapped");
		}
		Assert.Equal("Glacier", LevelCompleteView.instance.stageTitle.text);
		Assert.Equal(1, DB.GetLevelStats(4).unlocked);

		// With the interface off the continue button stays; after the last level it starts the first
		Do("AdminSettingsView.UIButtonTapped", "GameManager.LevelCompleted", "wait 1.5", "GameManager.ContinueButtonTapped");
		Assert.Equal("Level 1", GameView.instance.levelPlate.levelLabel.text);
	}
}
