/*
 * Picks a two-letter language from the system language, defaulting to "en", and looks up text for
 * keys in the local database. Lookups try the current language, then English, then a fallback.
 * Sync posts the language and last sync marker to the server. A reply with no error and a nonzero
 * status stores the new marker and writes each returned key, language and value into the local
 * database.
 */
using UnityEngine;
using UnityEngine.UI;


// Its Start sets the language, which the other scripts' Start read
[DefaultExecutionOrder(-1)]
public class LocalizationManager : MonoBehaviour
{
	public static LocalizationManager instance;

	[HideInInspector]
	public string language;

	void Awake()
	{
		// Only the first instance becomes the static reference; later ones leave it unchanged.
		if (instance == null)
		{
			instance = this;
		}
	}

	void Start()
	{
		language = "en";

		switch (Application.systemLanguage)
		{
		case SystemLanguage.German:
			language = "de";
			break;
		case SystemLanguage.English:
			language = "en";
			break;
		case SystemLanguage.Spanish:
			language = "es";
			break;
		case SystemLanguage.French:
			language = "fr";
			break;
		case SystemLanguage.Italian:
			language = "it";
			break;
		case SystemLanguage.Japanese:
			language = "ja";
			break;
		case SystemLanguage.Korean:
			language = "ko";
			break;
		case SystemLanguage.Portuguese:
			language = "pt";
			break;
		case SystemLanguage.Russian:
			language = "ru";
			break;
		case SystemLanguage.Swedish:
			language = "sv";
			break;
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			language = "zh";
			break;
		}
	}

	// Localization

	public void SyncLocalization(string last_sync)
	{
		WWWFormWithChecksum form = new WWWFormWithChecksum();
		form.AddField("language", language);
		form.AddField("last_sync", last_sync);
		
		RSPostServer.Post(DigIt.GameManager.instance.localDB.server_url + "sync_localization.php", form, SyncLocalizationSucceeded);
	}

	public static string GetLocalizedValue(string key, string defaultEnglish = null)
	{
		if (key == "")
		{
			Debug.Log("LocalizationManager GetLocalizedValue empty key");
			return "";
		}

		// Reads instance.language, so results depend on Start having run.
		string lang = instance.language;

		if (defaultEnglish == null)
		{
			// With no fallback given, a missing key shows wrapped in exclamation marks, e.g.
			// "play" gives "!play!".
			defaultEnglish = "!" + key + "!";
		}

		LocalDB.LocalizationLanguage ll = DigIt.GameManager.instance.localDB.GetLocalizationForKey(key, lang);

		if (ll != null)
		{
			return ll.val;
		}

		// Use default to en if exists
		if (lang != "en")
		{
			LocalDB.LocalizationLanguage ll2 = DigIt.GameManager.instance.localDB.GetLocalizationForKey(key, "en");

			if (ll2 != null)
			{
				return ll2.val;
			}
		}

		return defaultEnglish;
	}
	
	void SyncLocalizationSucceeded(SimpleJSON.JSONNode json, UnityEngine.Networking.UnityWebRequest www, WWWFormWithChecksum form)
	{
		if (json["error"].AsInt == 0)
		{		
			if (json["status"].AsInt != 0)
			{
				string last_sync = json["last_sync"];
				DigIt.GameManager.instance.localDB.UpdateVersion("localization", last_sync);

				for (int i = 0; i < json["items"].Count; i++)
				{
					SimpleJSON.JSONNode item = json["items"][i];
					DigIt.GameManager.instance.localDB.UpdateLocalization(item["key"], item["language"], item["val"]);
				}
			}
		}
	}

	public void RestartAppWithLanguage(string language)
	{
		// Clears the stored consent choice so the consent panel can show again, and stores the
		// requested language under "language_test".
		PlayerPrefs.SetInt("GDPR", 0);
		PlayerPrefs.SetString("language_test", language);
	}	
}
