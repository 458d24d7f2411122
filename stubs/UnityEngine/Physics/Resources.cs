// Stand-in for the engine (not the engine): Resources.Load reads a text asset from the Host's Resources folder.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text => Encoding.UTF8.GetString(data);
	}

	public static class Resources
	{
		// The file whose name without extension is the last part of `path` (any extension), in its folder under Host.ResourcesPath.
		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string folder = Path.Combine(Host.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(folder)) return null;
			foreach (string file in Directory.GetFiles(folder))
			{
				if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) || Path.GetFileNameWithoutExtension(file) != name) continue;
				return new TextAsset { name = name, data = File.ReadAllBytes(file) };
			}
			return null;
		}
	}
}
