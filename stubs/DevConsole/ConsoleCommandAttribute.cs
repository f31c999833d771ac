// Stand-in for the developer console's ConsoleCommandAttribute: marks a static method as a
// console command, with its description and category.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class ConsoleCommandAttribute : Attribute
{
	public readonly string description;
	public readonly ConsoleCommandCategory category;

	public ConsoleCommandAttribute(string description, ConsoleCommandCategory category)
	{
		this.description = description;
		this.category = category;
	}
}
