/*
 * Gives each test a fresh scene on its own temporary settings file. Dispose resets the engine,
 * nulls EventManager's non-public static fields, restores GameplayData's race flags and boss odds,
 * and deletes the file. Tests run one at a time because they all share this static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene on a settings file of its own, and leaves nothing behind.
public abstract class SceneTest : IDisposable
{
	protected readonly string settings = Path.GetTempFileName();
	protected readonly Scene scene;

	protected SceneTest()
	{
		// FilePath is set before the scene is built, so any cached settings are dropped and then
		// read from this test's empty file.
		Database.FilePath = settings;
		scene = new Scene();
	}

	public void Dispose()
	{
		Engine.Reset();
		foreach (FieldInfo field in typeof(EventManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
		{
			field.SetValue(null, null);
		}
		GameplayData.GameplayState = Gameplay.State.Menu;
		GameplayData.Playing = GameplayData.Pause = GameplayData.IsTurboEnabled = false;
		GameplayData.events = new GameplayData.EventsData();
		File.Delete(settings);
	}

	protected static void runUntil(Func<bool> done)
	{
		// Steps at most 1000 frames, then fails the test if the condition still does not hold.
		for (int i = 0; i < 1000 && !done(); i++)
		{
			Engine.Step();
		}
		Assert.True(done());
	}

	protected bool playing(params string[] sources)
	{
		// True only when every named source is playing; with no names given it is true.
		return sources.All(scene.Playing().Contains);
	}
}
