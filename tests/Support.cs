using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scenes share the engine's static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as Play does, in this process (scenes registered once, a prefs file of the tests' own),
// or runs Play itself.
public static class Run
{
	static Run()
	{
		Environment.SetEnvironmentVariable("STEAM_PREFS_FILE", TempFile());
		Scenes.Register();
	}

	public static string TempFile()
	{
		return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rv-tests-" + Guid.NewGuid().ToString("N") + ".txt");
	}

	// A scene loaded afresh, classic or sandbox, with the same random numbers every time.
	public static Session Scene(string name, bool sandbox = false)
	{
		// Static state left by an earlier test is reset here, since every scene in the process
		// shares it.
		The.ZenMode = sandbox;
		HotKeys.InputBlocked = false;
		Host.FrameTime = 0.02f;
		UnityEngine.Random.seed = 1;
		Host.Errors.Clear();
		var session = new Session(TextWriter.Null);
		session.Load(name);
		return session;
	}

	// A level past its briefing (the Begin button when it has objectives), running.
	public static Session Level(string name, bool sandbox = false)
	{
		Session session = Scene(name, sandbox);
		Host.Step(5);
		if (GameObject.Find("Begin") != null)
			session.Do("click Begin", "step 40");
		return session;
	}

	public static void Do(this Session session, params string[] commands)
	{
		foreach (string command in commands)
			session.Run(command);
	}

	// Steps until the condition holds; false when it did not within the frames.
	public static bool Until(Func<bool> condition, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			if (condition())
				return true;
			Host.Step();
		}
		// One last check after the final step, so a condition met on that frame still counts; with
		// zero frames it is checked once.
		return condition();
	}

	// Column 13 of the level_1_2 and level_2_1 maps, from the depot at 13,1 to the one at 13,14, as x,y pairs for Paint.
	public static readonly int[] Column13 = Enumerable.Range(1, 14).SelectMany(y => new[] { 13, y }).ToArray();

	// Drags a track in build mode through the cells given as x,y pairs (the first one is pressed on).
	public static void Paint(this Session session, params int[] cells)
	{
		// Cells come in x,y pairs; an odd count fails on the last one.
		session.Do("key W", "at " + cells[0] + " " + cells[1], "press");
		for (int i = 2; i < cells.Length; i += 2)
			session.Run("at " + cells[i] + " " + cells[i + 1]);
		session.Do("release");
	}

	public static Cell Cell(int x, int y)
	{
		return The.Game.World.GetCell(x, y);
	}

	public static Cell CellOf(Component component)
	{
		return The.Game.World.GetCellAtPoint(component.transform.position);
	}

	// The text of the active object of that name (or its clone), null when there is none.
	public static string Text(string name)
	{
		GameObject go = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
		return go != null ? go.GetComponent<UnityEngine.UI.Text>().text : null;
	}

	public static string Sprite(string name)
	{
		// Unlike Text, this throws when the object is absent.
		return GameObject.Find(name).GetComponent<UnityEngine.UI.Image>().sprite.name;
	}

	// Plays the level to its victory. To end quickly, the level is made short (60 s, before waiting trains start
	// leaving on their own to crash at the ends of the depots' tracks) and the frames long.
	public static Session Win(string level, Session session = null)
	{
		session = session ?? Run.Level(level);
		The.Game.config.levelLength = 60f;
		Host.FrameTime = 0.1f;
		session.Do("key Alpha4");
		Assert.True(Run.Until(() => GameObject.Find("VictoryDialog(Clone)") != null, 300));
		// Back to the frame time Scene sets, for the steps after victory.
		Host.FrameTime = 0.02f;
		Host.Step(5);
		return session;
	}

	// A copy of the prefs file the game wrote here, for Play to start from.
	public static string CopyOfPrefs()
	{
		string prefs = Run.TempFile();
		// A fresh name is needed because File.Copy throws when the target already exists.
		File.Copy(Environment.GetEnvironmentVariable("STEAM_PREFS_FILE"), prefs);
		return prefs;
	}

	// The player clears the progress in the menu's options: the book as a new player's.
	public static void ClearProgress()
	{
		Scene("menu").Do("step 100", "click Options", "click DeleteProgress", "click DeleteConfirm", "click Close");
	}

	// Play in a process of its own with the given prefs file and arguments; what it printed.
	public static string Play(string prefs, string arguments, params string[] commands)
	{
		string exe = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Play.exe");
		// Under Mono the executable is started through the mono host, with its path quoted as the
		// first argument.
		bool mono = Type.GetType("Mono.Runtime") != null;
		var info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + arguments)
		{
			UseShellExecute = false,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = System.IO.Path.GetTempPath()
		};
		info.EnvironmentVariables["STEAM_PREFS_FILE"] = prefs;
		using (Process process = System.Diagnostics.Process.Start(info))
		{
			// Stderr is drained in the background while stdout is read; reading both pipes one
			// after the other could block both processes once the unread pipe fills.
			var errors = process.StandardError.ReadToEndAsync();
			// The trailing quit ends the process after the commands, and closing the input means
			// it never waits for more.
			process.StandardInput.Write(string.Join("\n", commands.Concat(new[] { "quit" }).ToArray()) + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			// Anything Play wrote to stderr fails the test, checked only after it has exited.
			Assert.Equal("", errors.Result);
			return output;
		}
	}
}
