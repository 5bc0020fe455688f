/*
 * Exposes the workstation's directories as read-only application-scoped settings. Each getter
 * reads its value by property name from the executable's configuration and falls back to the
 * DefaultSettingValue attribute when the file sets none.
 */
using System.Configuration;

namespace Authentic.Windows.Installation.Properties
{
    /// <summary>
    /// Répertoires du poste, lus dans le .config de l'exe (section applicationSettings)
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so that concurrent reads of the indexer are
        /// serialized.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Application-scoped settings have no setter, so these paths change only by editing the
        /// configuration file. Each default ends with a backslash.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue(@"C:\Pelvimex\Authentic\Exe\Evt\")]
        public string RepertoireEvt
        {
            // The indexer key must match the property name exactly, or a
            // SettingsPropertyNotFoundException is thrown.
            get { return (string)this["RepertoireEvt"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"C:\Pelvimex\Authentic\Exe\")]
        public string RepertoireExes
        {
            get { return (string)this["RepertoireExes"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"C:\Pelvimex\Authentic\Fichiers\")]
        public string RepertoireTravail
        {
            get { return (string)this["RepertoireTravail"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"C:\Pelvimex\Authentic\Startup\")]
        public string RepertoireStartup
        {
            get { return (string)this["RepertoireStartup"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"C:\Pelvimex\Authentic\StartOut\")]
        public string RepertoireStartout
        {
            get { return (string)this["RepertoireStartout"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"C:\Pelvimex\Authentic\StartMS\")]
        public string RepertoireStartMs
        {
            get { return (string)this["RepertoireStartMs"]; }
        }
    }
}
