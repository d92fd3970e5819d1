/*
 * Fades the button's CanvasGroup over 0.3 s and bounces its scale over 0.4 s with coroutines
 * started by name. Each start first stops the one of the same name, so the latest call wins and
 * two fades never fight. Awake hides it at once, so it needs a CanvasGroup.
 */
using System.Collections;
using UnityEngine;

public class SkipButton : MonoBehaviour
{
	[HideInInspector]
	public bool isShowing;

	CanvasGroup canvasGroup;

	void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		HideNow();
	}

	public void Show()
	{
		StopCoroutine("Fade_CR");
		StartCoroutine("Fade_CR", 1f);
		isShowing = true;
	}

	public void Hide()
	{
		StopCoroutine("Fade_CR");
		StartCoroutine("Fade_CR", 0f);
		isShowing = false;
	}

	public void HideNow()
	{
		StopCoroutine("Fade_CR");
		canvasGroup.alpha = 0;
		canvasGroup.interactable = false;
		isShowing = false;
	}

	public void Bounce()
	{
		StopCoroutine("Bounce_CR");
		StartCoroutine("Bounce_CR");
	}

	IEnumerator Fade_CR(float toAlpha)
	{
		float duration = 0.3f;
		float elapsedTime = 0f;
		// Starting from the current alpha lets a reversed fade continue smoothly: hiding at 0.5
		// goes from 0.5 to 0 over 0.3 s.
		float fromAlpha = canvasGroup.alpha;

		// Set at the start, so a hiding button ignores taps at once.
		canvasGroup.interactable = toAlpha > 0;

		while (elapsedTime < duration)
		{
			canvasGroup.alpha = fromAlpha + (toAlpha - fromAlpha) * elapsedTime / duration;

			yield return new WaitForEndOfFrame();
			elapsedTime = Mathf.Min(duration, elapsedTime + Time.deltaTime);
		}

		canvasGroup.alpha = toAlpha;
	}

	IEnumerator Bounce_CR()
	{
		float duration = 0.4f;
		float elapsedTime = 0f;

		while (elapsedTime < duration)
		{
			// The scale peaks halfway: sin(π/2) = 1 gives 1.2, and it returns to 1 at the end.
			transform.localScale = Vector3.one * (1 + 0.2f * Mathf.Sin(Mathf.PI * elapsedTime / duration));

			yield return new WaitForEndOfFrame();
			elapsedTime = Mathf.Min(duration, elapsedTime + Time.deltaTime);
		}

		transform.localScale = Vector3.one;
	}
}
