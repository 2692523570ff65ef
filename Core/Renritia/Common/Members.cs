using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Renritia.Common
{
    /// <summary>
    /// Application-wide settings (units, CAN adapter, program folder) and the struct marshalling
    /// used by the settings-file segments.
    /// </summary>
    public static class Members
    {
        /// <summary>
        /// The program's one folder setting: every program folder is Path.Combine(AppDataFolder, name).
        /// </summary>
        public static string AppDataFolder = @"C:\Northwind\AppData\VELNOLOR";

        public static Enumerations.Temperature TemperatureUnit { get; set; } = Enumerations.Temperature.CELSIUS;

        public static Enumerations.Pressure PressureUnit { get; set; } = Enumerations.Pressure.PSIG;

        public static Enumerations.Date DateUnit { get; set; } = Enumerations.Date.MMDDYYYY;

        /// <summary>
        /// The CAN adapter in use: Constants.CAN_KVASER ("KVASER") or Constants.CAN_PCAN ("PCAN_USB").
        /// </summary>
        public static string CANChannel { get; set; } = Constants.CAN_KVASER;

        /// <summary>
        /// True when the driver API of the named adapter ("KVASER" or "PCAN_USB") is loaded in the
        /// process.
        /// </summary>
        public static bool IsCANDriverDllFound(string canChannel)
        {
            string driverType = canChannel == Constants.CAN_KVASER ? "Kvaser.CanLib.Canlib"
                : canChannel == Constants.CAN_PCAN ? "Peak.Can.Basic.PCANBasic" : null;
            if (driverType == null)
            {
                return false;
            }

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetType(driverType, false) != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Marshalled size of a struct instance in bytes.
        /// </summary>
        public static int GetSize(object structure)
        {
            return Marshal.SizeOf(structure);
        }

        /// <summary>
        /// Reads a struct of the given type from the start of data (missing bytes read as zero).
        /// </summary>
        public static object Pack(byte[] data, Type structType)
        {
            byte[] buffer = new byte[Math.Max(Marshal.SizeOf(structType), data.Length)];
            Buffer.BlockCopy(data, 0, buffer, 0, data.Length);
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), structType);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Writes a struct instance out as its marshalled bytes.
        /// </summary>
        public static byte[] Unpack(object structure)
        {
            byte[] buffer = new byte[Marshal.SizeOf(structure)];
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }

            return buffer;
        }
    }
}
