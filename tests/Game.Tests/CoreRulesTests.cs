using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreRulesTests
{
	internal static string AssetsPath()
	{
		string root = typeof(CoreRulesTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RepoRoot").Value;
		return Path.Combine(root, "Assets");
	}

	[Fact]
	public void TimerFinishesOnceAtTheReducedTime()
	{
		var timer = new Timer();
		timer.time = 10;
		timer.timeReduction = 0.25f;
		int finished = 0;
		timer.OnFinish += () => finished++;
		timer.StartTimer();

		timer.ForwardTimer(7);
		Assert.False(timer.isFinished);
		timer.ForwardTimer(1);
		Assert.True(timer.isFinished);
		Assert.Equal(7.5f, timer.timer);

		timer.ForwardTimer(5);
		Assert.Equal(1, finished);
	}

	[Fact]
	public void JsonReaderReadsTheShippedSystemData()
	{
		Application.dataPath = AssetsPath();
		var data = JSONObjectReader.Read<SystemData.Data>("Data/system.josn");

		Assert.False(string.IsNullOrEmpty(data.language));
		Assert.Equal("default", data.colorMode);
	}
}
