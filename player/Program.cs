using System;
using System.IO;

public static class Program {
	// dotnet run --project player [prefs file]: reads typed lines until "quit" or the end of input.
	public static void Main(string[] args) {
		var scene = GameScene.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"));
		Console.Write(scene.View());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			Console.Write("> " + line + "\n" + scene.Run(line));
		}
	}
}
