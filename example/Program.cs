// The host's part: builds the scene, then reads commands on standard input, one a line.
using System;

public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Console.WriteLine("Scene ready. " + Commands.Help);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine("> " + line);
			Commands.Execute(line);
		}
	}
}
