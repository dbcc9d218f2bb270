using System;
using System.IO;
using System.Linq;
using Host;
using LootLocker.Requests;
using StandIn;
using UnityEngine;

namespace Tests
{
    /// <summary>Drives the host's scenes as the console does.</summary>
    static class Play
    {
        static Play()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "arena-tests.prefs"));
            Environment.SetEnvironmentVariable("LOOTLOCKER_FILE", Path.Combine(Path.GetTempPath(), "arena-tests.server"));
            Program.RegisterScenes();
        }

        /// <summary>A fresh scene on a new machine: no saved data but what <paramref name="saved"/> writes, no server state, no errors;
        /// <paramref name="wire"/> changes the scene as a designer would, before its first frame.</summary>
        public static void Load(int scene, Action saved = null, Action wire = null)
        {
            PlayerPrefs.DeleteAll();
            saved?.Invoke();
            LootLockerServer.Reset();
            Time.timeScale = 1;
            Engine.QuitRequested = false;
            Engine.ReleaseAll();
            Engine.LoadScene(scene);
            Engine.Errors.Clear();
            wire?.Invoke();
            Commands.Frames(1);
        }

        public static void Run(params string[] lines)
        {
            foreach (string line in lines) Commands.Run(line);
        }

        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
        public static T Get<T>() where T : Component => Engine.SceneObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        /// <summary>What the program prints while the lines run.</summary>
        public static string Printed(params string[] lines)
        {
            TextWriter before = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { Run(lines); } finally { Console.SetOut(before); }
            return output.ToString();
        }

        public static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>()?.text ?? Find(name).GetComponent<TMPro.TMP_Text>().text;
    }
}
