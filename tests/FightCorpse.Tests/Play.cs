using System;
using System.Diagnostics;
using System.IO;

namespace FightCorpse.Tests
{
    /// <summary>
    /// Plays the game as a player does: runs the host example as a process with a data folder
    /// and the typed lines, and returns the screen it printed.
    /// </summary>
    public static class Play
    {
        public static string NewDataFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fightcorpse-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Run(string dataFolder, params string[] lines)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "FightCorpse.Player.dll"));
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(dataFolder);
            using (Process process = Process.Start(info))
            {
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                foreach (string line in lines) process.StandardInput.WriteLine(line);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(120000)) process.Kill();
                return output;
            }
        }
    }
}
