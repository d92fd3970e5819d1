/// <summary>
/// A level's progress row: solved and unlocked flags as 0 or 1, and the player's rating.
/// </summary>
[System.Serializable]
public class LevelStats
{
	public int level_id;
	public int solved;
	public int unlocked;
	public int rating;
}
