using UnityEngine;

public class StageView : MonoBehaviour
{
	public static StageView instance;

	void Awake()
	{
		instance = this;
	}

	// Unlocks the stage's first level and shows the stage on the level complete view
	public void Unlock(int stageIndex)
	{
		LocalDB localDB = DigIt.GameManager.instance.localDB;
		LocalDB.Stage stage = localDB.stages[stageIndex];

		localDB.UnlockLevel(localDB.levels.Find(level => level.stage == stageIndex).level_id);

		LevelCompleteView view = LevelCompleteView.instance;
		view.stageTitle.text = stage.title;
		view.stageImage.sprite = DigIt.GameManager.instance.themePack.themeList[stage.theme].background;
		view.stageObject.SetActive(true);
		view.continueButton.gameObject.SetActive(true);
	}
}
