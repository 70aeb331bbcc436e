// Stand-in for the game's server (see README, "Start"): serves 127.0.0.1 at the port of its argument or GAME_SERVER_PORT (default 8080).
using System;
using System.Threading;

static class Program
{
    public static int Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        if (string.IsNullOrEmpty(port)) port = "8080";
        string data = Server.DefaultData;
        Server.Start(int.Parse(port), data);
        Console.WriteLine("GameServer: http://127.0.0.1:" + port + "/ serving " + data);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
