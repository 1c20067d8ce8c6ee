using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes with a player's commands and reads what was printed.</summary>
public static class Play
{
	public const string ToLevel1 = "tap control\ntap touch\ntap level";
	/// <summary>Drives level 1's car forward into its bay and stops there.</summary>
	public const string Park = "down accel\nwait 1.5\nup accel\ndown brake\nwait 0.7\nup brake\nwait 1";

	public static string NewSave() => Directory.CreateTempSubdirectory("parking").FullName;

	/// <summary>Builds the scene with its save folder (a new one by default), runs the commands and returns all output.</summary>
	public static string Run(string scene, string commands, string save = null)
	{
		Application.persistentDataPath = save ?? NewSave();
		return More(commands, scene);
	}

	/// <summary>Runs more commands in the scene being played.</summary>
	public static string More(string commands, string scene = null)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			if (scene != null) Runner.Build(scene);
			foreach (string line in commands.Split('\n')) Runner.Run(line);
		}
		finally { Console.SetOut(console); }
		Assert.DoesNotContain("[exception]", output.ToString());
		return output.ToString();
	}

	/// <summary>The screens that `look` printed, in order.</summary>
	public static string[] Screens(string output) =>
		output.Split("---- screen ----").Skip(1).Select(s => s.Split("----------------")[0]).ToArray();

	public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().First();

	public static string SaveWith(string prefs)
	{
		string save = NewSave();
		File.WriteAllText(Path.Combine(save, "playerprefs.txt"), prefs.Replace(' ', '\n'));
		return save;
	}
}
