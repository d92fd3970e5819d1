using UnityEngine;

[System.Serializable]
public class Theme
{
	public string title;
	public Sprite background;
	public Texture2D texture;
	public Color backgroundColor1;
	public Color backgroundColor2;
	public Color frameColor;
	public Color sandColor;
}
