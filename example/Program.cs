using System;

namespace Example
{
    /// <summary>
    /// Starts the game and reads a player's commands from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var host = new GameHost();
            host.Start();
            host.Run(Console.In);
        }
    }
}
