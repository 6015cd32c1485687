// Stand-in for the maker's Velsavel.Storage: integers kept in a file of the chosen folder (the working folder at first).
using System.Collections.Generic;
using System.IO;

namespace Velsavel {
	public static class Storage {
		static string folder = Directory.GetCurrentDirectory();
		static Dictionary<string, int> values;

		static string File {
			get { return Path.Combine(folder, "velsavel.storage"); }
		}

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int>();
					if (System.IO.File.Exists(File)) {
						foreach (string line in System.IO.File.ReadAllLines(File)) {
							int i = line.LastIndexOf('=');
							values[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
						}
					}
				}
				return values;
			}
		}

		// Keeps the values in another folder from now on, reading what that folder holds.
		public static void SetFolder(string folder) {
			Storage.folder = folder;
			values = null;
		}

		public static int GetInt(string key, int value = 0) {
			return Values.TryGetValue(key, out int v) ? v : value;
		}

		public static void SetInt(string key, int value) {
			Values[key] = value;
		}

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values) {
				lines.Add(pair.Key + "=" + pair.Value);
			}
			System.IO.File.WriteAllLines(File, lines);
		}
	}

	// Seconds since 1970, as the storage keeps them.
	public static class Times {
		public static int Now() {
			return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static int Hours(int hours) {
			return hours * 3600;
		}

		public static int Minutes(int minutes) {
			return minutes * 60;
		}

		public static bool HoursElapsedSince(string key, int hours) {
			return Now() - Storage.GetInt(key, 0) >= Hours(hours);
		}

		public static int DayFirstSecond() {
			return (int)new System.DateTimeOffset(System.DateTime.Today).ToUnixTimeSeconds();
		}
	}

	public static class Json {
		// Reads the text resource into T's public fields, as Unity's JsonUtility does.
		public static T Get<T>(string name) {
			UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(name);
			return System.Text.Json.JsonSerializer.Deserialize<T>(asset.text, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
		}
	}

	public static class List_Random {
		public static T Random<T>(List<T> list) {
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}
}
