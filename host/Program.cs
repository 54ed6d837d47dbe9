// The short example that does the engine's part: it puts the game's start in the first scene,
// runs frames, prints the screen, and delivers each touch named on its command line.
//   dotnet run --project host -- <server.json> [name of an object to touch]...
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0)
        {
            Environment.SetEnvironmentVariable(GameServer.Server.DataVariable, args[0]);
        }

        new GameObject("Main").AddComponent<GameStart>();
        StandInEngine.RunFrames(30);

        var login = EB.Sparx.Hub.Instance.LoginManager;
        if (login.State != EB.Sparx.SubSystemState.Connected)
        {
            Console.Error.WriteLine("error: the game did not connect to its server (see the log above)");
            return 1;
        }
        Console.WriteLine("Logged in as {0} (user {1}) on server {2}", login.LocalUser.Name, login.LocalUserId, login.ServerTag);
        Console.Write(ScreenPrint.Render());

        for (int i = 1; i < args.Length; i++)
        {
            var target = GameObject.Find(args[i]);
            Console.WriteLine();
            if (!StandInEngine.Touch(target))
            {
                Console.WriteLine("-- nothing named {0} to touch", args[i]);
                continue;
            }
            StandInEngine.RunFrames(30);
            Console.WriteLine("-- touched {0}", args[i]);
            Console.Write(ScreenPrint.Render());
        }
        return 0;
    }
}
