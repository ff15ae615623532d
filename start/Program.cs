// The start program: plays the engine's and the phone's part. It builds the first scene that Main
// expects, runs the player loop and reads one script command a line (see README).
using System;
using System.IO;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            var host = new GameHost(Console.Out);
            host.BuildFirstScene();
            string line;
            while ((line = script.ReadLine()) != null)
                if (!host.Run(line)) break;
            return 0;
        }
    }
}
