/*
 * A lazily created single instance holds one UserData and the level table, read from the embedded
 * resource LevelData.csv. The first CSV line is skipped as a header. Each later line gives, in
 * order: Time, g1st, g2st, g3st, money, itemBounsRatio and the scene name. Only the first row
 * starts unlocked, and levels are looked up by 1-based number.
 */
using System.Collections.Generic;
using System.IO;

public class Main
{
	static Main main;
	UserData userData = new UserData();
	List<LevelData> levels = new List<LevelData>();

	Main()
	{
		// If the resource is missing, StreamReader gets null and throws on the first call to
		// Sington.
		var reader = new StreamReader(typeof(Main).Assembly.GetManifestResourceStream("LevelData.csv"));
		reader.ReadLine();
		for (string line; (line = reader.ReadLine()) != null; )
		{
			var f = line.Split(',');
			// Numbers are parsed with the current culture, and a line with fewer than seven fields
			// throws.
			levels.Add(new LevelData { Time = float.Parse(f[0]), g1st = float.Parse(f[1]), g2st = float.Parse(f[2]), g3st = float.Parse(f[3]),
				money = int.Parse(f[4]), itemBounsRatio = int.Parse(f[5]), belongscene = f[6].Trim(), isunlcok = levels.Count == 0 });
		}
	}

	public static Main Sington()
	{
		return main ?? (main = new Main());
	}

	public UserData GetUserData()
	{
		return userData;
	}

	public LevelData GetNowLevelData(int level)
	{
		// GetNowLevelData(1) returns the first row; 0 or a number past the count returns null.
		return level > 0 && level <= levels.Count ? levels[level - 1] : null;
	}
}

public class UserData
{
	public int nowlevel = 1;
	public string nowcar = "DumpTruck";
	public int money;
	public string nowScene = "Snow1";
}

public class LevelData
{
	public float Time, g1st, g2st, g3st;
	public int money, itemBounsRatio, nowStars;
	public string belongscene;
	public bool isunlcok;
}
