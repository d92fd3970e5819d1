/*
 * Shows the level-complete screen in two steps. Show(level_id, nextStageIndex, solvedLevels) sets
 * up the continue button, stage unlock and rating request at once. DelayedShow then opens the view
 * 0.8 seconds later, plays confetti and sound, enables continue and may show a cross-promotion.
 * Hide stops that coroutine by name, which works because it is also started by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DigIt;

public class LevelCompleteView : ViewScript
{	
	public static LevelCompleteView instance;
	
	public Button continueButton;
	public GameObject stageObject;
	public Text stageTitle;
	public Text stageText;
	public Image stageImage;
	public Image topImage;
	public ParticleSystem levelParty;
	public LevelRatingRequest levelRatingRequest;
	public AudioSource audioSource;
	public AudioSource musicSource;
	public AudioSource confettiSource;

	[HideInInspector]
	public bool crossPromoEnabled = true;
	
	public override void Awake()
	{
		instance = this;

		base.Awake();
	}
	
	public void Show(int level_id, int nextStageIndex, int solvedLevels)
	{
		if (AdminSettingsView.instance.UIOn)
		{
			// Start unlocking a new stage!!
			if (nextStageIndex > 0)
			{
				continueButton.gameObject.SetActive(false);
				
				StageView.instance.Unlock(nextStageIndex);
			}
			// Just show continue button
			else 
			{
				stageObject.SetActive(false);
				
				int nextLevelID = GameManager.instance.localDB.FindNextLevelIDInStage(level_id, true);
				// Continue appears only when the stage has a further level; an ID of 0 means there
				// is none.
				continueButton.gameObject.SetActive(nextLevelID > 0);
			}
			
			// The rating request appears only after at least 5 solved levels and only when the
			// level's state is 1.
			if (solvedLevels >= 5)
			{
				if (GameManager.instance.localDB.GetLevelForID(level_id).state == 1)
				{
					levelRatingRequest.gameObject.SetActive(true);
					levelRatingRequest.Setup(level_id);
				}
				else 
				{
					levelRatingRequest.gameObject.SetActive(false);
				}
			}
			else 
			{
				levelRatingRequest.gameObject.SetActive(false);
			}
		}
		else 
		{
			levelRatingRequest.gameObject.SetActive(false);
		}

		StartCoroutine("DelayedShow");
	}
	
	IEnumerator DelayedShow()
	{
		yield return new WaitForSeconds(0.8f);
		
		Show();

		if (AdminSettingsView.instance.UIOn)
		{
			levelParty.transform.position = continueButton.transform.position + (Vector3.forward * 20f);
			levelParty.Play();
				
			confettiSource.Play();
		}

		yield return new WaitForSeconds(0.2f);
		
		if (SettingsView.instance.soundOn)
		{
			audioSource.Play();
		}

		if (SettingsView.instance.musicOn)
		{
			musicSource.Stop();
		}

		continueButton.interactable = true;

		if (AdminSettingsView.instance.UIOn && crossPromoEnabled == true && GameManager.instance.playerData.no_ads == false)
		{
			VoodooSauce.ShowCrossPromo();
		}
	}
	
	public override void Hide()
	{
		StopCoroutine("DelayedShow");

		base.Hide();
	}
}
