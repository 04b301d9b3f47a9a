// The start program: the engine's part of starting the game (scenes built in code and the frame loop), driven by
// commands typed on standard input. See Game.cs for the commands.
using System;
using System.IO;

/// <summary>
/// Boots the game on a data folder and runs typed commands until <c>quit</c> or the end of input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Entry point: the first argument is the data folder (default: a folder under local application data).
    /// </summary>
    public static int Main(string[] args)
    {
        string folder = args.Length > 0
            ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MonsterRampage");
        Game.Boot(folder);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.Write(Game.Command(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }
}
