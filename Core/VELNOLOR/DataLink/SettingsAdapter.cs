using Renritia.Common;

namespace VELNOLOR.DataLink
{
    /// <summary>
    /// Entry point to a settings file: set ModelNumber (to write) or FileName (to read), then use
    /// Setup.
    /// </summary>
    public class SettingsAdapter
    {
        private Settings setup;

        public string ModelNumber { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// The settings, read from FileName when one is set; null when that file is not a settings
        /// file.
        /// </summary>
        public Settings Setup
        {
            get
            {
                if (setup == null)
                {
                    Settings settings = new Settings(ModelNumber);
                    if (!string.IsNullOrEmpty(FileName))
                    {
                        try
                        {
                            settings.Read(FileName);
                        }
                        catch (InvalidSettingsFile ex)
                        {
                            CANLogger.WriteLog(string.Format("SettingsAdapter {0}: {1}", FileName, ex.Message));
                            return null;
                        }
                    }
                    setup = settings;
                }
                return setup;
            }
        }

        /// <summary>
        /// The model mapping id the file was written for, as text; empty when FileName is not a
        /// settings file.
        /// </summary>
        public string ReadMappingIdFromFile()
        {
            return Setup?.MappingId ?? string.Empty;
        }
    }
}
