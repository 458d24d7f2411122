// The start, not the game: loads the menu, presses a level button and runs the game until the level ends or time runs out.
using System;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 60f;
	const float MenuLimit = 30f;   // the menu loads the game 8 s after a level press
	const float GameLimit = 120f;

	public static int Main(string[] args)
	{
		int level = 1;
		if (args.Length > 0 && (!int.TryParse(args[0], out level) || level < 1 || level > Scenes.LevelCount))
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- [level 1.." + Scenes.LevelCount + "]");
			return 2;
		}

		Host.Reset();
		Scenes.Register();
		// Saved progress with the chosen level unlocked, so its button can be pressed.
		if (PlayerPrefs.GetInt("UnlockedLevel", 1) < level)
			PlayerPrefs.SetInt("UnlockedLevel", level);

		Host.Load(Scenes.MenuScene);
		Host.Run(0.5f, FrameTime);
		// What the level button's click calls.
		Scenes.LevelSelection.LevelSelectBtnPressed(level);

		float t = 0f;
		while (Application.loadedLevel != Scenes.GameScene && t < MenuLimit)
		{
			Host.Frame(FrameTime);
			t += FrameTime;
		}
		if (Application.loadedLevel != Scenes.GameScene)
		{
			Console.WriteLine("Level " + level + ": the game did not load; scene " + Application.loadedLevel + " (the menu) is loaded");
			return 1;
		}

		string end = null;
		for (t = 0f; t < GameLimit && end == null; t += FrameTime)
		{
			Host.Frame(FrameTime);
			if (Scenes.UIManager.LevelSuccessPanel.activeSelf)
				end = "success";
			else if (Scenes.UIManager.LevelFailPanel.activeSelf)
				end = "fail";
		}
		Console.WriteLine("Level " + level + ": " + (end ?? "still running after " + GameLimit + " s")
			+ "; scene " + Application.loadedLevel + (Application.loadedLevel == Scenes.GameScene ? " (the game)" : "") + " is loaded");
		return 0;
	}
}
