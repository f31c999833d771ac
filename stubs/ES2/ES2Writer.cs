// Stand-in for Easy Save 2's ES2Writer: gathers tagged values for a save file (path as for ES2)
// and writes them with Save, over the file's other tags, which are kept.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

public class ES2Writer : IDisposable
{
	readonly ES2File file;
	readonly Dictionary<string, JsonNode> written = new Dictionary<string, JsonNode>();

	ES2Writer(ES2File file)
	{
		this.file = file;
	}

	public static ES2Writer Create(string path)
	{
		return new ES2Writer(new ES2File(path));
	}

	public void Write<T>(T param, string tag)
	{
		written[tag] = ES2File.ToNode(param);
	}

	public void Write<T>(T[] param, string tag)
	{
		written[tag] = ES2File.ToNode(param);
	}

	public void Write<T>(List<T> param, string tag)
	{
		written[tag] = ES2File.ToNode(param);
	}

	public void Save()
	{
		Dictionary<string, JsonNode> tags = file.ReadTags();
		foreach (KeyValuePair<string, JsonNode> pair in written)
		{
			tags[pair.Key] = pair.Value;
		}
		file.WriteTags(tags);
		written.Clear();
	}

	// What was written after the last Save is dropped, as nothing saved it.
	public void Dispose()
	{
		written.Clear();
	}
}
