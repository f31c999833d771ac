// Part of the stand-in for Easy Save 2: one save file under Application.persistentDataPath, kept
// as a JSON object of tag -> value (a value saved without a tag is kept under the tag ""). Values
// are written with System.Text.Json, public fields and properties included. The path's query
// ("file?tag=name&encrypt=true&password=...") names the tag; the file is kept as plain text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

internal class ES2File
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	public readonly string fileName;
	public readonly string tag;

	public ES2File(string path)
	{
		int query = path.IndexOf('?');
		fileName = query < 0 ? path : path.Substring(0, query);
		tag = null;
		if (query >= 0)
		{
			foreach (string parameter in path.Substring(query + 1).Split('&'))
			{
				if (parameter.StartsWith("tag="))
				{
					tag = parameter.Substring(4);
				}
			}
		}
	}

	public static string Folder
	{
		get { return Application.persistentDataPath; }
	}

	public string FullPath
	{
		get { return Path.Combine(Folder, fileName); }
	}

	// The tag this path names, or "" for a value saved without one.
	public string Tag
	{
		get { return tag ?? ""; }
	}

	public bool FileExists
	{
		get { return fileName != "" && File.Exists(FullPath); }
	}

	public Dictionary<string, JsonNode> ReadTags()
	{
		Dictionary<string, JsonNode> tags = new Dictionary<string, JsonNode>();
		if (!FileExists)
		{
			return tags;
		}
		JsonObject root = JsonNode.Parse(File.ReadAllText(FullPath)).AsObject();
		foreach (KeyValuePair<string, JsonNode> pair in root)
		{
			tags[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
		}
		return tags;
	}

	public void WriteTags(Dictionary<string, JsonNode> tags)
	{
		Directory.CreateDirectory(Folder);
		JsonObject root = new JsonObject();
		foreach (KeyValuePair<string, JsonNode> pair in tags)
		{
			root[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
		}
		File.WriteAllText(FullPath, root.ToJsonString(options));
	}

	public static JsonNode ToNode<T>(T value)
	{
		return JsonSerializer.SerializeToNode(value, typeof(T), options);
	}

	public static T FromNode<T>(Dictionary<string, JsonNode> tags, string tag, string fileName)
	{
		JsonNode node;
		if (!tags.TryGetValue(tag, out node))
		{
			throw new InvalidOperationException("Easy Save: no tag \"" + tag + "\" in " + fileName);
		}
		return node == null ? default(T) : node.Deserialize<T>(options);
	}
}
