/*
 * Fades a level banner with a difficulty sprite in and out through a CanvasGroup, which starts
 * transparent and non-interactive. Show stops any running fade and starts a sequence: wait 0.5 s,
 * fade in over 0.3 s, hold 0.7 s of real time, then fade out over 0.8 s. Hide cuts this short with
 * a single fade-out of a given length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPlateScript : MonoBehaviour
{
	public Text levelLabel;
	public Image difficultyImage;
	public Sprite[] sprites;

	[HideInInspector]
	public bool isShowing;
	[HideInInspector]
	public bool isMoving;
	
	CanvasGroup canvasGroup;

	const float defaultY = 110;
	const float targetY = -3;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0;
		canvasGroup.interactable = false;
	}

	public void Show(string levelText, int difficulty)
	{
		levelLabel.text = levelText;
		// difficulty indexes sprites directly and must lie within its bounds.
		difficultyImage.sprite = sprites[difficulty];

		// Coroutines are started by name so the same strings can stop them before a new fade
		// begins.
		StopCoroutine("ShowPlate_CR");
		StopCoroutine("HidePlate_CR");
		StartCoroutine("ShowPlate_CR", targetY);
		
		isShowing = true;
	}
	
	public void Hide(float duration = 0.2f)
	{
		if (isShowing == false)
		{
			return;
		}
		
		// A coroutine cannot be started on an inactive object, so the fade is skipped.
		if (gameObject.activeInHierarchy == false)
		{
			return;
		}
		
		StopCoroutine("ShowPlate_CR");
		StopCoroutine("HidePlate_CR");
		StartCoroutine("HidePlate_CR", duration);
		isShowing = false;
	}
	
	IEnumerator ShowPlate_CR(float toY)
	{
		yield return new WaitForSeconds(0.5f);

		float duration = 0.3f;
		float elapsedTime = 0f;
		
		canvasGroup.alpha = 0;

		while (elapsedTime < duration)
		{
			canvasGroup.alpha = elapsedTime / duration;

			yield return new WaitForEndOfFrame();
			// Clamping makes the last step land on the duration, e.g. 0.28 plus a 0.05 frame
			// becomes 0.3 and ends the loop.
			elapsedTime = Mathf.Min(duration, elapsedTime + Time.deltaTime);
		}
		
		yield return new WaitForSecondsRealtime(0.7f);

		elapsedTime = 0;
		duration = 0.8f;

		isShowing = false;

		while (elapsedTime < duration)
		{
			canvasGroup.alpha = 1 - (elapsedTime / duration);

			yield return new WaitForEndOfFrame();
			elapsedTime = Mathf.Min(duration, elapsedTime + Time.deltaTime);
		}
		
		isMoving = false;
		
		canvasGroup.alpha = 0;
	}

	IEnumerator HidePlate_CR(float duration)
	{
		float elapsedTime = 0f;
		
		while (elapsedTime < duration)
		{
			canvasGroup.alpha = 1 - (elapsedTime / duration);
			
			yield return new WaitForEndOfFrame();
			elapsedTime = Mathf.Min(duration, elapsedTime + Time.deltaTime);
		}
		
		canvasGroup.alpha = 0;
		isMoving = false;
	}
}
