/*
 * Keeps UI elements over moving 3D objects. Each frame, objects pass themselves to UpdateButton or
 * the logo methods. These project the object's world position to screen pixels and divide by the
 * canvas scale factor to get anchored canvas coordinates. GetButtonPos instead pins a button to
 * the top-right corner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainView : ViewScript
{
	public static MainView instance;

	public List<Button> buttons;
	
	public GameObject logo_dig;
	public GameObject logo_it;
	
	float scaleFactor;

	public override void Awake()
	{
		instance = this;
		base.Awake();
	}
	
	void Start ()
	{
		Show();
	}
	
	public Vector3 GetButtonPos(int index)
	{
		Button btn = buttons[index];
		
		RectTransform rt = btn.transform.GetComponent<RectTransform>();
		// Anchors at the top-right, 35 canvas units in from both edges.
		rt.anchorMin = Vector2.one;
		rt.anchorMax = Vector2.one;
		rt.anchoredPosition = Vector2.one * -35;
		
		return btn.transform.position;
	}
	
	public void UpdateButton(GameObject gameObj, int index)
	{
		Button btn = buttons[index];
		
		float scale = UIManager.instance.GetComponent<Canvas>().scaleFactor;
		
		RectTransform btnRect = btn.transform.GetComponent<RectTransform>();
		
		Vector3 pos = gameObj.transform.position;
		// Depth is dropped before projecting. With both anchors at the bottom-left corner, the
		// result reads like screen coordinates: screen point (540, 960) at scale 2 becomes (270,
		// 480).
		pos.z = 0;
		Vector2 screenPos = Camera.main.WorldToScreenPoint(pos);
		
		btnRect.anchoredPosition = screenPos / scale;
		btnRect.eulerAngles = gameObj.transform.eulerAngles;
		
		btnRect.anchorMin = Vector2.zero;
		btnRect.anchorMax = Vector2.zero;
	}

	public Color GetButtonColor(int index)
	{
		return buttons[index].GetComponent<Image>().color;
	}
	
	public void UpdateLogoDig(GameObject gameObj)
	{
		float scale = UIManager.instance.GetComponent<Canvas>().scaleFactor;
		
		RectTransform rt = logo_dig.transform.GetComponent<RectTransform>();
		
		Vector3 pos = gameObj.transform.position;
		pos.z = 0;
		Vector2 screenPos = Camera.main.WorldToScreenPoint(pos);
		
		rt.anchoredPosition = screenPos / scale;
		rt.eulerAngles = gameObj.transform.eulerAngles;
	}
	
	public void UpdateLogoIt(GameObject gameObj)
	{
		float scale = UIManager.instance.GetComponent<Canvas>().scaleFactor;
		
		RectTransform rt = logo_it.transform.GetComponent<RectTransform>();
		
		Vector3 pos = gameObj.transform.position;
		pos.z = 0;
		Vector2 screenPos = Camera.main.WorldToScreenPoint(pos);
		
		rt.anchoredPosition = screenPos / scale;
		rt.eulerAngles = gameObj.transform.eulerAngles;
	}
}
