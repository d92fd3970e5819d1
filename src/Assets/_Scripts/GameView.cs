/*
 * Drives the in-game skip button and the rewarded video behind it. Show starts cohort-based timers
 * for ShowSkipButton and BounceSkipButton through Invoke by method name, so every CancelInvoke
 * string must match those names. A tap plays the video, and its callback either plays the solution
 * for Solution cohorts or skips the level. RefreshSkipButton then decides again from the restart
 * count and whether a video is available.
 */
using UnityEngine;
using UnityEngine.UI;

using DigIt;

public class GameView : ViewScript
{
	public static GameView instance;

	public Button solutionButton;
	public Button restartButton;
	public SkipButton skipButton;

	public LevelPlateScript levelPlate;
	public Image hintImage;
	
	public Color skipColor;
	public Color solutionColor;
	
	/// <summary>
	/// True from the tap until the video callback, so a pending ShowSkipButton cannot bring the
	/// button back during the video.
	/// </summary>
	bool isShowingRV;

	public override void Awake()
	{
		instance = this;
		base.Awake();
	}
	
	void Start ()
	{
	}

	public override void Show()
	{
		base.Show();
		
		SetupSkipButtonAtLevelStart();
	}

	public override void Hide()
	{
		CancelInvoke("ShowSkipButton");
		CancelInvoke("BounceSkipButton");

		base.Hide();
		
		// In the default-skip test the button is left as it is across hides; otherwise it is
		// removed at once.
		if (AnalyticsManager.instance.TestDefaultSkipButton() == false)
		{
			skipButton.HideNow();
		}
	}
	
	void SetupSkipButtonAtLevelStart()
	{
		// Clears earlier timers so repeated Show calls never stack several delayed shows.
		CancelInvoke("ShowSkipButton");
		CancelInvoke("BounceSkipButton");

		// A button already showing only gets bounced again. Otherwise Skip cohorts also need a
		// skippable level and Solution cohorts always qualify. Cohort 1 waits showSkip1 seconds
		// and cohort 2 waits showSkip2; any other cohort gets no timer.
		if (skipButton.isShowing && AnalyticsManager.instance.TestDefaultSkipButton() == false)
		{
			Invoke("BounceSkipButton", GameGlobals.popSkip);
		}
		else if (VoodooSauce.GetPlayerCohort() == "Skip1" && IsSkipButtonAvailable() == true)
		{
			Invoke("ShowSkipButton", GameGlobals.showSkip1);
		}
		else if (VoodooSauce.GetPlayerCohort() == "Solution1" )
		{
			Invoke("ShowSkipButton", GameGlobals.showSkip1);
		}
		else if (VoodooSauce.GetPlayerCohort() == "Skip2" && IsSkipButtonAvailable() == true)
		{
			Invoke("ShowSkipButton", GameGlobals.showSkip2);
		}
		else if (VoodooSauce.GetPlayerCohort() == "Solution2")
		{
			Invoke("ShowSkipButton", GameGlobals.showSkip2);
		}
	}
	
	bool IsSkipButtonAvailable()
	{
		if (VoodooSauce.GetPlayerCohort() == "Solution1" || VoodooSauce.GetPlayerCohort() == "Solution2")
		{
			return true;
		}

		int nextLevelID = GameManager.instance.localDB.FindNextLevelIDInStage(GameManager.instance.playerData.level_id, true);

		// No next level, can't skip
		if (nextLevelID == 0)
		{
			return false;
		}

		Debug.Log("nextlevelID:" + nextLevelID);

		LevelStats currentLevelStats = GameManager.instance.localDB.GetLevelStats(GameManager.instance.playerData.level_id);
		LevelStats nextLevelStats = GameManager.instance.localDB.GetLevelStats(nextLevelID);
			
		bool isSolved = currentLevelStats.solved == 1;
			
		// Next level is locked, skip is available
		if (nextLevelStats != null && nextLevelStats.unlocked == 0)
		{
			return true;
		}

		// Next level is available already, don't allow skip
		if (nextLevelStats != null)
		{
			return false;
		}

		// Reached only when the next level has no stats record, which counts as skippable.
		return true;
	}

	void ShowSkipButton()
	{
		if (AdminSettingsView.instance.UIOn == false)
		{
			return;
		}

		// The delayed call can fire after the player has left the game view, started the solution
		// or begun a video, so each of these is checked again here.
		if (UIManager.state == GameState.gameView && GameManager.instance.isPlayingSolution == false && isShowingRV == false)
		{		
			skipButton.Show();
			Invoke("BounceSkipButton", GameGlobals.popSkip);
		}
	}
	
	void BounceSkipButton()
	{
		skipButton.Bounce();
	}

	public void RefreshSkipButton()
	{
		Debug.Log("Restart: restarts:" + GameManager.instance.restarts + "/" + GameManager.instance.localDB.GetAppConfigInt("restartsToSkip", 0) + " IsRewardedVideoAvailable:" + VoodooSauce.IsRewardedVideoAvailable());

		// In the default-skip test the rule decides directly: the button shows once restarts reach
		// the restartsToSkip config value (0 when absent) and a video is loaded. For example,
		// restartsToSkip 3 with 2 restarts hides it.
		if (AnalyticsManager.instance.TestDefaultSkipButton() == true)
		{
			if (GameManager.instance.restarts >= GameManager.instance.localDB.GetAppConfigInt("restartsToSkip", 0) 
			    && VoodooSauce.IsRewardedVideoAvailable())
			{
				if (IsSkipButtonAvailable())
				{
					skipButton.Show();
				}
			}
			else 
			{
				skipButton.Hide();
			}
		}
		else if (GameManager.instance.restarts >= GameManager.instance.localDB.GetAppConfigInt("restartsToSkip", 0) 
		         && VoodooSauce.IsRewardedVideoAvailable())
		{
			if (IsSkipButtonAvailable())
			{
				skipButton.Show();
				CancelInvoke("BounceSkipButton");
				Invoke("BounceSkipButton", GameGlobals.popSkip);
			}
		}
		else 
		{
			SetupSkipButtonAtLevelStart();
		}
	}

	public void SkipButtonTapped()
	{
		Debug.Log("•••Skip button tapped");
		
		isShowingRV = true;
		
		VoodooSauce.ShowRewardedVideo(RewardedVideoToSkipCompleted);

		skipButton.Hide();

		CancelInvoke("ShowSkipButton");
		CancelInvoke("BounceSkipButton");
	}
	
	public void RewardedVideoToSkipCompleted(bool success)
	{
		isShowingRV = false;
		
		Debug.Log("•••RewardedVideoToSkipCompleted success:" + success);

		// A failed video grants nothing but still refreshes the button below.
		if (success)
		{
			if (VoodooSauce.GetPlayerCohort() == "Solution1" || VoodooSauce.GetPlayerCohort() == "Solution2")
			{
				GameManager.instance.HintButtonTapped(true);
				AnalyticsManager.instance.didShowRewardedVideo("solution");
			}
			else
			{
				GameManager.instance.SkipLevel();
				AnalyticsManager.instance.didShowRewardedVideo("skip");
			}
		}
		
		RefreshSkipButton();
	}
}
