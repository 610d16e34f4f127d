// The host's part of the game's start, and no more: it registers the boot and menu scenes, loads
// scene 0 and runs frames (each Host.FrameStep long, in real time) until the game calls
// Application.Quit. It prints which scene is loaded and which menu screen is active as they change;
// the game's Debug.Log lines go to the console as they come. Each line read from the standard input
// is one press of Escape (the Android back key): on the main screen the game quits.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
	static int escapes;

	public static void Main()
	{
		Scenes.Register();
		new Thread(() => { while (Console.ReadLine() != null) Interlocked.Increment(ref escapes); }) { IsBackground = true }.Start();

		string scene = null, screen = null;
		bool escapeHeld = false;
		Host.LoadScene(0);
		do
		{
			string s = "Scene " + Application.loadedLevel + " (" + Application.loadedLevelName + ") loaded";
			if (s != scene) Console.WriteLine(scene = s);
			s = ActiveScreen();
			if (s != null && s != screen) Console.WriteLine(screen = s);

			// Escape is held for one frame and let go the next: the game acts when it is let go.
			if (escapeHeld) { Host.SetInput(); escapeHeld = false; }
			else if (escapes > 0) { Interlocked.Decrement(ref escapes); Host.SetInput(keys: new[] { KeyCode.Escape }); escapeHeld = true; }
			Thread.Sleep(TimeSpan.FromSeconds(Host.FrameStep));
		}
		while (Host.Run(1) > 0);
		Console.WriteLine("Application.Quit: the game ends");
	}

	// The active screen of the menu, with the account and money of the save the game plays.
	static string ActiveScreen()
	{
		MenuManager menu = UnityEngine.Object.FindObjectOfType<MenuManager>();
		int i = menu == null ? -1 : Array.FindIndex(menu.screens, s => s.activeSelf);
		if (i < 0) return null;
		SaveGame save = GameManager.instance.GetActualSave();
		return "Menu screen " + i + " (" + menu.screens[i].name + ") active" + (save == null ? ", no save" : ": " + save.GetUserName() + ", $" + save.GetMoney());
	}
}
