/*
 * At Start, replaces the attached Text with the localized value for key, falling back to
 * defaultEnglish.
 */
using UnityEngine;
using UnityEngine.UI;


public class LocalizedText : MonoBehaviour
{
	public string key;
	public string defaultEnglish;

	void Start()
	{
		gameObject.GetComponent<Text>().text = LocalizationManager.GetLocalizedValue(key, defaultEnglish);
	}
}
