using System;
using System.IO;

namespace VELNOLOR.Helpers
{
    /// <summary>
    /// Defaults shared by the pages: offline placeholders, the "no model selected" id, the polling
    /// period, file dialog filters and the names of the program's own data files.
    /// </summary>
    public static class DefaultVELNOLORConstants
    {
        /// <summary>
        /// No model selected. Mapping id 0 is a real value (offline and demo), so this is -1.
        /// </summary>
        public const int DefaultSelectModelID = -1;

        /// <summary>
        /// Polling period of the status and monitor pages, in milliseconds.
        /// </summary>
        public const int Screen_Refresh_Rate = 1000;

        public const string DefaultOfflineStringValue = "xxxxxxxxxxx";
        public const string DefaultOfflineVersionValue = "xx.xx.xx";

        public const string Configurations_File_FILTER_TYPE = "Configuration Files (*.cfg)|*.cfg";
        public const string Monitor_File_FILTER_TYPE = "Monitor Preferences (*.json)|*.json";

        /// <summary>
        /// Folder of the demo-mode samples, shipped beside the program.
        /// </summary>
        public static string DemoSettings_FolderName => Path.Combine(AppContext.BaseDirectory, "Demo");
        public const string DemoSettings_StatusFileName = "DemoStatusSettings.json";

        /// <summary>
        /// File of the preferred graph colours, kept in the Temp folder.
        /// </summary>
        public const string Temp_Preferred_Graph_Settings = "PreferredGraphSettings.json";
    }
}
