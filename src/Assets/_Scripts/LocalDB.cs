/*
 * Keeps the game's data as JSON in two parts: the tables shipped in Resources (config, stages,
 * levels, menu) and the player's tables (user id, level stats, localization, versions) in a file
 * under persistentDataPath. Load reads the shipped tables, then puts the player's tables from the
 * file over them. Each change to the player's tables goes through Save, which rewrites the whole
 * object. Levels keep their list order, and a stage's next level is its neighbour in that order. A
 * rating is also posted to the server.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class LocalDB
{
	[System.Serializable]
	public class LocalizationLanguage
	{
		public string key;
		public string language;
		public string val;
	}

	[System.Serializable]
	public class Level
	{
		public int level_id;
		public int stage;
		public int state;
		public int difficulty;
		public List<Obstacle> obstacles;
	}

	[System.Serializable]
	public class Stage
	{
		public string title;
		public int theme;
	}

	[System.Serializable]
	public class Entry
	{
		public string key;
		public string val;
	}

	// Shipped in Resources/localdb.json
	public List<Entry> app_config;
	public List<Stage> stages;
	public List<Level> levels;
	public Level menu;

	// The player's tables, kept in localdb.json under Application.persistentDataPath
	public string user_id;
	public List<LevelStats> level_stats = new List<LevelStats>();
	public List<LocalizationLanguage> localization = new List<LocalizationLanguage>();
	public List<Entry> versions = new List<Entry>();

	/// <summary>
	/// Filled from app_config at each Load, so the copy written to the file is never read back.
	/// </summary>
	public string server_url;

	static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "localdb.json"); }
	}

	public static LocalDB Load()
	{
		// Needs the localdb resource; without it the null asset throws here.
		LocalDB db = JsonUtility.FromJson<LocalDB>(Resources.Load<TextAsset>("localdb").text);
		db.server_url = db.GetAppConfigString("server_url");

		if (File.Exists(FilePath))
		{
			// Only the player's fields are taken from the file, so changed shipped levels apply on
			// the next launch.
			LocalDB saved = JsonUtility.FromJson<LocalDB>(File.ReadAllText(FilePath));
			db.user_id = saved.user_id;
			db.level_stats = saved.level_stats;
			db.localization = saved.localization;
			db.versions = saved.versions;
		}
		else
		{
			// On first launch the id is 32 hex digits ("N" format), written at once so that later
			// launches read the same id.
			db.user_id = System.Guid.NewGuid().ToString("N");
			db.Save();
		}

		return db;
	}

	void Save()
	{
		// The whole object is written, shipped tables included.
		File.WriteAllText(FilePath, JsonUtility.ToJson(this));
	}

	/// <summary>
	/// The first entry with the key wins; the default is used when there is none.
	/// </summary>
	static string Find(List<Entry> entries, string key, string defaultValue)
	{
		Entry entry = entries.Find(e => e.key == key);
		return entry == null ? defaultValue : entry.val;
	}

	public string GetAppConfigString(string key)
	{
		return Find(app_config, key, null);
	}

	public int GetAppConfigInt(string key, int defaultValue)
	{
		// A missing key parses the default's text; a stored value that is not a number throws.
		return int.Parse(Find(app_config, key, defaultValue.ToString()));
	}

	public string GetVersion(string name)
	{
		return Find(versions, name, "");
	}

	public void UpdateVersion(string name, string version)
	{
		// Removing before adding keeps one entry per name, now at the list's end.
		versions.RemoveAll(entry => entry.key == name);
		versions.Add(new Entry { key = name, val = version });
		Save();
	}

	public LocalizationLanguage GetLocalizationForKey(string key, string language)
	{
		return localization.Find(l => l.key == key && l.language == language);
	}

	public void UpdateLocalization(string key, string language, string val)
	{
		// Keeps one entry per key and language pair.
		localization.RemoveAll(l => l.key == key && l.language == language);
		localization.Add(new LocalizationLanguage { key = key, language = language, val = val });
		Save();
	}

	public Level GetLevelForID(int level_id)
	{
		return levels.Find(level => level.level_id == level_id);
	}

	public LevelData GetLevelData(Level level)
	{
		LevelData levelData = new LevelData(level.level_id, level.stage);
		levelData.level_id = level.level_id;
		levelData.difficulty = level.difficulty;
		// The Level's own list is used, not a copy.
		levelData.obstacles = level.obstacles;
		return levelData;
	}

	// null while the level has no stats yet
	public LevelStats GetLevelStats(int level_id)
	{
		return level_stats.Find(stats => stats.level_id == level_id);
	}

	/// <summary>
	/// Appends a blank row on first use; callers save after changing it, so a level never gets two
	/// rows.
	/// </summary>
	LevelStats Stats(int level_id)
	{
		LevelStats stats = GetLevelStats(level_id);

		if (stats == null)
		{
			stats = new LevelStats { level_id = level_id };
			level_stats.Add(stats);
		}

		return stats;
	}

	public void UnlockLevel(int level_id)
	{
		Stats(level_id).unlocked = 1;
		Save();
	}

	public void SetLevelSolved(int level_id)
	{
		Stats(level_id).solved = 1;
		Save();
	}

	public int GetSolvedLevelCount()
	{
		// One row per level, so this is the number of distinct solved levels.
		return level_stats.FindAll(stats => stats.solved == 1).Count;
	}

	public void UnlockAllLevels()
	{
		foreach (Level level in levels)
		{
			Stats(level.level_id).unlocked = 1;
		}
		Save();
	}

	// The level after this one in its stage (locked ones too, or only unlocked ones); 0 when there is none
	public int FindNextLevelIDInStage(int level_id, bool includeLocked)
	{
		int index = levels.FindIndex(level => level.level_id == level_id);

		// With ids [1, 2, 3] in stages [0, 0, 1], level 1 gives 2, while level 2 gives 0 because
		// level 3 is in another stage.
		if (index < 0 || index + 1 >= levels.Count || levels[index + 1].stage != levels[index].stage)
		{
			return 0;
		}

		int nextLevelID = levels[index + 1].level_id;
		LevelStats nextLevelStats = GetLevelStats(nextLevelID);

		// Without includeLocked, a next level with no stats row or not unlocked gives 0.
		return includeLocked || (nextLevelStats != null && nextLevelStats.unlocked == 1) ? nextLevelID : 0;
	}

	public void SetLevelRating(int level_id, int rating)
	{
		Stats(level_id).rating = rating;
		Save();

		// The values go in as user_id, level_id, rating, and the checksum is built over them in
		// that order.
		WWWFormWithChecksum form = new WWWFormWithChecksum();
		form.AddField("user_id", user_id);
		form.AddField("level_id", level_id);
		form.AddField("rating", rating);

		RSPostServer.Post(server_url + "set_level_rating.php", form);
	}
}
