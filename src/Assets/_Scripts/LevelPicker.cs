/*
 * Start screen where a slider picks a starting level from 1 to 20 and stores it under "level".
 * Choosing level 1 also resets the success ratio and the stored rank and stage values. Play and
 * video both load the Main scene, and video first sets a recording flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelPicker : MonoBehaviour 
{
	public Slider slider;
	public Text label;
	public Text versionLabel;

	float successRatio;

	// Use this for initialization
	void Start ()
	{
		Debug.Log("LevelPicker Start");

		int level = PlayerPrefs.GetInt("level", 1);
		int bestLevel = PlayerPrefs.GetInt("bestLevel", level);

		slider.value = level;
		slider.minValue = 1;
		slider.maxValue = 20;

        label.text = "Level " + level;

		successRatio = PlayerPrefs.GetFloat("successRatio", 0.6f);

		UpdateTexts();
	}
	
	void UpdateTexts()
	{
		versionLabel.text = Application.productName + " v" + Application.version;
	}

	public void SetLevel()
	{
		// The cast truncates, so a slider value such as 3.7 gives level 3.
		int level = (int)slider.value;

		Debug.Log("LevelPicker SetLevel: " + level);
		
		PlayerPrefs.SetInt("level", level);
		label.text = "level " + level;
		
		// Only level 1 resets progress; other levels leave ratio, rank and stage as stored.
		if (level == 1)
		{
			successRatio = 0.6f;
			PlayerPrefs.SetFloat("successRatio", successRatio);

			PlayerPrefs.SetInt("RankLevel", 0);
			PlayerPrefs.SetInt("RankScore", 0);
			
			PlayerPrefs.SetInt("stageIndex", 0);
			
			UpdateTexts();
		}
	}
	
	public void PlayButtonTapped()
	{
		SceneManager.LoadScene("Main");
	}

	public void VideoButtonTapped()
	{
		PlayerPrefs.SetInt("videoRecording", 1);
		SceneManager.LoadScene("Main");
	}
}
