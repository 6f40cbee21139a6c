using System;
using UnityEngine;

/// <summary>
/// The start: registers the scenes and Resources that Unity would load, and hands them to the
/// stand-in's console player on the first scene.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		ConsolePlayer.Run("MainMenuScene", args, Console.In);
	}
}
