using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("game")]
public class GameCollection { }

// Starts every test from a fresh game: no objects, empty saved progress, singletons and menu/battle state cleared.
public static class TestHost
{
	static bool registered;

	public static void Fresh()
	{
		if (!registered)
		{
			Program.RegisterScenes();
			registered = true;
		}
		string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(prefs);
		Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", prefs);
		PlayerPrefs.DeleteAll();
		Host.Reset();
		// the game's singletons start again, as they do in a new process
		foreach (Type t in typeof(States).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral)
					f.SetValue(null, null);
		foreach (FieldInfo f in typeof(States).GetFields(BindingFlags.Static | BindingFlags.Public))
			f.SetValue(null, f.GetValue(null) is System.Collections.IList l && !(l is Array) ? Activator.CreateInstance(f.FieldType) : Default(f));
	}

	static object Default(FieldInfo f)
	{
		switch (f.Name)
		{
			case "mainMenuGuiEnabled": case "gamePhaseGuiEnabled": return true;
			case "selectedLevel": return -1;
			case "scrollValues": return new float[8];
			case "currentZoom": return 10f;
			case "oneVec1": return new Vector2(0, 1);
			case "currentViewportW": return 17.8f;
			case "currentViewportH": return 10f;
			case "audioSurvivour": return new AudioSurvivour();
		}
		return f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null;
	}

	// Loads a scene as the game does and runs a few frames so that Start has run everywhere.
	public static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.Frames(3);
	}

	public static T Find<T>() where T : Component
	{
		foreach (GameObject root in Host.SceneRoots)
		{
			T c = root.GetComponentInChildren<T>(true);
			if (c != null) return c;
		}
		return null;
	}
}
