/*
 * Writes a debug message to standard output unchanged.
 */
using System;

namespace LauncherBase
{
    public class ConsoleDebug
    {
        public static void WriteLine(string message)
        {
            Console.WriteLine(message);
        }
    }
}
