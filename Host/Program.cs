// The start: runs the program's frames at about 30 a second and takes the user's touches from
// standard input: `list`, `board`, `tap`, `touch`, `press`/`move`/`release`, `drag`, `type`, `pause`,
// `resume`, `back`, `quit` (see the README's Start section).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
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
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    if (line == "quit")
                    {
                        // As the engine's player does, the process ends with the threads the program started.
                        Environment.Exit(0);
                    }
                    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var rest = line.Length > words[0].Length ? line.Substring(words[0].Length).Trim() : "";
                    // As in the engine, an exception in a touch handler is logged and the frames go on.
                    try
                    {
                        switch (words[0])
                        {
                            case "list":
                                Console.WriteLine(string.Join(Environment.NewLine, Scenes.Tappable()));
                                break;
                            case "board":
                                Console.WriteLine(string.Join(Environment.NewLine, Scenes.Board()));
                                break;
                            case "tap":
                                Console.WriteLine(Scenes.Tap(rest) ? "tapped" : "nothing to tap of that name");
                                break;
                            case "touch":
                                int k;
                                var counted = words.Length > 2 && int.TryParse(words[words.Length - 1], out k);
                                var under = Scenes.Touch(rest) ?? (counted ? Scenes.Touch(rest.Substring(0, rest.LastIndexOf(' ')), int.Parse(words[words.Length - 1])) : null);
                                Console.WriteLine(under == null ? "nothing to touch of that name" : "touched " + under);
                                break;
                            case "press":
                                Scenes.Press(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                                break;
                            case "move":
                                Scenes.Move(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                                break;
                            case "release":
                                Scenes.Release();
                                break;
                            case "drag":
                                var p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                                Scenes.Drag(p[0], p[1], p[2], p[3]);
                                break;
                            case "type":
                                // "type NAME TEXT" or "type NAME K TEXT".
                                var field = words.Length > 3 && int.TryParse(words[2], out k) ? words[1] + " " + words[2] : words[1];
                                var text = rest.Length > field.Length ? rest.Substring(field.Length + 1) : "";
                                Console.WriteLine(Scenes.Type(field, text) ? "typed" : "nothing to type into of that name");
                                break;
                            case "pause":
                                Scenes.Pause();
                                break;
                            case "resume":
                                Scenes.Resume();
                                break;
                            case "back":
                                Scenes.Back();
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }

                EngineLoop.RunFrame();
                Thread.Sleep(33);
            }
        }
    }
}
