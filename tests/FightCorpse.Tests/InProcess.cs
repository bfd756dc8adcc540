using System;
using BralaVio.FightCorpse.Main;
using BrateLix.Local;
using BrateLix.Net.Command;
using LitJson;
using UnityEngine;
using Xunit;

namespace FightCorpse.Tests
{
    /// <summary>The tests that run the game in this process; they never run at once.</summary>
    [CollectionDefinition(InProcess.Collection)]
    public class InProcessCollection
    {
    }

    /// <summary>
    /// Plays the game in the test's own process, as the host example does, so that a test can set
    /// a stand-in's answer itself. One game per test process: it starts once, on a data folder that
    /// holds a role and that the other in-process tests share (BaseModle fixes its data path at its
    /// first use).
    /// </summary>
    public static class InProcess
    {
        public const string Collection = "in-process game";

        /// <summary>
        /// Reading Folder for the first time also points EngineLoop at it. Every in-process test
        /// then shares this one folder, since BaseModle keeps the path it first sees.
        /// </summary>
        static readonly Lazy<string> folder = new Lazy<string>(() =>
        {
            string data = Play.DataFolderWithRole();
            EngineLoop.DataFolder = data;
            return data;
        });

        /// <summary>
        /// Tests in the collection run one after another, so only one test at a time reads or sets
        /// this flag.
        /// </summary>
        static bool started;

        /// <summary>The data folder of this process's game.</summary>
        public static string Folder { get { return folder.Value; } }

        /// <summary>Starts the game once and enters the home scene.</summary>
        public static void EnterHome()
        {
            if (started) return;
            started = true;
            EngineLoop.DataFolder = Folder;
            EngineLoop.ServerAddress = Play.NoServer();
            // GameMain is the game's entry component. The first Run lets the start window appear
            // before it is clicked.
            new GameObject("Main").AddComponent<GameMain>();
            EngineLoop.Run(1f);
            Click("StartWindow/btnStart");
            EngineLoop.Run(3f);
        }

        /// <summary>Clicks the object at path, lets 1 s pass and returns the screen.</summary>
        public static string Click(string path)
        {
            GameObject target = Program.FindByPath(path);
            // This fails when the path finds nothing or the click is not handled, rather than
            // going on with a stale screen.
            Assert.True(target != null && UICamera.Click(target), "nothing to click at " + path);
            EngineLoop.Run(1f);
            return Program.Screen();
        }

        /// <summary>Hands a command to the local models, as NetManager does, and lets the answer arrive.</summary>
        public static JsonData Handle(int cmd, BaseCommand data)
        {
            // The reply is parsed before the loop runs, so it is what HandleCMD returned. The 0.5
            // s then lets the answer's effects reach the game.
            JsonData answer = JsonMapper.ToObject(LocalManager.Instance.HandleCMD(cmd, data));
            EngineLoop.Run(0.5f);
            return answer;
        }

        public static int Int(JsonData value)
        {
            // Parsing the text form accepts a number whether it is stored as a JSON string or an
            // int.
            return int.Parse(value.ToString());
        }

        /// <summary>A save row's number without the row's random offset.</summary>
        public static int Real(JsonData row, string field)
        {
            // For example, a stored 107 with randnum 7 gives 100.
            return Int(row[field]) - Int(row["randnum"]);
        }
    }
}
