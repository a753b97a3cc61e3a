// Stand-in for UnityEngine.Debug: the log goes to standard output, warnings and errors marked, each line with the game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        internal static readonly List<string> s_lines = new List<string>();

        public static void Log(object p_message)
        {
            Write(string.Empty, p_message);
        }

        public static void LogWarning(object p_message)
        {
            Write("Warning: ", p_message);
        }

        public static void LogError(object p_message)
        {
            Write("Error: ", p_message);
        }

        public static void LogFormat(string p_format, params object[] p_args)
        {
            Log(string.Format(p_format, p_args));
        }

        public static void LogErrorFormat(string p_format, params object[] p_args)
        {
            LogError(string.Format(p_format, p_args));
        }

        public static void LogException(Exception p_exception)
        {
            Write("Error: ", p_exception);
        }

        private static void Write(string p_mark, object p_message)
        {
            string line = p_mark + (p_message == null ? "Null" : p_message.ToString());
            // Every line is also kept in this list and printed with the game time; Unity's Debug
            // keeps no such list.
            s_lines.Add(line);
            Console.Out.WriteLine("[" + Time.time.ToString("0.00").PadLeft(6) + "] " + line);
        }
    }
}
