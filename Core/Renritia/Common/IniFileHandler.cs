using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using static Renritia.Common.Enumerations;

namespace Renritia.Common
{
    /// <summary>
    /// The program's settings file (units, date format, application mode and any custom settings):
    /// one [ApplicationSettings] section of name=value lines, named after Enumerations.ApplicationSettings.
    /// The loaded entries are the object kept in Utilities.glIniFileObj.
    /// </summary>
    public static class IniFileHandler
    {
        public const string IniFileName = "VELNOLOR.ini";
        private const string SectionName = "[ApplicationSettings]";
        private const string DemoMode = "Demo";
        private const string NormalMode = "Normal";

        /// <summary>
        /// The custom setting that keeps Utilities.blnIsEngineeringMode.
        /// </summary>
        public const string EngineeringMode = "EngineeringMode";

        /// <summary>
        /// The settings file in the program's data folder.
        /// </summary>
        public static string IniFilePath => Path.Combine(Members.AppDataFolder, IniFileName);

        /// <summary>
        /// Reads the settings file (filePath, or IniFilePath when null) and puts the saved units,
        /// date format, mode and engineering mode into Members and Utilities. A missing file or an unknown value
        /// leaves the current value. Returns the file's entries for Utilities.glIniFileObj.
        /// </summary>
        public static object LoadIniFile(string filePath = null)
        {
            var entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            filePath = filePath ?? IniFilePath;
            if (!File.Exists(filePath))
            {
                return entries;
            }

            foreach (string line in File.ReadAllLines(filePath))
            {
                int separator = line.IndexOf('=');
                if (separator <= 0 || line.StartsWith(";") || line.StartsWith("["))
                {
                    continue;
                }
                entries[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }

            if (TryGet(entries, ApplicationSettings.Temperature, out Temperature temperature))
            {
                Members.TemperatureUnit = temperature;
            }
            if (TryGet(entries, ApplicationSettings.Pressure, out Pressure pressure))
            {
                Members.PressureUnit = pressure;
            }
            if (TryGet(entries, ApplicationSettings.Date, out Date date))
            {
                Members.DateUnit = date;
            }
            if (entries.TryGetValue(ApplicationSettings.AppMode.ToString(), out string mode))
            {
                Utilities.glblnAppInDemoMode = string.Equals(mode, DemoMode, StringComparison.OrdinalIgnoreCase);
            }
            if (entries.TryGetValue(EngineeringMode, out string engineering) && bool.TryParse(engineering, out bool isEngineeringMode))
            {
                Utilities.blnIsEngineeringMode = isEngineeringMode;
            }

            return entries;
        }

        /// <summary>
        /// Writes the settings file (filePath, or IniFilePath when null). iniFileObj holds the
        /// entries read at start (other entries of the file are kept); when saveApplicationSettings
        /// is set, the units, date format and mode now in effect replace theirs; each custom
        /// setting name is written with the value at the same index of customSettingValues
        /// (empty when there is none).
        /// </summary>
        public static void SaveIniFile(object iniFileObj, bool saveApplicationSettings, string[] customSettingNames, string[] customSettingValues, string filePath)
        {
            var entries = iniFileObj as Dictionary<string, string> ?? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            if (saveApplicationSettings)
            {
                entries[ApplicationSettings.Temperature.ToString()] = Members.TemperatureUnit.ToString();
                entries[ApplicationSettings.Pressure.ToString()] = Members.PressureUnit.ToString();
                entries[ApplicationSettings.Date.ToString()] = Members.DateUnit.ToString();
                entries[ApplicationSettings.AppMode.ToString()] = Utilities.glblnAppInDemoMode ? DemoMode : NormalMode;
            }

            if (customSettingNames != null)
            {
                for (int i = 0; i < customSettingNames.Length; i++)
                {
                    entries[customSettingNames[i]] = customSettingValues != null && i < customSettingValues.Length ? customSettingValues[i] ?? string.Empty : string.Empty;
                }
            }

            filePath = filePath ?? IniFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));

            var text = new StringBuilder();
            text.AppendLine(SectionName);
            foreach (var entry in entries)
            {
                text.Append(entry.Key).Append('=').AppendLine(entry.Value);
            }
            File.WriteAllText(filePath, text.ToString());
        }

        private static bool TryGet<T>(Dictionary<string, string> entries, ApplicationSettings key, out T value) where T : struct
        {
            value = default;
            return entries.TryGetValue(key.ToString(), out string text)
                && Enum.TryParse(text, true, out value)
                && Enum.IsDefined(typeof(T), value);
        }
    }
}
