/*
 * Reads trace settings from a key/value collection once, falling back to defaults for missing or
 * unparsable entries, and applies them to every logger it creates. The base class caches loggers
 * by name, so CreateLogger runs once per distinct name.
 */
using Common.Logging;
using Common.Logging.Configuration;
using Common.Logging.Factory;
using static Common.Logging.Configuration.ArgUtils;

namespace Authentic.Logging.Windows.Forms
{
    /// <summary>
    /// A Common.Logging adapter for logging with Authentic logs ...
    /// </summary>
    public class AuthenticLoggerAdapterFactoryAdapter : AbstractCachingLoggerFactoryAdapter
    {
        #region PROPERTIES

        public LogLevel Level { get; }
        public bool ShowLevel { get; }
        public bool ShowLogName { get; }
        public bool ShowDataTime { get; }
        public string DateTimeFormat { get; }
        public string NomAppliTrace { get; }
        public string RepertoireTrace { get; }
        public string NomFichierTrace { get; }
        public int MaxFileSize { get; }
        public int NbTraceFile { get; }

        #endregion
        #region CONSTRUCTEURS
               
        /// <summary>
        /// Passing false makes the base cache of loggers case-insensitive.
        /// </summary>
        public AuthenticLoggerAdapterFactoryAdapter(NameValueCollection properties) : base(false)
        {
            Level = TryParseEnum(LogLevel.All, GetValue(properties, "level"));
            ShowLevel = TryParse(true, GetValue(properties, "showLevel"));
            ShowLogName = TryParse(true, GetValue(properties, "showLogName"));
            ShowDataTime = TryParse(true, GetValue(properties, "showDataTime"));
            DateTimeFormat = GetValue(properties, "dateTimeFormat", "dd/MM/yyyy HH:mm:ss ffff");
            NomAppliTrace = GetValue(properties, "nomAppliTrace", "Authentic.Logging");
            RepertoireTrace = GetValue(properties, "repertoireTrace", @"C:\Pelvimex\Authentic\Journaux\");
            NomFichierTrace = GetValue(properties, "nomFichierTrace", "Authentic.Logging.txt");
            // Example: a maxFileSize that is missing or "abc" yields 2000000, and a level that
            // names no LogLevel yields LogLevel.All.
            MaxFileSize = TryParse(2000000, GetValue(properties, "maxFileSize"));
            NbTraceFile = TryParse(20, GetValue(properties, "nbTraceFile"));
        }
        #endregion
        #region METHODES

        protected override ILog CreateLogger(string loggerName)
        {
            AuthenticLoggerAdapter logger = new AuthenticLoggerAdapter(loggerName);
            
            // Every logger gets the same configured settings, but only after construction, so it
            // has already registered with the window before Level or the file settings are
            // applied.
            logger.Level = Level;
            logger.ShowLevel = ShowLevel;
            logger.ShowLogName = ShowLogName;
            logger.ShowDataTime = ShowDataTime;
            logger.DateTimeFormat = DateTimeFormat;
            logger.NomAppliTrace = NomAppliTrace;
            logger.RepertoireTrace = RepertoireTrace;
            logger.NomFichierTrace = NomFichierTrace;
            logger.MaxFileSize = MaxFileSize;
            logger.NbTraceFile = NbTraceFile;

            return logger;
        }
        #endregion
    }
}
