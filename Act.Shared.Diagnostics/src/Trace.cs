using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;

namespace Act.Shared.Diagnostics
{
    /// <summary>
    /// Appends entries to the program's log, the file the log viewer lists. The log is one
    /// L:LOG element with a Session element for each run of a program; each entry is a Message
    /// element whose Type attribute is Message (text in an inner Message element) or Exception
    /// (ErrorType, Message and StackTrace elements).
    /// </summary>
    public sealed class Trace
    {
        // The same folder and file name as the viewer's.
        const string APPDATAPATH = @"ACT\ACT For Windows 8";
        const string FILENAME = "ACTLOG.XML";
        const string HEADER = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<L:LOG xmlns:L=\"urn:act-log\">\r\n";
        const string SESSIONEND = "</Session>";
        const string LOGEND = "</L:LOG>";

        static readonly object sync = new object();
        static bool sessionStarted = false;

        private Trace()
        {
        }

        /// <summary>
        /// Full name of the log file.
        /// </summary>
        public static string LogFile
        {
            get { return LogFolder + Path.DirectorySeparatorChar + FILENAME; }
        }

        static string LogFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + APPDATAPATH; }
        }

        /// <summary>
        /// Writes value to the log: an Exception as an exception entry with its type, message
        /// and stack trace, anything else as a message entry with its text.
        /// </summary>
        public static void WriteLine(object value, TraceCategory category, TraceLevel level)
        {
            lock (sync)
            {
                try
                {
                    Directory.CreateDirectory(LogFolder);
                    string log = File.Exists(LogFile) ? File.ReadAllText(LogFile) : HEADER;
                    // The log stays well-formed after every entry: the entry goes before the closing
                    // tags, inside this run's session once it has begun in this file.
                    bool inSession = sessionStarted && log.LastIndexOf(SESSIONEND) >= 0;
                    int end = log.LastIndexOf(inSession ? SESSIONEND : LOGEND);
                    StringBuilder text = new StringBuilder(end < 0 ? log : log.Substring(0, end));
                    if (!inSession)
                    {
                        text.Append("<Session>\r\n");
                    }
                    text.Append(FormatEntry(value, category, level));
                    text.Append("\r\n" + SESSIONEND + "\r\n" + LOGEND + "\r\n");
                    File.WriteAllText(LogFile, text.ToString());
                    sessionStarted = true;
                }
                catch (Exception)
                {
                    // A log that cannot be written must not break the program that reports to it.
                }
            }
        }

        static string FormatEntry(object value, TraceCategory category, TraceLevel level)
        {
            Exception ex = value as Exception;
            StringWriter sw = new StringWriter();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.Indent = true;
            settings.NewLineChars = "\r\n";
            using (XmlWriter w = XmlWriter.Create(sw, settings))
            {
                w.WriteStartElement("Message");
                w.WriteAttributeString("Type", ex == null ? "Message" : "Exception");
                w.WriteAttributeString("Timestamp", DateTime.Now.ToString("s"));
                w.WriteAttributeString("Severity", level.ToString());
                w.WriteAttributeString("Category", category.ToString());
                if (ex == null)
                {
                    w.WriteElementString("Message", Convert.ToString(value));
                }
                else
                {
                    w.WriteElementString("ErrorType", ex.GetType().FullName);
                    w.WriteElementString("Message", ex.Message);
                    w.WriteElementString("StackTrace", ex.StackTrace);
                }
                w.WriteEndElement();
            }
            return sw.ToString();
        }
    }
}
