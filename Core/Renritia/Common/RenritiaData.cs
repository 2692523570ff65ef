/*
 * Declares the parameter category enum and a packed configuration file header. The header holds
 * two signature bytes, a file type, a model number, a version, four UInt16 offset fields and a
 * two-byte array, 16 bytes in all with Pack = 1.
 */
using System;
using System.Runtime.InteropServices;

namespace Renritia.Common
{
    public enum ConfigParameterCategory
    {
        Alarm_Settings=0,
        Engine_Settings,
        SetPoint_Settings,
        View_Preferences,
        START_STOP_Settings,
        Other_Settings
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ConfigurationFileHeader
    {
        public byte nSignature1;
        public byte nSignature2;
        public byte nFiletype;
        public byte nModelNumber;
        public UInt16 nVers;
        public UInt16 nSSOffset;
        public UInt16 nMTOffset;
        public UInt16 nDotSetOffset;
        public UInt16 nSS2Offset;

        /// <summary>
        /// SizeConst = 2 makes the marshalled array exactly two bytes; an array of another length
        /// makes marshalling the struct out throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] extra;
    }
}
