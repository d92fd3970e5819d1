using UnityEngine;

public class ViewScript : MonoBehaviour
{
	CanvasGroup canvasGroup;

	// Starts hidden; shown and hidden by its CanvasGroup, so that its coroutines keep running
	public virtual void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		SetVisible(false);
	}

	public virtual void Show()
	{
		SetVisible(true);
	}

	public virtual void Hide()
	{
		SetVisible(false);
	}

	void SetVisible(bool visible)
	{
		canvasGroup.alpha = visible ? 1 : 0;
		canvasGroup.interactable = visible;
		canvasGroup.blocksRaycasts = visible;
	}
}
