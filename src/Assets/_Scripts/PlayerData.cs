/// <summary>
/// The current level id, which GameManager also keeps in PlayerPrefs under "level".
/// </summary>
[System.Serializable]
public class PlayerData
{
	public int level_id;
	public bool no_ads;
}
