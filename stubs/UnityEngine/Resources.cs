// Stand-in for UnityEngine.Resources and the assets it loads (TextAsset, Texture2D, Sprite):
// files under the "Resources" folder beside the program, looked up by path without extension
// (case-insensitive, as Unity's), and prefabs the host registers under their paths.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class Texture2D : Object {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Sprite : Object {
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }

		// Unnamed, as Unity's; the texture keeps the file's name.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public static class Resources {
		static Dictionary<string, List<string>> files;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// A registered prefab (or the component of that type on it), else the first file at the path
		// that gives an asset of the type; null when there is none.
		public static Object Load(string path, Type systemTypeInstance) {
			if (EngineHost.prefabs.TryGetValue(path, out GameObject prefab)) {
				if (systemTypeInstance.IsInstanceOfType(prefab)) { return prefab; }
				return typeof(Component).IsAssignableFrom(systemTypeInstance) ? prefab.GetComponent(systemTypeInstance) : null;
			}
			if (Files().TryGetValue(path.Replace('\\', '/').ToLowerInvariant(), out List<string> candidates)) {
				foreach (string file in candidates) {
					Object asset = LoadFile(file, systemTypeInstance);
					if (asset != null) { return asset; }
				}
			}
			return null;
		}

		static Dictionary<string, List<string>> Files() {
			if (files != null) { return files; }
			files = new Dictionary<string, List<string>>();
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) { return files; }
			foreach (string file in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)) {
				string rel = Path.GetRelativePath(root, file);
				string key = Path.ChangeExtension(rel, null).Replace('\\', '/').ToLowerInvariant();
				if (!files.TryGetValue(key, out List<string> list)) { files[key] = list = new List<string>(); }
				list.Add(file);
			}
			return files;
		}

		// The same file and kind give the same object each time, as Unity's loaded assets.
		static Object LoadFile(string file, Type type) {
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Type kind = ext == ".png" ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
				: ext == ".wav" ? typeof(AudioClip)
				: ext == ".json" || ext == ".txt" ? typeof(TextAsset) : null;
			if (kind == null || !type.IsAssignableFrom(kind)) { return null; }
			string key = kind.Name + "|" + file;
			if (loaded.TryGetValue(key, out Object asset)) { return asset; }
			string name = Path.GetFileNameWithoutExtension(file);
			if (kind == typeof(TextAsset)) {
				asset = new TextAsset { text = File.ReadAllText(file) };
			} else if (kind == typeof(AudioClip)) {
				asset = new AudioClip();
			} else if (kind == typeof(Sprite)) {
				var texture = (Texture2D)LoadFile(file, typeof(Texture2D));
				asset = new Sprite { texture = texture, rect = new Rect(0, 0, texture.width, texture.height) };
			} else {
				// Width and height are the first fields of the PNG's IHDR chunk (bytes 16-23, big-endian).
				byte[] head = new byte[24];
				using (FileStream s = File.OpenRead(file)) { s.ReadExactly(head, 0, 24); }
				asset = new Texture2D(head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19],
					head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23]);
			}
			asset.name = name;
			loaded[key] = asset;
			return asset;
		}
	}
}
