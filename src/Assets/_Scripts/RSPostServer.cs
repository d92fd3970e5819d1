using System;
using UnityEngine;
using UnityEngine.Networking;

public static class RSPostServer
{
	// Posts the form and, when it is done, hands the parsed answer to the callback; a failed post is logged and not called back
	public static void Post(string url, WWWFormWithChecksum form, Action<SimpleJSON.JSONNode, UnityWebRequest, WWWFormWithChecksum> callback = null)
	{
		form.AddChecksum();

		UnityWebRequest www = UnityWebRequest.Post(url, form);
		www.SendWebRequest().completed += operation =>
		{
			if (www.error != null)
			{
				Debug.Log("RSPostServer: post to " + url + " failed: " + www.error);
				return;
			}

			if (callback != null)
			{
				callback(SimpleJSON.JSON.Parse(www.downloadHandler.text), www, form);
			}
		};
	}
}
