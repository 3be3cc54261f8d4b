using System;
using System.IO;

namespace MineRia
{
    public enum ErrorLogType
    {
        Error,
        Nonfatal,
        Warning
    }

    /// <summary>
    /// Appends time-stamped lines to ErrorLog.txt in the system data folder.
    /// </summary>
    public class ErrorLog
    {
        private const string LogFileName = "ErrorLog.txt";

        public static void Log(string strMsg)
        {
            Log(ErrorLogType.Error, strMsg);
        }

        public static void Log(ErrorLogType eType, string strMsg)
        {
            try
            {
                File.AppendAllText(Utils.SystemDataFolder() + LogFileName,
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + eType.ToString() + ": " + strMsg + Environment.NewLine);
            }
            catch (Exception)
            {
                // The log is the place failures are reported, so a failure to write it has
                // nowhere to go.
            }
        }
    }
}
