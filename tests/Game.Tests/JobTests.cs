/*
 * Runs the host as a separate process and checks what it prints: the title screen, then a new game
 * reaching the first map with its starting items. The assembly attribute makes all tests run one
 * at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One short run of the start for each job, checked on what it prints.</summary>
public class JobTests
{
	[Fact]
	public void TitleMenuOpensWithTitleMusic()
	{
		string output = HostRun.Run("screen");

		Assert.Contains("open menus: UITitleMenu", output);
		Assert.Contains("music Music: title playing", output);
	}

	[Fact]
	public void NewGameReachesTheFirstMapWithTheStartingItems()
	{
		// Use picks New Game, the name is typed and entered, then 3 s pass before the screen
		// print.
		string output = HostRun.Run("press Use", "wait 10", "type Hero", "press Use", "wait 3s", "screen");

		Assert.Contains("map 0 \"Green Field\", player at tile", output);
		Assert.Contains("Welcome to the field!", output);
		// The trailing newline means the list must end at buckler.
		Assert.Contains("items: potion 3, sword 1, buckler 1\n", output);
		Assert.Contains("equipped: sword, buckler\n", output);
	}
}
