/*
 * Runs the host from the command line. Main reads --scene and --add, starts the leaderboard
 * server, asks Launcher to start the scene, then hands standard input and output to Run. Run reads
 * one command a line and turns it into calls on Player, so game time advances only inside key,
 * click and wait. A launch refused with an ArgumentException stops the server and exits with code
 * 2; quit or the end of input exits with 0.
 */
using System;
using System.Globalization;
using System.IO;
using Branevia.hcapi;
using LeaderboardServerStandIn;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>
    /// dotnet run --project host [-- --scene NAME] [--add TYPE], then commands on standard input:
    /// key NAME[+NAME] [SECONDS], pad BUTTON, click PATH, tilt X, suspend, resume, wait SECONDS, screen, quit.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] p_args)
        {
            string scene = "title";
            string add = null;
            // Flags are read in pairs, so a lone last word is ignored. Any first word other than
            // the two flags ends the program with code 2 before the server or the game starts.
            for (int i = 0; i + 1 < p_args.Length; i += 2)
            {
                switch (p_args[i])
                {
                    case "--scene": scene = p_args[i + 1]; break;
                    case "--add": add = p_args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("usage: Host [--scene NAME] [--add TYPE]");
                        return 2;
                }
            }
            LeaderboardServer server = null;
            try
            {
                // Only an HttpListenerException, such as a port already taken, is caught here: it
                // is logged and the game still runs with server left null, which the later ?.Stop
                // calls allow for.
                server = LeaderboardServer.Start(GoogleCloudSettingsProvider.Settings.Port);
            }
            catch (System.Net.HttpListenerException e)
            {
                Console.Error.WriteLine("The leaderboard server could not start: " + e.Message);
            }
            try
            {
                // An unknown scene or type, a locked race or a race not yet reached all arrive
                // here as ArgumentException.
                Launcher.Start(scene, add);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                server?.Stop();
                return 2;
            }
            Run(Console.In, Console.Out);
            server?.Stop();
            return 0;
        }

        /// <summary>Runs the commands until quit or the end of the input; frames run only while a command asks for game time.</summary>
        public static void Run(TextReader p_input, TextWriter p_output)
        {
            string line;
            while (!Player.HasQuit && (line = p_input.ReadLine()) != null)
            {
                // Splits into at most two parts, the command word and everything after it, so "key
                // left+up 2" gives "key" and "left+up 2". A blank line gives no parts and is
                // skipped without an echo.
                string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                p_output.WriteLine("> " + line.Trim());
                string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
                switch (words[0])
                {
                    case "key":
                        string[] keyArgs = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        // For "left+up 1.5", left and up are held together, 1.5 seconds of game
                        // time run, and then both are released. With no seconds given, Run(0) runs
                        // and the frame below follows.
                        string[] held = keyArgs[0].Split('+');
                        Array.ForEach(held, Player.Hold);
                        Player.Run(keyArgs.Length > 1 ? Seconds(keyArgs[1]) : 0f);
                        Array.ForEach(held, Player.Release);
                        // A press of one frame takes its frame; a key held for seconds and named again at once stays down between.
                        if (keyArgs.Length == 1)
                        {
                            Player.Frame();
                        }
                        break;
                    case "pad":
                        Player.Press("pad:" + argument);
                        break;
                    case "click":
                        // The frame after the click runs whether or not anything was hit.
                        if (!Player.Click(argument))
                        {
                            p_output.WriteLine("nothing active at " + argument);
                        }
                        Player.Frame();
                        break;
                    case "tilt":
                        Player.Tilt(float.Parse(argument, CultureInfo.InvariantCulture));
                        break;
                    case "suspend":
                    case "resume":
                        // Both words share this case: suspend passes true and resume passes false.
                        Player.Pause(words[0] == "suspend");
                        break;
                    case "wait":
                        Player.Run(Seconds(argument));
                        break;
                    case "screen":
                        // Write, not WriteLine: the screen text goes out as Player.Screen returns
                        // it.
                        p_output.Write(Player.Screen());
                        break;
                    case "quit":
                        Player.Quit();
                        // Returns at once, so the Quit after the loop is never reached a second
                        // time.
                        return;
                    default:
                        p_output.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            // Reached when the input ends or Player.HasQuit turns true. Quit runs here in both
            // cases.
            Player.Quit();
        }

        private static float Seconds(string p_text)
        {
            // Invariant culture, so "1.5" parses the same way under every locale.
            return float.Parse(p_text, CultureInfo.InvariantCulture);
        }
    }
}
