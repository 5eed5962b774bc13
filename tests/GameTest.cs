using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the example's scene from empty preferences and drives it with its commands.
public abstract class GameTest : IDisposable {
	protected GameTest () {
		PlayerPrefs.Open (null);
		Launch ();
	}

	// A new start of the game; the saved preferences stay.
	protected void Launch () {
		Engine.Reset ();
		Scene.Build ();
		Engine.Frame ();
	}

	// Runs the commands and returns what the game and the stand-ins printed.
	protected string Run (params string[] commands) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			foreach (string command in commands) Program.Run (command);
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	protected void Play () { Run ("press Play", "frames 100"); }
	protected string Die () { return Run ("hit Obstacle", "frames 70"); }

	protected GameState State { get { return GameObject.Find ("GameState").GetComponent<GameState> (); } }
	protected Player Player { get { return State.player; } }
	protected GameObject Named (string name) { return Engine.sceneObjects.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }

	public void Dispose () { Assert.Empty (Engine.errors); }
}
