using System.IO;
using System.Runtime.InteropServices;

namespace Renritia.Common
{
    public enum RunMode
    {
        /// <summary>
        /// None is -1 so that Off can stay 0. Note that default(RunMode) is therefore Off, not
        /// None.
        /// </summary>
        None = -1,
        Undefined = None,
        Off = 0,
        /// <summary>
        /// The members after Off count up from 1 (ManualCool is 1, DPFRegen is 9).
        /// </summary>
        ManualCool,
        ManualHeat,
        ManualFans,
        ComfortMonitor,
        BatteryMonitor,
        TemperatureStart,
        Timer1Start,
        Timer2Start,
        DPFRegen
    }

    public delegate void SavedFileHandler(MemoryStream file);

    /// <summary> Used to represent the memory's DotSetHeader struct </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DotSetHeader
    {
        /// <summary>
        /// Byte arrays must hold exactly 4 elements when marshalled, or the layout no longer
        /// matches.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] nDotSetHdr;

        public ushort nDotSetVers;
        public ushort nDotSetSize;
        public byte nDotSetNum;
        public byte nDotSetCksum;
    }

    /// <summary> Used to represent the memory's SmartSetHeaderPrefix struct </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SmartSetHeaderPrefix
    {
        public ushort nSSHdr;
        public ushort nSSVers;
        public ushort nSSSize;
        public ushort nSSNum;
    }

    /// <summary> Used to represent the memory's MaintenanceHeader struct </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MaintenanceHeader
    {
        public ushort nMTHdr;
        public ushort nMTVers;
        public ushort nMTSize;
        public byte nMTNum;
        public byte nMTCksum;
    }

    /// <summary> Defines the overall structure of the RenritiaConfigurationFile </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RenritiaConfigurationFileHeader
    {
        /// <summary>
        /// Each ByValArray needs an array of exactly its SizeConst when marshalled back to bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] dotset;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public byte[] FileName;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] padbytes1;

        public ushort DotSetFormatVersionBytes;
        public ushort FileHeaderSize;
        public byte FileType;
        public byte FileHeaderCheckSum;
        public byte UnitModelType;
        public byte padByte2;

        // offset in bytes for start of this data structure
        public int nDotSetOffset1;

        public ushort nDotSetSize;
        public byte nDotSetCheckSum;
        public byte padbyte3;

        // offset in bytes for start of this data structure
        public int nMaintOffset1;

        public ushort nMaintSize;
        public byte nMaintCheckSum;
        public byte padbyte4;

        // offset in bytes for start of this data structure
        public int nIntellOffset1;

        public ushort nIntellSize;
        public byte nIntellCheckSum;
        public byte padbyte5;

        public ushort nMiscSize;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] appName;

        public byte nullTerminatedString;
        public byte numberOfBytesInBuildVersion;
        public byte majorVersion;
        public byte minorVersion;
        public byte buildVersion;
        public byte revision1;
        public byte revision2;

        public byte setFileCreatedMode;

        public byte nMiscCheckSum;
    }
}
