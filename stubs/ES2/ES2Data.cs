// Stand-in for Easy Save 2's ES2Data: every tag of a file, read at once by ES2Reader.ReadAll.
using System.Collections.Generic;
using System.Text.Json.Nodes;

public class ES2Data
{
	readonly Dictionary<string, JsonNode> tags;
	readonly string fileName;

	internal ES2Data(Dictionary<string, JsonNode> tags, string fileName)
	{
		this.tags = tags;
		this.fileName = fileName;
	}

	public bool TagExists(string tag)
	{
		return tags.ContainsKey(tag);
	}

	public T Load<T>(string tag)
	{
		return ES2File.FromNode<T>(tags, tag, fileName);
	}

	public T[] LoadArray<T>(string tag)
	{
		return Load<T[]>(tag);
	}

	public List<T> LoadList<T>(string tag)
	{
		return new List<T>(Load<T[]>(tag));
	}
}
