/*
 * Declares the shared alarm enums, a text-only disk usage record and a set of fixed-layout structs
 * for raw records. The raw records cover a chunk header, a time stamp, a description block, a
 * header and a sensor snapshot. Every struct marked Pack = 1 has no padding between fields, so its
 * byte layout follows declaration order exactly and must match the bytes it is marshalled from or
 * to.
 */
using System.Runtime.InteropServices;

namespace Renritia.Common
{
    /// <summary>
    /// Numbered 0 to 10 in declaration order; inserting a member renumbers every member after it.
    /// </summary>
    public enum AlarmCategory
    {
        SHUTDOWN_ALARMS = 0,
        ENGINE_ALARMS,
        WARNING_STATUS_ALARMS,
        ELECTRICAL_ALARMS,
        AC_ELECTRICAL_ALARMS,
        COMP_REFR_ALARMS,
        SENSOR_ALARMS,
        PRETRIP_ALARMS,
        MAINTENANCE_ALARMS,
        MICROPROCESSOR_ALARMS,
        DPF_ALARMS
    }

    /// <summary>
    /// InActive is 0 and the three severities rise from 1 to 3.
    /// </summary>
    public enum AlarmType
    {
        InActive = 0,
        Alert,
        NonCritical,
        Critical,
        /// <summary>
        /// These upper-case names are aliases holding the same values as Alert, NonCritical and
        /// Critical, so MONITOR_ALARM == Alert is true, and Enum.ToString on 1, 2 or 3 may return
        /// either name.
        /// </summary>
        MONITOR_ALARM = Alert, CAUTION_ALARM = NonCritical, SHUTDOWN_ALARM = Critical
    };
}

namespace Renritia.Common
{
    public struct DiskInfo
    {
        public string TotalSize;
        public string FreeSpace;
        public string DriveName;
        public string UsedSpace;
        public string VolumeLable;
    }
}

namespace Renritia.Common
{
    /// <summary>
    /// Two unsigned 16-bit fields with no padding, 4 bytes in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ChunkHeader
    {
        public ushort nHdr;
        public ushort nSize;
    };

    /// <summary>
    /// Six char fields packed back to back; reordering them changes which raw value lands in which
    /// field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DL_TIME
    {
        public char hour;
        public char minute;
        public char dayOfWeek;
        public char month;
        public char day;
        public char year;
    };
}

namespace Renritia.Common
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DL_DESCRIPTION
    {
        /// <summary>
        /// ByValArray with SizeConst fixes each embedded array's marshalled length (8, 6, 8 and 12
        /// elements here); Marshal throws when writing the struct out if an array's length does not
        /// match.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public char[] dataCorderSerial;

        public short dataCorderVersionNumber;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public char[] controllerSerial;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public char[] controllerVersionNumber;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public char[] TTserialNumber;

        public char changesToControllerSerial;

        public char changesToTTid;

        public short dataCorderSoftwareRevsion;

        public short dataCorderSoftwareRelease;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DL_DATACORDER_HEADER
    {
        public byte addr;
        public byte config;
        public byte logInterval;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] localSensorConfig;     // TYPE_NO_SENSOR, TYPE_VOLTAGE, TYPE_THERMISTOR, TYPE_SUPPLY_SENSOR, TYPE_RETURN_SENSOR

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] networkSensorConfig;   // TYPE_NO_SENSOR, TYPE_VOLTAGE, TYPE_THERMISTOR, TYPE_SUPPLY_SENSOR, TYPE_RETURN_SENSOR

        public byte localSensorLoggingType;
        public byte networkSensorLoggingType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] localSensorAlarms;     // This data is all encoded in bits

        public byte qualCommConfig;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] eventConfigMask;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DL_CURRENT_SENSORS
    {
        public float setpoint;
        public char localConfig;
        public char networkConfig;

        /// <summary>
        /// Eight local and eight network readings, each a 4-byte float.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] localSensors;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] networkSensors;

        public char localValidity;
        public char networkValidity;
    };
}
