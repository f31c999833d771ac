// Stand-in for the developer console's ConsoleCommandCategory: the group a command is listed
// under in Help.
public enum ConsoleCommandCategory
{
	Misc,
	General,
	Window,
	System,
	Help,
}
