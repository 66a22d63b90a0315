using System;
using System.IO;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts where the player starts: a fresh save folder, GameplayMgr put in the scene
    /// and the engine loop stepped, driven through the example host's commands.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string m_SaveFolder = Path.Combine(Path.GetTempPath(), "fishing-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            EngineLoop.Reset();
            Application.persistentDataPath = m_SaveFolder;
            Directory.CreateDirectory(m_SaveFolder);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Directory.Delete(m_SaveFolder, true);
        }

        protected static GameData data { get { return DataClassHandler<GameData>.data; } }

        protected static void StartGame()
        {
            var game = GameplayMgr.S;
            Example.Program.Step(2);
        }

        protected static void Run(params string[] commands)
        {
            foreach (string command in commands)
                Example.Program.Run(command);
        }

        protected static string TextOf(string path)
        {
            return Example.Program.Find(path).GetComponent<Text>().text;
        }

        protected static bool IsOpen(UIID panel)
        {
            return UIMgr.S.FindPanel(panel) != null;
        }
    }
}
