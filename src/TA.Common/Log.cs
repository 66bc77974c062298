using System;
using System.IO;

namespace TA.Common
{
    /// <summary>
    /// Writes the messages of the program to a log file in the user's temp folder
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// The parts of the program that write to the log
        /// </summary>
        public enum Modules
        {
            AvatarAccessBridge,
            FailureReason
        }

        /// <summary>
        /// The kinds of message
        /// </summary>
        public enum LogTypes
        {
            Error,
            Info
        }

        /// <summary>
        /// Appends a message to the log
        /// </summary>
        /// <param name="module"></param>
        /// <param name="logType"></param>
        /// <param name="message"></param>
        /// <param name="detail"></param>
        public static void Write(Modules module, LogTypes logType, string message, string detail)
        {
            Write(module, logType, message, detail, null);
        }

        /// <summary>
        /// Appends a message with the exception that caused it to the log
        /// </summary>
        /// <param name="module"></param>
        /// <param name="logType"></param>
        /// <param name="message"></param>
        /// <param name="detail"></param>
        /// <param name="ex"></param>
        public static void Write(Modules module, LogTypes logType, string message, string detail, Exception ex)
        {
            try
            {
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + module + "\t" + logType + "\t" + message + "\t" + detail + "\t" + (ex == null ? string.Empty : ex.Message);
                File.AppendAllText(Path.Combine(Path.GetTempPath(), "AAAvatarAccessBridge.log"), line + Environment.NewLine);
            }
            catch
            {
            }
        }
    }
}
