/*
 * The log window's user settings: the silenced alerts (message key -> end time), where the window
 * stood, whether it hides until a log alerts, and the saved filter. ApplicationSettingsBase keeps
 * them in the user's configuration file on Save.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using Common.Logging;

namespace Authentic.Logging.Windows.Forms
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Null until the first alert is silenced.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public StringDictionary DesactLog
        {
            get { return (StringDictionary)this["DesactLog"]; }
            set { this["DesactLog"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point LogAnalysisDialogLocation
        {
            get { return (Point)this["LogAnalysisDialogLocation"]; }
            set { this["LogAnalysisDialogLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutoPopOnLog
        {
            get { return (bool)this["AutoPopOnLog"]; }
            set { this["AutoPopOnLog"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Filtre
        {
            get { return (bool)this["Filtre"]; }
            set { this["Filtre"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Off")]
        public LogLevel NiveauFiltre
        {
            get { return (LogLevel)this["NiveauFiltre"]; }
            set { this["NiveauFiltre"] = value; }
        }
    }
}
