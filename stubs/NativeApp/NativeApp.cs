// Stand-in for the native phone app that hosts the game and owns Bluetooth. It prints each command
// it gets with its parameters and answers every query with 0 (unknown). Its messages to the game
// are typed by whoever runs the start program (host COMMAND VALUE).
using System;

namespace NativeApp
{
    public static class NativeHost
    {
        public static void Call(string command, object[] parameters)
        {
            Console.WriteLine("[NativeApp] " + command + (parameters == null || parameters.Length == 0 ? "" : " " + string.Join(" ", parameters)));
        }

        public static int CallInt(string command, object[] parameters)
        {
            Call(command, parameters);
            return 0;
        }
    }
}
