// Stand-in for Unity's Resources and its assets (Texture, Sprite, AudioClip, TextAsset): files read from the output's Resources/ folder.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Resources {
		static readonly string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path, Type type) {
			string file = Find(path);
			if (file == null) {
				return null;
			}
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(TextAsset)) {
				return new TextAsset(File.ReadAllText(file)) { name = name };
			}
			// These assets come back as empty named objects that hold none of the file's data,
			// unlike Unity, which loads the asset contents.
			if (type == typeof(Texture) || type == typeof(Sprite) || type == typeof(AudioClip)) {
				Object asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		static string Find(string path) {
			string file = Path.Combine(folder, path);
			if (File.Exists(file)) {
				return file;
			}
			string directory = Path.GetDirectoryName(file);
			if (!Directory.Exists(directory)) {
				return null;
			}
			return Directory.GetFiles(directory, Path.GetFileName(file) + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file)).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}
	}

	public class Texture : Object {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class TextAsset : Object {
		public string text { get; }

		public TextAsset(string text) {
			this.text = text;
		}
	}
}
