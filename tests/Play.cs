using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the start (example/) in a folder of its own, plays commands and keeps
/// what was printed.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "ninja-test-" + Guid.NewGuid().ToString("N"));
	private readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;

	public Play(int seed = 1)
	{
		Directory.CreateDirectory(Dir);
		Console.SetOut(output);
		UnityEngine.Random.InitState(seed);
		Runner.Start(Dir);
	}

	public GameManager Gm { get { return GameManager.Instance; } }

	/// <summary>Plays the commands, one a line.</summary>
	public Play Do(string commands)
	{
		Runner.Play(new StringReader(commands));
		return this;
	}

	/// <summary>What was printed since the last call.</summary>
	public string Out()
	{
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	public T Field<T>(object target, string name) { return Scene.Get<T>(target, name); }

	/// <summary>Quits (PlayerPrefs are saved) and starts again from the same folder.</summary>
	public Play Restart()
	{
		Runner.Quit();
		Runner.Start(Dir);
		return this;
	}

	/// <summary>A saved game past the tutorial: story, money and level as given.</summary>
	public static Play Saved(int story = 1, int money = 0, int level = 1, int seed = 1)
	{
		Play p = new Play(seed);
		PlayerPrefs.SetInt("PlayerPrefsStory", story);
		PlayerPrefs.SetInt("PlayerPrefsCurrency_free", money);
		PlayerPrefs.SetInt("PlayerPrefsLevel", level);
		PlayerPrefs.Save();
		Engine.Reset();
		return p.Restart();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
		Console.SetOut(console);
		Directory.Delete(Dir, true);
	}
}
