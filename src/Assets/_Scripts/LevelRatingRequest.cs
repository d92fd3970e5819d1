/*
 * Shows a five-star rating for one level. Setup stores the level id and asks the server for the
 * saved rating, and the request repeats whenever the app resumes. A reply without error sets
 * rating and redraws the stars. A star tap sets and redraws locally and passes the value to the
 * local database.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRatingRequest : MonoBehaviour
{
	public Button star1;
	public Button star2;
	public Button star3;
	public Button star4;
	public Button star5;
	
	public Sprite image0;
	public Sprite image1;

	[HideInInspector]
	public int rating = 1;

	int level_id;

	public void Setup(int level_id)
	{
		this.level_id = level_id;
		
		GetRating();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// false means the app is resuming from pause.
		if (pauseStatus == false)
		{
			GetRating();
		}
	}

	void GetRating()
	{
		WWWFormWithChecksum form = new WWWFormWithChecksum();
		form.AddField("user_id", DigIt.GameManager.instance.localDB.user_id);
		form.AddField("level_id", level_id);
		
		RSPostServer.Post(DigIt.GameManager.instance.localDB.server_url + "get_level_rating.php", form, DidGetLevelRating);
	}
	
	void DidGetLevelRating(SimpleJSON.JSONNode json, UnityEngine.Networking.UnityWebRequest www, WWWFormWithChecksum form)
	{
		if (json["error"].AsInt == 0)
		{
			rating = json["rating"].AsInt;
			
			UpdateStars();
		}
	}
	
	public void DidTapStarButton(int stars)
	{
		rating = stars;

		UpdateStars();

		DigIt.GameManager.instance.localDB.SetLevelRating(level_id, rating);
	}

	public void DidTapFeedbackButton()
	{
		Debug.Log("did tap feedback button");

		string url = "http://feedback.example/admin/feedback/?user_id=" + DigIt.GameManager.instance.localDB.user_id + "&level_id=" + level_id;
			
		Debug.Log("open url:" + url);

		Application.OpenURL(url);
	}
	
	public void UpdateStars()
	{
		// A star is filled when rating reaches its position, e.g. rating 3 fills stars 1 to 3 and
		// empties 4 and 5.
		star1.image.sprite = rating >= 1 ? image1 : image0;
		star2.image.sprite = rating >= 2 ? image1 : image0;
		star3.image.sprite = rating >= 3 ? image1 : image0;
		star4.image.sprite = rating >= 4 ? image1 : image0;
		star5.image.sprite = rating >= 5 ? image1 : image0;
	}
}
