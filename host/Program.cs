using System;
using System.IO;

/// <summary>
/// The start: builds scene 0 and runs the game, one typed command a line from standard input.
/// </summary>
public static class Program {
    public static int Main(string[] args) {
        string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "StudentHero", "prefs.json");
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--prefs") prefs = args[i + 1];
        Game.Boot(prefs);
        string line;
        while (!Game.Quitting && (line = Console.ReadLine()) != null) {
            string output = Game.Run(line);
            if (output.Length > 0) Console.Write(output);
        }
        Game.Quit();
        return 0;
    }
}
