/*
 * Holds the game's state and drives the levels. Awake loads LocalDB and the saved level id, and
 * Start syncs localization, builds the menu level and sets the main view state. The tap handlers
 * (play, restart, continue, skip, hint) go through StartLevel and BuildLevel, which swap the
 * obstacles for copies of prefabs chosen by type. LevelCompleted records progress in LocalDB and
 * hands the next stage index to LevelCompleteView. Other scripts reach it through the static
 * instance, and Start and the handlers read the instances of other views and managers, so those
 * must have run their Awake first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DigIt
{
	public class GameManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so the last GameManager to wake is the one every script reaches.
		/// </summary>
		public static GameManager instance;

		public ThemePack themePack;
		public Theme theme;

		// Prefabs of the obstacles: the menu's heavy buttons and logo letters, and a plain one for the other types
		public ObstacleScript obstaclePrefab;
		public HeavyButtonScript heavyButtonPrefab;
		public LogoDigScript logoDigPrefab;
		public LogoItScript logoItPrefab;

		[HideInInspector]
		public LocalDB localDB;
		[HideInInspector]
		public PlayerData playerData;
		[HideInInspector]
		public int restarts;
		[HideInInspector]
		public bool isPlayingSolution;

		List<ObstacleScript> obstacles = new List<ObstacleScript>();
		float levelStartTime;

		/// <summary>
		/// The admin's override colors win over the theme while overrideOn is set;
		/// AdminSettingsView.instance must exist before this is read.
		/// </summary>
		public Color backgroundColor1
		{
			get { return AdminSettingsView.instance.overrideOn ? AdminSettingsView.instance.topColor : theme.backgroundColor1; }
		}

		public Color backgroundColor2
		{
			get { return AdminSettingsView.instance.overrideOn ? AdminSettingsView.instance.bottomColor : theme.backgroundColor2; }
		}

		void Awake()
		{
			instance = this;

			localDB = LocalDB.Load();

			playerData = new PlayerData();
			// With no saved "level" the player starts at level id 1.
			playerData.level_id = PlayerPrefs.GetInt("level", 1);
		}

		void Start()
		{
			LocalizationManager.instance.SyncLocalization(localDB.GetVersion("localization"));

			// The menu is itself a level, built from obstacles such as the logo letters and heavy
			// buttons, before any level is played.
			BuildLevel(localDB.GetLevelData(localDB.menu));
			GradientSprite.instance.UpdateGradient();

			UIManager.state = GameState.mainView;
		}

		// The level's obstacles replace the last level's
		void BuildLevel(LevelData levelData)
		{
			// Destroying alone would leave dead entries in the list, so it is cleared right after.
			foreach (ObstacleScript obstacle in obstacles)
			{
				Destroy(obstacle.gameObject);
			}
			obstacles.Clear();

			for (int i = 0; i < levelData.obstacles.Count; i++)
			{
				// Each obstacle is a copy of its prefab, placed by Setup and given its position i
				// in the level's list.
				ObstacleScript obstacle = Instantiate(GetPrefab(levelData.obstacles[i].type));
				obstacle.Setup(levelData.obstacles[i], i);
				obstacles.Add(obstacle);
			}
		}

		ObstacleScript GetPrefab(LevelData.ObstacleType type)
		{
			switch (type)
			{
			case LevelData.ObstacleType.HeavyButton:
				return heavyButtonPrefab;
			case LevelData.ObstacleType.Logo_dig:
				return logoDigPrefab;
			case LevelData.ObstacleType.Logo_it:
				return logoItPrefab;
			default:
				return obstaclePrefab;
			}
		}

		void StartLevel(int level_id)
		{
			// An id not in the table falls back to the first level, e.g. a saved id of a level
			// that no longer ships.
			LevelData levelData = localDB.GetLevelData(localDB.GetLevelForID(level_id) ?? localDB.levels[0]);

			playerData.level_id = levelData.level_id;
			// The id is saved and unlocked before the level is built, so a quit mid-level resumes
			// here.
			PlayerPrefs.SetInt("level", levelData.level_id);
			localDB.UnlockLevel(levelData.level_id);

			restarts = 0;
			isPlayingSolution = false;
			// RestartButtonTapped measures play time from here.
			levelStartTime = Time.time;
			GameView.instance.hintImage.gameObject.SetActive(false);

			BuildLevel(levelData);
			GradientSprite.instance.UpdateGradient();

			MainView.instance.Hide();
			LevelCompleteView.instance.Hide();
			UIManager.state = GameState.gameView;
			GameView.instance.Show();
			GameView.instance.levelPlate.Show("Level " + levelData.level_id, levelData.difficulty);

			AnalyticsManager.instance.LevelStart();
		}

		public void PlayButtonTapped()
		{
			StartLevel(playerData.level_id);
		}

		public void RestartButtonTapped()
		{
			// Analytics gets the seconds since the level started or was last restarted, then the
			// clock resets: a start at 10 s and a restart at 25 s reports 15.
			restarts++;

			AnalyticsManager.instance.LevelRestart(Time.time - levelStartTime);
			levelStartTime = Time.time;

			BuildLevel(localDB.GetLevelData(localDB.GetLevelForID(playerData.level_id)));
			GameView.instance.RefreshSkipButton();
		}

		// The next level in the list; after the last, the first
		public void ContinueButtonTapped()
		{
			// An id not found gives -1, and the sum below then picks index 0. With 5 levels, index
			// 4 gives (4 + 1) % 5 = 0, the first level.
			int index = localDB.levels.FindIndex(level => level.level_id == playerData.level_id);

			StartLevel(localDB.levels[(index + 1) % localDB.levels.Count].level_id);
		}

		public void SkipLevel()
		{
			AnalyticsManager.instance.LevelSkipped();

			// At the stage's last level this passes 0, and StartLevel then falls back to the first
			// level unless some level has id 0.
			StartLevel(localDB.FindNextLevelIDInStage(playerData.level_id, true));
		}

		// The solution: at once when rewarded or with the admin's unlimited solutions, else after a rewarded video
		public void HintButtonTapped(bool isRewarded)
		{
			// The rewarded path arrives here again through RewardedVideoToSolutionCompleted with
			// true.
			if (isRewarded || AdminSettingsView.instance.solutionsOn)
			{
				isPlayingSolution = true;
				GameView.instance.hintImage.gameObject.SetActive(true);
			}
			else
			{
				// The video's result comes back as a bool to RewardedVideoToSolutionCompleted.
				VoodooSauce.ShowRewardedVideo(RewardedVideoToSolutionCompleted);
			}
		}

		void RewardedVideoToSolutionCompleted(bool success)
		{
			// A failed or cancelled video shows nothing.
			if (success)
			{
				HintButtonTapped(true);
				AnalyticsManager.instance.didShowRewardedVideo("solution");
			}
		}

		// Called by the ball physics when all balls are in their cups
		public void LevelCompleted()
		{
			int level_id = playerData.level_id;
			LocalDB.Level level = localDB.GetLevelForID(level_id);

			localDB.SetLevelSolved(level_id);

			// 0 means the level is the last of its stage, so nothing further is unlocked.
			int nextLevelID = localDB.FindNextLevelIDInStage(level_id, true);
			if (nextLevelID > 0)
			{
				localDB.UnlockLevel(nextLevelID);
			}

			AnalyticsManager.instance.LevelCompleted();

			int solvedLevels = localDB.GetSolvedLevelCount();
			// The score is the count of solved levels, not the current level id.
			PlayerPrefs.SetInt("score", solvedLevels);

			// Levels of this stage with no stats row count as unsolved through a blank LevelStats.
			// With 3 stages, a finished stage 1 gives index 2, while a finished stage 2 or an
			// unfinished stage gives 0.
			bool stageFinished = localDB.levels.TrueForAll(l => l.stage != level.stage || (localDB.GetLevelStats(l.level_id) ?? new LevelStats()).solved == 1);
			int nextStageIndex = stageFinished && level.stage + 1 < localDB.stages.Count ? level.stage + 1 : 0;

			GameView.instance.Hide();
			UIManager.state = GameState.levelComplete;
			LevelCompleteView.instance.Show(level_id, nextStageIndex, solvedLevels);
		}

		public void HideBannerAd()
		{
			VoodooSauce.HideBanner();
		}
	}
}
