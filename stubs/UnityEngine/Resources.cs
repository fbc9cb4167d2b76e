// Stand-in for UnityEngine.Resources and TextAsset. Text files under <app dir>/Resources/<path>.{json,xml,
// txt,csv,bytes} load as TextAsset; everything else (art, audio, prefabs, Spine data) is a blank placeholder
// of the asked type. An untyped load of a path without a text file is a prefab placeholder GameObject,
// unless the file name ends in "_<X>" and a ScriptableObject type "<X>Asset" exists ("_SkeletonData").
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] sExtensions = { ".json", ".xml", ".txt", ".csv", ".bytes" };
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		internal static void Reset() { sCache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			string key = path + "|" + systemTypeInstance;
			if (sCache.TryGetValue(key, out Object cached) && !Object.IsNull(cached)) return cached;
			Object asset = Make(path, systemTypeInstance);
			sCache[key] = asset;
			return asset;
		}

		static Object Make(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = TextFile(path);
				if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
				if (type == typeof(TextAsset)) return null;
				int cut = name.LastIndexOf('_');
				if (cut >= 0)
				{
					Type asset = World.FindType(name.Substring(cut + 1) + "Asset", typeof(ScriptableObject));
					if (asset != null) type = asset;
				}
				if (type == null || type == typeof(Object)) type = typeof(GameObject);
			}
			Object made = Placeholder.Asset(type, name);
			if (made is GameObject prefab) World.Content(path, prefab, 0);
			return made;
		}

		static string TextFile(string path)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string ext in sExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file)) return file;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] mBytes;

		internal TextAsset(byte[] bytes) { mBytes = bytes; }

		public string text
		{
			get
			{
				int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
			}
		}
	}

	public class ScriptableObject : Object { }

	/// <summary>Blank stand-ins for assets the project does not have (not Unity API); also what unset
	/// serialized asset fields (Sprite, Texture2D, AudioClip, ...) of project scripts get.</summary>
	internal static class Placeholder
	{
		/// <summary>A blank asset of the type: a prefab GameObject outside the scene for GameObject or a
		/// component type, else a new object of the type.</summary>
		internal static Object Asset(Type type, string name)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, false);
				prefab.mPlaceholder = true;
				if (type == typeof(GameObject)) return prefab;
				return prefab.GetComponent(type);
			}
			if (type == typeof(Sprite)) return Sprite.Blank(name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(Sprite.BlankSize, Sprite.BlankSize) { name = name };
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
