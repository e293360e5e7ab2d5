// Starts the game from its Logo scene and plays the input: a file named on the command line, or
// standard input.
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : System.Console.In;
        Player player = new Player();
        string line;
        while (!UnityEngine.EngineHost.hasQuit && (line = input.ReadLine()) != null)
            player.Execute(line);
    }
}
