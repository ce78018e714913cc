// Stand-in for the maker's Assist library (selection helper, exception log file): not the real code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.LIB;

namespace Assist
{
    public static class RevitVersionFuncs
    {
        /// <summary>Makes the elements the current selection.</summary>
        public static void SetSelection(Selection sel, List<Element> elements)
        {
            sel.SetElementIds(elements.Select(e => e.Id).ToList());
        }
    }

    /// <summary>Time-stamped lines appended to ExceptionLog.txt in the user data folder.</summary>
    public static class ExceptionLog
    {
        private static readonly object s_lock = new object();
        private static StreamWriter s_writer;

        public static void WriteLog(string message, bool showMessage)
        {
            lock (s_lock)
            {
                if (s_writer == null)
                {
                    string path = Product.UserDataLocation + "ExceptionLog.txt";
                    FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    s_writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                }
                s_writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message);
            }
            if (showMessage)
            {
                HYMessageBox.Show(message);
            }
        }

        public static void CloseLogFile()
        {
            lock (s_lock)
            {
                if (s_writer != null)
                {
                    s_writer.Flush();
                    s_writer.Dispose();
                    s_writer = null;
                }
            }
        }
    }
}
