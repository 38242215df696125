/*
 * Launches SolvoNia.exe from the folder in the first argument and silently ignores any
 * failure.
 */
using System.Diagnostics;

namespace dpexec
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // The argument needs a trailing separator, and a missing argument throws, which
                // the empty catch absorbs.
                Process.Start(args[0] + "SolvoNia.exe");
            }
            catch
            {
            }
        }
    }
}
