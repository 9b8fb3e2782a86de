using System;
using System.IO;

namespace VHost
{
    /// <summary>
    /// 日志：each call appends a dated line to Vps.log beside Vps.exe.
    /// </summary>
    public class LogInfo
    {
        static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Vps.log");

        public static void WriteErrLogFile(string message)
        {
            File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }

        public static void SendLogInfo(string message)
        {
            WriteErrLogFile(message);
        }
    }
}
