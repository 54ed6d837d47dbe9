using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Starts the game as the host does, against a server document written for one test.</summary>
    public static class TestGame
    {
        public const string DefaultServer = "{\"login\":{\"serverTag\":\"qa-7\",\"user\":{\"id\":4242,\"name\":\"Bumblebee\"}},\"tuning\":{}}";

        public static string WriteDocument(string json)
        {
            var path = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, json);
            return path;
        }

        public static void Start(string serverJson = DefaultServer)
        {
            StandInEngine.Reset();
            Serve(serverJson);
            new GameObject("Main").AddComponent<GameStart>();
            StandInEngine.RunFrames(2);
        }

        /// <summary>From now on the server stand-in answers from this document.</summary>
        public static void Serve(string json)
        {
            Environment.SetEnvironmentVariable(GameServer.Server.DataVariable, WriteDocument(json));
        }

        /// <summary>An instance of the prefab under the UI root, as its view component.</summary>
        public static T AddToUi<T>(string prefab) where T : Component
        {
            return NGUITools.AddChild(WindowManager.Instance.GetUiRoot(), Resources.Load<GameObject>(prefab)).GetComponent<T>();
        }

        /// <summary>The object at the path under the UI root, or under the scene's roots.</summary>
        public static GameObject Find(string path)
        {
            var root = WindowManager.Instance.GetUiRoot().transform;
            var found = root.Find(path);
            return found != null ? found.gameObject : GameObject.Find(path);
        }

        public static void Touch(string path)
        {
            if (!StandInEngine.Touch(Find(path))) throw new InvalidOperationException("nothing to touch at " + path);
            StandInEngine.RunFor(1f);
        }
    }
}
