using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace FightCorpse.Tests
{
    /// <summary>
    /// Plays the game as a player does: runs the host example as a process with a data folder,
    /// a game server address and the typed lines, and returns the screen it printed.
    /// </summary>
    public static class Play
    {
        public static string NewDataFolder()
        {
            // A new GUID per call, so no two folders ever collide.
            string dir = Path.Combine(Path.GetTempPath(), "fightcorpse-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The role is created by playing the game once per test run; every caller gets a copy,
        /// never this folder.
        /// </summary>
        static readonly Lazy<string> roleFolder = new Lazy<string>(() =>
        {
            string data = NewDataFolder();
            Run(data, NoServer(), "click OpenGameWindow/Bg1/btnSkip1", "click StartWindow/btnStart", "wait 3",
                "type CreateRoleWindow/txtName 勇者", "click CreateRoleWindow/btnCreate", "wait 2");
            return data;
        });

        /// <summary>A fresh data folder holding a role named 勇者, made once by playing the role creation.</summary>
        public static string DataFolderWithRole()
        {
            string data = NewDataFolder();
            // Only the top-level files are copied; Directory.GetFiles does not descend into
            // subfolders.
            foreach (string file in Directory.GetFiles(roleFolder.Value))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            return data;
        }

        /// <summary>An address on this machine where nothing answers.</summary>
        public static string NoServer()
        {
            return "http://127.0.0.1:" + FreePort();
        }

        static int FreePort()
        {
            // Port 0 has the system pick a free port. The listener is stopped at once, so nothing
            // answers on it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static ProcessStartInfo Dotnet(string dll)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
            };
            // The dll is looked for next to the test assembly, so it must be copied to the test
            // output folder.
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
            return info;
        }

        public static string Run(string dataFolder, string server, params string[] lines)
        {
            ProcessStartInfo info = Dotnet("FightCorpse.Player.dll");
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(dataFolder);
            info.Environment["FIGHTCORPSE_SERVER"] = server;
            using (Process process = Process.Start(info))
            {
                // Standard error is drained and discarded asynchronously, so a full error pipe
                // cannot stall the child while standard output is read to its end.
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                foreach (string line in lines) process.StandardInput.WriteLine(line);
                // Closing input marks the end of the lines. ReadToEnd returns only once the
                // process closes its output.
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                // Waits at most 120000 ms, two minutes, before killing the process.
                if (!process.WaitForExit(120000)) process.Kill();
                return output;
            }
        }

        /// <summary>Enters the home scene from the start window, plays the lines and returns the screens.</summary>
        public static string[] Home(string dataFolder, string server, params string[] lines)
        {
            // Screens are split on the "> " prompt. s[0] is the output before the first line, s[1]
            // and s[2] follow the two lines added here, and s[3] follows the caller's first line.
            return Run(dataFolder, server, new[] { "click StartWindow/btnStart", "wait 3" }.Concat(lines).ToArray()).Split("> ");
        }

        /// <summary>The game server stand-in, on a free port of this machine, for one test.</summary>
        public sealed class Server : IDisposable
        {
            readonly Process process;
            public readonly string Url;

            public Server(int offlineSeconds = 300, int challenges = 10)
            {
                int port = FreePort();
                Url = "http://127.0.0.1:" + port;
                ProcessStartInfo info = Dotnet("GameServer.dll");
                info.ArgumentList.Add(port.ToString());
                info.ArgumentList.Add(offlineSeconds.ToString());
                info.ArgumentList.Add(challenges.ToString());
                process = Process.Start(info);
                // Blocks until the server writes its first line, before Url is handed out.
                process.StandardOutput.ReadLine();
            }

            public void Dispose()
            {
                process.Kill();
                process.Dispose();
            }
        }
    }
}
