/*
 * Names five fixed folder paths under CARRIER on a USB drive, each wrapped in backslashes.
 */
using Microsoft.Win32;

namespace Renritia.Common.USB
{
    public class USBDevice
    {
        private const string USB_CONFIG_FOLDER = "\\CARRIER\\CONFIG\\";
        private const string USB_INTELLISET_FOLDER = "\\CARRIER\\INTELSET\\";
        private const string USB_PROGRAM_FOLDER = "\\CARRIER\\PROGRAM\\";
        private const string USB_DOWNLOAD_FOLDER = "\\CARRIER\\DOWNLOAD\\";
        private const string USB_DATAEXT_FOLDER = "\\CARRIER\\DATAEXT\\";
    }
}
