// Stand-in for Easy Save 2's ES2Reader: opens a save file (path as for ES2) to read all its tags.
using System;

public class ES2Reader : IDisposable
{
	readonly ES2File file;

	ES2Reader(ES2File file)
	{
		this.file = file;
	}

	public static ES2Reader Create(string path)
	{
		return new ES2Reader(new ES2File(path));
	}

	public ES2Data ReadAll()
	{
		return new ES2Data(file.ReadTags(), file.fileName);
	}

	// The file is read whole in ReadAll, so nothing stays open.
	public void Dispose()
	{
	}
}
