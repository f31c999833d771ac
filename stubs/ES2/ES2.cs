// Stand-in for Easy Save 2 (ES2): values saved to and loaded from files under
// Application.persistentDataPath by path, "file?tag=name" (see ES2File for how they are kept).
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

public class ES2
{
	public static void Save<T>(T param, string path)
	{
		ES2File file = new ES2File(path);
		Dictionary<string, JsonNode> tags = file.ReadTags();
		tags[file.Tag] = ES2File.ToNode(param);
		file.WriteTags(tags);
	}

	public static T Load<T>(string path)
	{
		ES2File file = new ES2File(path);
		return ES2File.FromNode<T>(file.ReadTags(), file.Tag, file.fileName);
	}

	public static List<T> LoadList<T>(string path)
	{
		return new List<T>(Load<T[]>(path));
	}

	public static T[] LoadArray<T>(string path)
	{
		return Load<T[]>(path);
	}

	// A file ("file"), a tag of a file ("file?tag=name"), or with an empty path the save folder.
	public static bool Exists(string path)
	{
		ES2File file = new ES2File(path);
		if (file.fileName == "")
		{
			return Directory.Exists(ES2File.Folder);
		}
		if (file.tag == null)
		{
			return file.FileExists;
		}
		return file.ReadTags().ContainsKey(file.tag);
	}

	// A file, a tag of a file, or with an empty path every file in the save folder.
	public static void Delete(string path)
	{
		ES2File file = new ES2File(path);
		if (file.fileName == "")
		{
			if (Directory.Exists(ES2File.Folder))
			{
				foreach (string name in Directory.GetFiles(ES2File.Folder))
				{
					File.Delete(name);
				}
			}
			return;
		}
		if (!file.FileExists)
		{
			return;
		}
		if (file.tag == null)
		{
			File.Delete(file.FullPath);
			return;
		}
		Dictionary<string, JsonNode> tags = file.ReadTags();
		if (tags.Remove(file.tag))
		{
			file.WriteTags(tags);
		}
	}

	// The names of the files in that folder (relative to the save folder) matching the pattern,
	// in name order as the desktop's file system lists them.
	public static string[] GetFiles(string path, string searchPattern)
	{
		string folder = Path.Combine(ES2File.Folder, path);
		if (!Directory.Exists(folder))
		{
			return new string[0];
		}
		string[] files = Directory.GetFiles(folder, searchPattern);
		for (int i = 0; i < files.Length; i++)
		{
			files[i] = Path.GetFileName(files[i]);
		}
		System.Array.Sort(files, System.StringComparer.Ordinal);
		return files;
	}
}
