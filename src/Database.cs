using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

// The player's saved settings: kept in memory, written to FilePath by SaveToDisk and read back from it.
public static class Database
{
	private static string filePath = Path.Combine(AppContext.BaseDirectory, "Database.txt");
	private static Dictionary<string, string> values;

	public static string FilePath
	{
		get { return filePath; }
		set
		{
			filePath = value;
			values = null;
		}
	}

	public static bool LoadSound()
	{
		return load("Sound", true);
	}

	public static void SaveSound(bool on)
	{
		stored()["Sound"] = on.ToString();
	}

	// A purchase: only the store records it, so it is false until it is stored.
	public static bool LoadNoAds()
	{
		return load("NoAds", false);
	}

	public static void SaveToDisk()
	{
		File.WriteAllLines(filePath, stored().Select(pair => pair.Key + "=" + pair.Value));
	}

	private static bool load(string key, bool byDefault)
	{
		return stored().TryGetValue(key, out string value) ? bool.Parse(value) : byDefault;
	}

	private static Dictionary<string, string> stored()
	{
		if (values == null)
		{
			values = new Dictionary<string, string>();
			if (File.Exists(filePath))
			{
				foreach (string line in File.ReadAllLines(filePath))
				{
					string[] pair = line.Split('=');
					values[pair[0]] = pair[1];
				}
			}
		}
		return values;
	}
}
