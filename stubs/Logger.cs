// Stand-in for the Logger library: each entry is written as one line, with its level and
// source, to standard error.
using System;

namespace Logger
{
    public class Logger
    {
        public enum LogMessageType
        {
            Information,
            Warning,
            Error
        };
    }

    public class LoggerClient
    {
        public static readonly LoggerClient Log = new LoggerClient();

        public void LogError(string source, string[] lines)
        {
            Write(Logger.LogMessageType.Error, source, string.Join(" ", lines));
        }

        public void LogError(string source, string text)
        {
            Write(Logger.LogMessageType.Error, source, text);
        }

        public void LogWarning(string source, string text)
        {
            Write(Logger.LogMessageType.Warning, source, text);
        }

        public void LogInformation(string source, string text)
        {
            Write(Logger.LogMessageType.Information, source, text);
        }

        private static void Write(Logger.LogMessageType level, string source, string text)
        {
            Console.Error.WriteLine(level + " " + source + ": " + text);
        }
    }
}
