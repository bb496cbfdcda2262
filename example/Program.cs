using System;

/// <summary>
/// Starts the game and plays the commands typed on standard input, one a line (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        var player = Player.Start();
        Console.WriteLine("Game started. Commands: tap NAME | down NAME | down X Y | move X Y [SECONDS] | up | wait SECONDS | shake | tilt ORIENTATION | key escape | pause | resume | show | quit");
        string line;
        while ((line = Console.ReadLine()) != null && player.Execute(line)) { }
    }
}
