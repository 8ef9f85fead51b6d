// The start: runs the program's frames at about 30 a second and takes the user's touches from
// standard input: `list`, `tap NAME`, `quit`.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var lines = new ConcurrentQueue<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line.Trim());
                }
                lines.Enqueue("quit");
            }) { IsBackground = true };
            reader.Start();

            Scenes.Start();
            while (true)
            {
                string line;
                while (lines.TryDequeue(out line))
                {
                    if (line == "quit")
                    {
                        return;
                    }
                    if (line == "list")
                    {
                        Console.WriteLine(string.Join(Environment.NewLine, Scenes.Tappable()));
                    }
                    else if (line.StartsWith("tap "))
                    {
                        Console.WriteLine(Scenes.Tap(line.Substring(4).Trim()) ? "tapped" : "nothing to tap of that name");
                    }
                }

                EngineLoop.RunFrame();
                Thread.Sleep(33);
            }
        }
    }
}
