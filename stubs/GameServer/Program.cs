// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// Command line: GameServer [--port N] [--tcp-port N] [--log-port N]; runs until Ctrl+C or the process is ended.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int httpPort = 8480, tcpPort = 8481, logPort = -1;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") httpPort = int.Parse(args[++i]);
                else if (args[i] == "--tcp-port") tcpPort = int.Parse(args[++i]);
                else if (args[i] == "--log-port") logPort = int.Parse(args[++i]);
            }
            // Without --log-port: the port of GAME_LOGGER_ENDPOINT (where the client sends its log) when set, else the next after the TCP port.
            var loggerEndpoint = Environment.GetEnvironmentVariable("GAME_LOGGER_ENDPOINT");
            if (logPort < 0) logPort = loggerEndpoint != null ? int.Parse(loggerEndpoint.Split(':')[1]) : tcpPort + 1;
            var server = new StandInServer();
            server.Start(httpPort, tcpPort, logPort);
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
