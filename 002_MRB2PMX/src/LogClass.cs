using System;
using System.IO;
using System.Windows.Forms;

namespace MRB2PMX
{
    /// <summary>
    /// The start-up log, MRB2PMX.log beside the exe, written afresh at each start.
    /// </summary>
    static class LogClass
    {
        private static string LogFileName
        {
            get { return Application.StartupPath + "\\MRB2PMX.log"; }
        }

        public static void InitLog()
        {
            File.WriteAllText(LogFileName, "");
        }

        public static void AddLog(string text)
        {
            File.AppendAllText(LogFileName, DateTime.Now.ToString("HH:mm:ss.fff ") + text.TrimEnd('\n') + Environment.NewLine);
        }
    }
}
