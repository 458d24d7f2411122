// Test helper: a fresh engine with the example's scenes, the way the game starts them.
using System;
using System.IO;
using UnityEngine;

public static class World
{
	public static void Fresh()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		ConsoliAds.Instance.Asked.Clear();
		Scenes.Register();
	}

	// The menu, with levels 1..unlocked open.
	public static void Menu(int unlocked = 1)
	{
		Fresh();
		PlayerPrefs.SetInt("UnlockedLevel", unlocked);
		Host.Load(Scenes.MenuScene);
		Host.Frame();
	}

	// The game scene for a level, as the menu leaves it: "CurrentLevel" (and what else is saved) set, scene 1 loaded.
	public static void Level(int level, Action saved = null)
	{
		Fresh();
		PlayerPrefs.SetInt("CurrentLevel", level);
		saved?.Invoke();
		Host.Load(Scenes.GameScene);
		Host.Frame();
	}

	// What the game logged while the action ran.
	public static string Log(Action action)
	{
		TextWriter was = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}
}
