// A second copy of the game for the tests that need one (restart, exit, online): the test
// starts this assembly as a process that runs one named script against its own game.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace AvatarGalaxy
{
    static class Peer
    {
        /// <summary>Runs the static method Scripts.{args[0]} and exits 0 when it returns.</summary>
        public static int Main(string[] args)
        {
            try
            {
                typeof(Scripts).GetMethod(args[0], BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                Console.WriteLine("SCRIPT OK");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("SCRIPT FAILED " + e);
                return 1;
            }
        }

        /// <summary>Starts a script in a new process with the given settings; returns the process.</summary>
        public static Process Start(string script, string storageRoot, string gamertag)
        {
            Directory.CreateDirectory(storageRoot);
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "exec \"" + Assembly.GetExecutingAssembly().Location + "\" " + script);
            info.Environment["STORAGE_ROOT"] = storageRoot;
            info.Environment["GAMERTAG"] = gamertag;
            info.RedirectStandardOutput = true;
            info.RedirectStandardInput = true;
            info.UseShellExecute = false;
            return Process.Start(info);
        }

        /// <summary>Runs a script to its end and returns what it printed; fails the test if the script failed.</summary>
        public static string Run(string script, string storageRoot, string gamertag = "Peer")
        {
            using (Process process = Start(script, storageRoot, gamertag))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0 || !output.Contains("SCRIPT OK"))
                {
                    throw new Exception(script + " failed:\n" + output);
                }
                return output;
            }
        }
    }
}
