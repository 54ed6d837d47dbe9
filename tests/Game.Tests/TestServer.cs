using System;
using System.IO;

namespace Game.Tests
{
    /// <summary>Points the server stand-in at a fresh document written for one test.</summary>
    public static class TestServer
    {
        public static string Write(string json)
        {
            var path = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, json);
            return path;
        }

        public static string Use(string json)
        {
            var path = Write(json);
            Environment.SetEnvironmentVariable(GameServer.Server.DataVariable, path);
            return path;
        }
    }
}
