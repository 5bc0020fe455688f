/*
 * Base of the Authentic loggers. The enabled levels follow Level, and each entry becomes a Log that
 * OnLog writes to a rotating trace file, in the scheme of Asp's ModTrace: one line per entry,
 * "{date}-PID:{pid}-{NomAppliTrace}-{level}-{logger}-{message}", the file renamed with a
 * timestamp above MaxFileSize and the oldest archive deleted above NbTraceFile archives. One lock
 * serves every instance, since the loggers of an application share its file. ReadTraceFile reads
 * the entries back, from the archives too on request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Logging;
using Common.Logging.Factory;

namespace Authentic.Logging.Windows.Forms
{
    public class AuthenticLogger : AbstractLogger
    {
        #region VARIABLES

        private const int kNbTry = 10;
        private static readonly Object syncTrace = new Object();

        #endregion
        #region PROPERTIES

        public string Name { get; }
        public LogLevel Level { get; set; } = LogLevel.All;
        public bool ShowLevel { get; set; } = true;
        public bool ShowLogName { get; set; } = true;
        public bool ShowDataTime { get; set; } = true;
        public string DateTimeFormat { get; set; } = "dd/MM/yyyy HH:mm:ss ffff";
        public string NomAppliTrace { get; set; } = "Authentic.Logging";
        public string RepertoireTrace { get; set; } = @"C:\Pelvimex\Authentic\Journaux\";
        public string NomFichierTrace { get; set; } = "Authentic.Logging.txt";
        public int MaxFileSize { get; set; } = 2000000;
        public int NbTraceFile { get; set; } = 20;

        public override bool IsTraceEnabled => IsEnabled(LogLevel.Trace);
        public override bool IsDebugEnabled => IsEnabled(LogLevel.Debug);
        public override bool IsInfoEnabled => IsEnabled(LogLevel.Info);
        public override bool IsWarnEnabled => IsEnabled(LogLevel.Warn);
        public override bool IsErrorEnabled => IsEnabled(LogLevel.Error);
        public override bool IsFatalEnabled => IsEnabled(LogLevel.Fatal);

        /// <summary>
        /// The trace file name without its ".txt", which archives follow with "_" and their date.
        /// </summary>
        private string RacineTrace => NomFichierTrace.Substring(0, NomFichierTrace.Length - 4);

        #endregion
        #region CONSTRUCTEURS

        public AuthenticLogger(string name)
        {
            Name = name;
        }

        #endregion
        #region METHODES

        private bool IsEnabled(LogLevel pLevel)
        {
            return (int)pLevel >= (int)Level;
        }

        protected override void WriteInternal(LogLevel level, object message, Exception exception)
        {
            OnLog(new Log { Level = level, Timestamp = DateTime.Now, LoggerName = Name, Message = message?.ToString(), ExceptionText = exception?.ToString() });
        }

        /// <summary>
        /// Writes the entry to the trace file; the exception, when there is one, follows on the next
        /// lines. Each try opens, appends and closes the file, so several processes can write to it
        /// in turn; after kNbTry failed tries the entry is lost without any error.
        /// </summary>
        protected virtual void OnLog(Log log)
        {
            string lLigne = (ShowDataTime ? log.Timestamp.ToString(DateTimeFormat) + "-" : "") + "PID:" + Process.GetCurrentProcess().Id.ToString().PadLeft(5, ' ') + "-" + NomAppliTrace + "-"
                + (ShowLevel ? log.Level + "-" : "") + (ShowLogName ? log.LoggerName + "-" : "") + log.Message
                + (log.ExceptionText == null ? "" : Environment.NewLine + log.ExceptionText);

            lock (syncTrace)
            {
                for (int lCpt = 1; lCpt <= kNbTry; lCpt++)
                {
                    try
                    {
                        OpenTrace();
                        using (StreamWriter lFicTrace = new StreamWriter(new FileStream(RepertoireTrace + NomFichierTrace, FileMode.Append, FileAccess.Write)))
                            lFicTrace.WriteLine(lLigne);
                        break;
                    }
                    catch (Exception)
                    {
                        //Le fichier est utilisé : on reessaie un peu plus loin (max kNbTry fois)
                    }
                }
            }
        }

        /// <summary>
        /// Creates the folder, and above MaxFileSize renames the file with a timestamp; when more
        /// than NbTraceFile archives then exist, the one with the oldest write time is deleted.
        /// </summary>
        private void OpenTrace()
        {
            if (!Directory.Exists(RepertoireTrace))
                Directory.CreateDirectory(RepertoireTrace);

            FileInfo lFileInfo = new FileInfo(RepertoireTrace + NomFichierTrace);
            if (lFileInfo.Exists && lFileInfo.Length > MaxFileSize)
            {
                lFileInfo.MoveTo(RepertoireTrace + RacineTrace + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss") + ".txt");

                string[] lFilesTrace = Directory.GetFiles(RepertoireTrace, RacineTrace + "_*.txt");
                if (lFilesTrace.Length > NbTraceFile)
                    File.Delete(lFilesTrace.OrderBy(f => new FileInfo(f).LastWriteTime).First());
            }
        }

        /// <summary>
        /// Reads the entries back from the trace file, preceded by those of the archives (oldest
        /// first) when withArchives is set. A line that does not start like an entry written with
        /// these settings continues the previous entry's message.
        /// </summary>
        public IEnumerable<Log> ReadTraceFile(bool withArchives)
        {
            List<string> lFichiers = new List<string>();
            if (withArchives && Directory.Exists(RepertoireTrace))
                lFichiers.AddRange(Directory.GetFiles(RepertoireTrace, RacineTrace + "_*.txt").OrderBy(f => new FileInfo(f).LastWriteTime));
            if (File.Exists(RepertoireTrace + NomFichierTrace))
                lFichiers.Add(RepertoireTrace + NomFichierTrace);

            Regex lEntete = new Regex("^" + (ShowDataTime ? "(?<date>.*?)-" : "") + "PID:[ 0-9]+-" + Regex.Escape(NomAppliTrace) + "-"
                + (ShowLevel ? "(?<level>[A-Za-z]+)-" : "") + (ShowLogName ? "(?<name>[^-]*)-" : ""));
            List<Log> lLogs = new List<Log>();

            foreach (string lFichier in lFichiers)
            {
                string[] lLignes;
                lock (syncTrace)
                    lLignes = File.ReadAllLines(lFichier);

                // Without dates in the file, its entries take its write time.
                DateTime lDate = File.GetLastWriteTime(lFichier);
                foreach (string lLigne in lLignes)
                {
                    Match lMatch = lEntete.Match(lLigne);
                    if (lMatch.Success && (!ShowDataTime || DateTime.TryParseExact(lMatch.Groups["date"].Value, DateTimeFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out lDate)))
                    {
                        LogLevel lLevel;
                        lLogs.Add(new Log
                        {
                            Level = ShowLevel && Enum.TryParse(lMatch.Groups["level"].Value, out lLevel) ? lLevel : LogLevel.All,
                            Timestamp = lDate,
                            LoggerName = ShowLogName ? lMatch.Groups["name"].Value : Name,
                            Message = lLigne.Substring(lMatch.Length)
                        });
                    }
                    else if (lLogs.Count > 0)
                        lLogs[lLogs.Count - 1].Message += Environment.NewLine + lLigne;
                }
            }

            return lLogs;
        }

        #endregion

        /// <summary>
        /// One log entry, as the window lists it.
        /// </summary>
        public class Log
        {
            public LogLevel Level { get; set; }
            public DateTime Timestamp { get; set; }
            public string LoggerName { get; set; }
            public string Message { get; set; }
            /// <summary>
            /// The exception logged with the entry, as text; null when there is none or when the
            /// entry was read back from a file (its text is then part of Message).
            /// </summary>
            public string ExceptionText { get; set; }
        }
    }
}
