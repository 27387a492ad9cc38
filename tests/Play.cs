using System;
using System.IO;
using System.Linq;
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

	/// <summary>The indexes of the dummies (targets 0 to 4) now out.</summary>
	public int[] Dummies() { return Enumerable.Range(0, 5).Where(i => Scene.AllObjects().First(g => g.name == i.ToString()).activeSelf).ToArray(); }

	public T Field<T>(object target, string name) { return Scene.Get<T>(target, name); }

	/// <summary>Quits (PlayerPrefs are saved) and starts again from the same folder.</summary>
	public Play Restart()
	{
		Runner.Quit();
		Runner.Start(Dir);
		return this;
	}

	/// <summary>A saved game past the tutorial: story, money and level as given, and other keys and ints.</summary>
	public static Play Saved(int story = 1, int money = 0, int level = 1, params object[] more)
	{
		Play p = new Play();
		PlayerPrefs.SetInt("PlayerPrefsStory", story);
		PlayerPrefs.SetInt("PlayerPrefsCurrency_free", money);
		PlayerPrefs.SetInt("PlayerPrefsLevel", level);
		for (int i = 0; i < more.Length; i += 2)
		{
			if (more[i + 1] is float f) PlayerPrefs.SetFloat((string)more[i], f);
			else if (more[i + 1] is string s) PlayerPrefs.SetString((string)more[i], s);
			else PlayerPrefs.SetInt((string)more[i], (int)more[i + 1]);
		}
		PlayerPrefs.Save();
		Engine.Reset();
		p.Restart();
		p.Out();
		return p;
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
		Console.SetOut(console);
		Directory.Delete(Dir, true);
	}
}
