/*
 * Calls dpexec's private Main through reflection and checks that it starts SolvoNia.exe from a
 * given folder and survives having no arguments.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace SolvoNia.Tests
{
    public class DpexecTests
    {
        private static void RunDpexec(params string[] args)
        {
            // With true, GetType throws rather than giving null when dpexec can't be loaded.
            Type.GetType("dpexec.Program, dpexec", true)
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] {args});
        }

        [Fact]
        public void StartsSolvoNiaFromTheFolderItIsGiven()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            string marker = Path.Combine(folder, "started");
            // On these machines a shell script named like the program shows that it was started.
            File.WriteAllText(folder + "SolvoNia.exe", "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x " + folder + "SolvoNia.exe").WaitForExit();

            RunDpexec(folder);

            // Waits up to 50 × 100 ms, about five seconds, for the separate process.
            for (int i = 0; i < 50 && !File.Exists(marker); i++) Thread.Sleep(100);
            Assert.True(File.Exists(marker));
        }

        [Fact]
        public void SwallowsAMissingArgument()
        {
            // Invoke would rethrow an exception from Main inside TargetInvocationException, so
            // this passes only if Main handles it.
            RunDpexec();
        }
    }
}
