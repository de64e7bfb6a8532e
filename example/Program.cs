// The start: boots the game at a scene (default "StageSelect"), then takes one command a line from
// standard input until it ends. Saved values last in playerprefs.txt in the folder it is run from.
using System;
using System.Text;

static class Program
{
	static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Console.InputEncoding = Encoding.UTF8;
		var shell = new Shell(Console.Out, "playerprefs.txt");
		shell.Boot(args.Length > 0 ? args[0] : "StageSelect");
		string line;
		while ((line = Console.ReadLine()) != null) shell.Execute(line);
		shell.Save();
	}
}
