using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes by typed commands, as the start does.</summary>
class Play
{
	readonly StringWriter output = new StringWriter();
	public readonly Shell Shell;

	/// <summary>A fresh start at scene; with saved, what earlier plays saved stays; with savefile, the
	/// start reads its saved values from there.</summary>
	public Play(string scene, bool saved = false, string savefile = null)
	{
		if (!saved) UnityEngine.PlayerPrefs.DeleteAll();
		Shell = new Shell(output, savefile);
		Shell.Boot(scene);
	}

	/// <summary>Runs the commands and returns what the last one printed.</summary>
	public string Do(params string[] commands)
	{
		foreach (string command in commands) {
			output.GetStringBuilder().Clear();
			Shell.Execute(command);
			Assert.DoesNotContain("error:", output.ToString());
		}
		return output.ToString();
	}

	public string Screen { get { return output.ToString(); } }

	/// <summary>The screen shows the result after stage was cleared and the next released.</summary>
	public static void AssertCleared(string screen, int stage)
	{
		Assert.Contains("[Result]", screen);
		Assert.Contains("saved: stage" + stage + "_clear = 1", screen);
		Assert.Contains("saved: stage" + (stage + 1) + "_release = 1", screen);
	}
}
