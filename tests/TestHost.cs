using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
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
		// the game's static state starts again, as in a new process
		if (initial == null)
		{
			initial = new List<(FieldInfo, object)>();
			foreach (Type t in typeof(States).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition || t.Name.Contains("<")) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						initial.Add((f, Copy(f.GetValue(null))));
			}
		}
		foreach ((FieldInfo f, object v) in initial)
			f.SetValue(null, Copy(v));
		CloudSavedGames.getInstance().SetInt("tutorialComplete", 1);   // a player who has done the tutorial (TutorialTests set 0)
	}

	static List<(FieldInfo, object)> initial;

	static object Copy(object v)
	{
		if (v is Array a) return a.Clone();
		if (!(v is System.Collections.IList l)) return v;
		System.Collections.IList c = (System.Collections.IList)Activator.CreateInstance(v.GetType());
		foreach (object o in l) c.Add(o);
		return c;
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
