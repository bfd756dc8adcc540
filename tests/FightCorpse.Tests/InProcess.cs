using System;
using BralaVio.FightCorpse.Main;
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

        static readonly Lazy<string> folder = new Lazy<string>(() =>
        {
            string data = Play.DataFolderWithRole();
            EngineLoop.DataFolder = data;
            return data;
        });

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
            new GameObject("Main").AddComponent<GameMain>();
            EngineLoop.Run(1f);
            Click("StartWindow/btnStart");
            EngineLoop.Run(3f);
        }

        /// <summary>Clicks the object at path, lets 1 s pass and returns the screen.</summary>
        public static string Click(string path)
        {
            GameObject target = Program.FindByPath(path);
            Assert.True(target != null && UICamera.Click(target), "nothing to click at " + path);
            EngineLoop.Run(1f);
            return Program.Screen();
        }
    }
}
