// Platform replacement: the program that runs the platform's REST service on 127.0.0.1.
using System;
using System.IO;
using System.Threading;

namespace PlatformServer
{
    public static class Program
    {
        /// <summary>
        /// PlatformServer.exe [--port 5099] [--data platform.json] [--outbox ./outbox]; prints the
        /// base URL and serves until Ctrl+C or until stdin is closed.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 5099;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "platform.json");
            string outbox = "outbox";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(args[i + 1]);
                        break;
                    case "--data":
                        data = args[i + 1];
                        break;
                    case "--outbox":
                        outbox = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("Usage: PlatformServer.exe [--port 5099] [--data platform.json] [--outbox ./outbox]");
                        return 2;
                }
            }

            var server = new Server(data, outbox);
            server.Start(port);
            Console.WriteLine(server.BaseUrl);
            Console.Out.Flush();

            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            var stdin = new Thread(() =>
            {
                while (Console.In.ReadLine() != null)
                {
                }
                done.Set();
            });
            stdin.IsBackground = true;
            stdin.Start();

            done.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
