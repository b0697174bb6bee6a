// Stands in for the engine's UnityEngine.Resources: assets by path. A TextAsset is read from a file under
// Application.dataPath/Resources (null when there is none); a GameObject is a placeholder prefab; any other
// type is a blank asset of that type. The same path and type give the same asset.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path)
		{
			return File.Exists(ResourceFile(path) ?? "") ? Load(path, typeof(TextAsset)) : Load(path, typeof(GameObject));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		private static Object Load(string path, Type systemTypeInstance)
		{
			if (loaded.TryGetValue((path, systemTypeInstance), out Object asset) && asset)
				return asset;
			string name = Path.GetFileName(path);
			if (systemTypeInstance == typeof(TextAsset))
			{
				string file = ResourceFile(path);
				if (file == null)
					return null;
				asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
			}
			else if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject prefab = Engine.NewAsset(name);
				prefab.isPlaceholder = true;
				asset = systemTypeInstance == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(systemTypeInstance);
			}
			else
			{
				asset = Engine.BlankAsset(systemTypeInstance, name);
			}
			loaded[(path, systemTypeInstance)] = asset;
			return asset;
		}

		// The file of a resource: its path under Resources with any extension, as the engine names resources.
		private static string ResourceFile(string path)
		{
			string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(folder))
				return null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
				return file;
			return null;
		}

		internal static void Clear()
		{
			loaded.Clear();
		}
	}
}
