using System;
using StandIn;

namespace Host
{
    /// <summary>
    /// Plays Unity's part: registers the scene builders, loads scene 0 (or the build index given)
    /// and reads the player's commands from standard input, one a line, running the frames.
    /// </summary>
    public static class Program
    {
        public static void RegisterScenes()
        {
            Engine.RegisterScene(0, MenuScene.Build);
            Engine.RegisterScene(1, GameScene.Build);
            Engine.RegisterScene(2, StoryScene.Build);
        }

        public static int Main(string[] args)
        {
            RegisterScenes();
            Engine.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
            Commands.Frames(1);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Commands.Run(line);
            }
            return 0;
        }
    }
}
