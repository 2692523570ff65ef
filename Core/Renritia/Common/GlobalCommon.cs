/*
 * Names the kinds of I/O dump, where each alias equals None, AI, AO, DI or DO, and declares
 * callback signatures for form close, progress, setup and download-status events.
 */
namespace Renritia.Common
{
    public enum IODumpType
    {
        None, AI, AO, DI, DO,

        // The same kinds under the names the other parts use.
        NONE = None, Undefined = None,
        /// <summary>
        /// Aliases share the base value, so Enum.ToString on any of these values may return any of
        /// the equal names.
        /// </summary>
        AnalogInputType = AI, AIO = AI,
        AnalogOutputType = AO, AOO = AO,
        DiscreteInputType = DI, DIO = DI,
        DiscreteOutputType = DO, DOO = DO
    }

    public delegate void FormCloseHandler();
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
    public delegate void SettingEventHandler(object sender, SetupEventArgs e);
    public delegate void UpdateDownloadStatus(string input);
}
