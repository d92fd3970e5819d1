/*
 * Shows a consent panel at startup only when the device region is in the listed set and no choice
 * is stored yet under "GDPR". OK stores 1, decline stores 2, and both hide the panel. The decline
 * button stays hidden until the terms link has been opened.
 */
using UnityEngine;
using UnityEngine.UI;

using DigIt;

public class GDPRView : ViewScript
{
	public static GDPRView instance;
	
	public GameObject declineButton;
	
	GameState oldState;

	public override void Awake()
	{
		instance = this;
		base.Awake();
	}
	
	void Start ()
	{
		declineButton.SetActive(false);

		string countryCode = PreciseLocale.GetRegion();

		string[] countryCodes = {"AT","BE","BG","HR","CY","CZ","DK","EE","FI","FR","DE","GR","HU","IE","IT","LV","LT","LU","MT","NL","PL","PT","RO","SK","SI","ES","SE","GB"};

		// IndexOf returns -1 for an unlisted code, which falls to the else branch.
		if (System.Array.IndexOf(countryCodes, countryCode) > -1) 
		{
			Debug.Log("GDPR: Country " + countryCode + " is member of EU" );
			
			// A first launch reads the default 0 and shows the panel, while a stored 1 or 2 from
			// an earlier tap skips it.
			if (PlayerPrefs.GetInt("GDPR", 0) == 0)
			{
				Show();
			}
		}
		else 
		{
			Debug.Log("GDPR: Country " + countryCode + " is NOT member of EU" );
		}
	}
	
	public void TOSButtonTapped() 
	{
		Application.OpenURL(GameManager.instance.localDB.GetAppConfigString("TOS_url") + "?language=" + LocalizationManager.instance.language);
		declineButton.SetActive(true);
	}

	// Declined: not asked again, and kept apart from consent (1)
	public void DeclineButtonTapped() 
	{
		PlayerPrefs.SetInt("GDPR", 2);
		Hide();
	}

	public void OKButtonTapped() 
	{
		PlayerPrefs.SetInt("GDPR", 1);
		Hide();
	}
}
