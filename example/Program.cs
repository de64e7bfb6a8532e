// The start: boots the game at a scene (default "StageSelect"), then takes one command a line from
// standard input until it ends.
using System;
using System.Text;

static class Program
{
	static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Console.InputEncoding = Encoding.UTF8;
		var shell = new Shell(Console.Out);
		shell.Boot(args.Length > 0 ? args[0] : "StageSelect");
		string line;
		while ((line = Console.ReadLine()) != null) shell.Execute(line);
	}
}
