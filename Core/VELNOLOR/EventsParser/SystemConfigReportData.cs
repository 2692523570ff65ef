/*
 * Holds static lookup tables that describe the layouts of several system configuration report
 * records, field by field: functional parameters, configuration parameters, AAX input/output data
 * and an IO dump header. Each table is a List of RecordDataParam built by a private Initialize
 * method and exposed through an internal property. The property builds the list on first read, and
 * builds it again whenever the stored list is null or empty. Many entries carry a byte-to-label
 * dictionary that turns a raw code into display text. The functional table also has a companion
 * dictionary of lockout name lists, keyed by the positions of the lockout bytes. The tables do not
 * read each other, so they can be used in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// Every member is static. The class keeps no per-instance state, and each property caches its
    /// table in a private static field for the life of the process.
    /// </summary>
    public class SystemConfigReportData
    {
        #region Functional Parameter Data

        /// <summary>
        /// Backing cache for FunctionalRecordDataParams. It stays null until the property is first
        /// read.
        /// </summary>
        private static List<RecordDataParam> mFunctionalRecordDataParams;

        /// <summary>
        /// Backing cache for FunctionalLockoutData. Once built, it holds exactly the keys 8, 9, 10
        /// and 11.
        /// </summary>
        private static Dictionary<int, string> mFunctionalLockoutData;
        
        /// <summary>
        /// Returns the cached functional layout, building it first if needed. The test is null or
        /// Count &lt;= 0, so if a caller clears the returned list, the next read rebuilds a fresh
        /// list into the field. References taken before that rebuild still point at the cleared
        /// list.
        /// </summary>
        internal static List<RecordDataParam> FunctionalRecordDataParams
        {
            get
            {
                // A List count can't be negative, so <= 0 acts as == 0 here. An empty cache
                // triggers a rebuild instead of being handed back as an empty table.
                if (mFunctionalRecordDataParams == null || mFunctionalRecordDataParams.Count <= 0)
                {
                    // The Initialize method assigns a brand-new list to the field instead of
                    // appending to the old one. Repeated rebuilds therefore never duplicate
                    // entries.
                    InitializeFunctionalRecordDataParams();
                }
                // Returns whatever the field holds after the check, so a caller always receives a
                // populated list from this getter.
                return mFunctionalRecordDataParams;
            }
        }

        /// <summary>
        /// Returns the lockout name lists. It uses the same pattern as the parameter lists: the
        /// dictionary is rebuilt when the cached one is null or has no keys.
        /// </summary>
        internal static Dictionary<int, string> FunctionalLockoutData
        {
            get
            {
                // Uses == 0 where the other getters use <= 0. For a count the two are equivalent,
                // so both empty and missing dictionaries lead to a rebuild.
                if (mFunctionalLockoutData == null || mFunctionalLockoutData.Count == 0)
                {
                    InitializeFunctionalLockoutData();
                }
                return mFunctionalLockoutData;
            }
        }

        /// <summary>
        /// Builds the four lockout entries. Each key equals the third constructor argument of one
        /// "Func Param Lockout" entry in FunctionalRecordDataParams: 8, 9, 10 and 11 for lockouts 1
        /// to 4. Each value is one comma-separated string, not a collection, so anything needing
        /// the individual names has to split it on commas.
        /// </summary>
        static void InitializeFunctionalLockoutData()
        {
            // A new dictionary is created on every rebuild, so the Add calls below never meet an
            // existing key. Add would throw on a duplicate, which this ordering avoids.
            mFunctionalLockoutData = new Dictionary<int, string>();

            // Eight names, in the same order as the first eight entries of the functional list
            // (third arguments 0 to 7), from "Control Probe" to "Pretrip Type".
            mFunctionalLockoutData.Add(8, "Control Probe,Temperature Units,Pressure Units,Date Format,Language Selection,Display Auto Dim,Display Brightness,Pretrip Type");

            // Continues in list order after the four lockout entries and leaves out the two "SPARE
            // FP BYTE" entries. That is why "Run Mode" is followed directly by "Manual Mode Max
            // Runtime".
            mFunctionalLockoutData.Add(9, "Alarm Description,Run Mode,Manual Mode Max Runtime,Manual Mode Max Runtime Enable,Outlet Enable,Auto Timer Start Enabled,Auto Start Timer 1 Activate Day,Auto Start Timer 2 Activate Day");

            // Eight more names in list order. It runs from "Temp Start Enabled" through "Hour
            // Format" and ends with the first two four-byte Float entries.
            mFunctionalLockoutData.Add(10, "Temp Start Enabled,Auto Temp Start Trigger,Auto Temp Start Duration,Auto Battery Monitor Enabled,Battery Monitor Trigger,Hour Format,Auto Start Timer 1 Activate Time,Auto Start Timer 1 Duration");

            // Only five names here: the remaining Float entries, from "Auto Start Timer 1
            // Setpoint" through "Comfort Monitor Max Duration". The names are spelled exactly as
            // the Name arguments in FunctionalRecordDataParams. Renaming a parameter in one place
            // but not the other leaves the two tables out of step.
            mFunctionalLockoutData.Add(11, "Auto Start Timer 1 Setpoint,Auto Start Timer 2 Activate Time,Auto Start Timer 2 Duration,Auto Start Timer 2 Setpoint,Comfort Monitor Max Duration");
        }

        /// <summary>
        /// Builds the functional parameter layout. The third argument starts at 0, and each entry's
        /// third argument equals the previous one plus the previous fourth argument. Single-byte
        /// entries fill 0 to 27, then the Float entries follow at 28, 32, 36 and so on up to 52,
        /// each four apart. Inserting or resizing an entry in the middle means shifting every later
        /// third argument by the same amount.
        /// </summary>
        static void InitializeFunctionalRecordDataParams()
        {
            // Shared by both auto start timer "Activate Day" entries. Key 0 stands for every day,
            // and keys 1 to 7 run Sunday through Saturday in order.
            var daysOfWeekDropDown = new Dictionary<byte, string>()
            {
                { 0 , "Every Day" },
                { 1 , "Sunday" },
                { 2 , "Monday" },
                { 3 , "Tuesday" },
                { 4 , "Wednesday" },
                { 5 , "Thursday" },
                { 6 , "Friday" },
                { 7 , "Saturday" }
            };

            // Filled with 26 entries that map a raw byte to a signed temperature label. Only "Auto
            // Temp Start Trigger" uses it.
            var factorySetpointRange = new Dictionary<byte, string>();
            // Label value for key 0. It rises in step with the key, so each label is always the
            // key minus 20.
            int min = -20;
            // The inclusive bound gives i = 0 through 25, which is 26 keys. For example, i = 0
            // gives "-20", i = 3 gives "-17", i = 20 gives "0" and i = 25 gives "5".
            for (int i = 0; i <= (25); ++i)
            {
                // Casting i to byte loses nothing, because i never goes above 25. Each key is
                // added once, so Add never meets a duplicate.
                factorySetpointRange.Add((byte)i, min.ToString());
                // Incremented after the Add, so the first label is the starting value -20, not
                // -19.
                ++min;
            }

            // Entries with a value dictionary have fixed labels for their raw codes. Entries
            // without one, such as "Display Brightness", "Manual Mode Max Runtime" or the four
            // lockout bytes, carry no label map. The first numbers run 1 to 28, then 30 to 36.
            // Every entry except "Control Probe" passes an explicit displayOrder. isSpare is set
            // on "Pretrip Type" as well as on the two spare bytes.
            mFunctionalRecordDataParams = new List<RecordDataParam>()
            {
                // Byte 2
                new RecordDataParam(1, "Control Probe", 0, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "CABIN" },
                        { 1 , "RAT" },
                        { 2 , "SAT" }
                    }),
                new RecordDataParam(2, "Temperature Units", 1, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "Fahrenheit" },
                        { 1 , "Celsius" }
                    }, displayOrder : 1),
                new RecordDataParam(3, "Pressure Units", 2, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "English" },
                        { 1 , "Metric" }
                    }, displayOrder : 2),
                new RecordDataParam(4, "Date Format", 3, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "MMDDYYYY" },
                        { 1 , "DDMMYYYY" }
                    }, displayOrder : 3),
                new RecordDataParam(5, "Language Selection", 4, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "English" },
                        { 1 , "Spanish" },
                        { 2 , "French" },
                        { 3 , "Portuguese" },
                        { 4 , "Chinese" }
                    }, displayOrder : 4),
                new RecordDataParam(6, "Display Auto Dim", 5, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "No" },
                        { 1 , "Yes" }
                    }, displayOrder : 5),
                new RecordDataParam(7, "Display Brightness", 6, 1, ParamValueType.Byte, displayOrder : 6),
                new RecordDataParam(8, "Pretrip Type", 7, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "Short" },
                        { 1 , "Long" }
                    }, isSpare : true, displayOrder : 7),
                
                // Byte 3
                new RecordDataParam(9, "Func Param Lockout 1", 8, 1, ParamValueType.Byte, displayOrder : 8),

                // Byte 4
                new RecordDataParam(10, "Func Param Lockout 2", 9, 1, ParamValueType.Byte, displayOrder : 9),
                
                // Byte 5
                new RecordDataParam(11, "Func Param Lockout 3", 10, 1, ParamValueType.Byte, displayOrder : 10),
                
                // Byte 6
                new RecordDataParam(12, "Func Param Lockout 4", 11, 1, ParamValueType.Byte, displayOrder : 11),

                // Byte 7
                new RecordDataParam(13, "Alarm Description", 12, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "Don't show description" },
                        { 1 , "Show description" }
                    }, displayOrder : 12),
                new RecordDataParam(14, "Run Mode", 13, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "Run Mode OFF" },
                        { 1 , "Run Mode MANUAL COOL" },
                        { 2 , "Run Mode MANUAL HEAT" },
                        { 3 , "Run Mode MANUAL FAN ONLY" },
                        { 4 , "Run Mode COMFORT MONITOR" }
                    }, displayOrder : 13),
                // Byte 8
                new RecordDataParam(15, "SPARE FP BYTE 1", 14, 1, ParamValueType.Byte , isSpare : true, displayOrder : 14),
                // Byte 9
                new RecordDataParam(16, "SPARE FP BYTE 2", 15, 1, ParamValueType.Byte , isSpare : true, displayOrder : 15),
                // Byte 10
                new RecordDataParam(17, "Manual Mode Max Runtime", 16, 1, ParamValueType.Byte, displayOrder : 16),
                // Byte 11
                new RecordDataParam(18, "Manual Mode Max Runtime Enable", 17, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "No" },
                        { 1 , "Yes" }
                    }, displayOrder : 17),
                // Byte 12
                new RecordDataParam(19, "Outlet Enable", 18, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "No" },
                        { 1 , "Yes" }
                    }, displayOrder : 18),
                // Byte 13
                new RecordDataParam(20, "Auto Timer Start Enabled", 19, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "No" },
                        { 1 , "Yes" }
                    }, displayOrder : 19),
                // Byte 14
                new RecordDataParam(21, "Auto Start Timer 1 Activate Day", 20, 1, ParamValueType.Byte,
                    daysOfWeekDropDown, displayOrder : 20),
                // Byte 15
                new RecordDataParam(22, "Auto Start Timer 2 Activate Day", 21, 1, ParamValueType.Byte,
                    daysOfWeekDropDown, displayOrder : 21),
                // Byte 16
                new RecordDataParam(23, "Temp Start Enabled", 22, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "No" },
                        { 1 , "Yes" }
                    }, displayOrder : 22),
                // Byte 17
                new RecordDataParam(24, "Auto Temp Start Trigger", 23, 1, ParamValueType.Byte,
                    factorySetpointRange, UnitType : Renritia.Common.ParameterUnitType.Temperature, displayOrder : 23),
                // Byte 18
                new RecordDataParam(25, "Auto Temp Start Duration", 24, 1, ParamValueType.Byte,
                    UnitType : Renritia.Common.ParameterUnitType.Time, displayOrder : 24),
                //Byte 19
                new RecordDataParam(26, "Auto Battery Monitor Enabled", 25, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "No" },
                        { 1 , "Yes" }
                    }, displayOrder : 25),
                //Byte 20
                new RecordDataParam(27, "Battery Monitor Trigger", 26, 1, ParamValueType.Byte, displayOrder : 26),
                //Byte 21
                new RecordDataParam(28, "Hour Format", 27, 1, ParamValueType.Byte,
                    new Dictionary<byte, string>()
                    {
                        { 0 , "24 Hour Time Format" },
                        { 1 , "12 Hour  Time Format" }
                    }, displayOrder : 27),
                // Byte 22 - 25
                new RecordDataParam(30, "Auto Start Timer 1 Activate Time", 28, 4,
                    ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Time, displayOrder : 29),
                // Byte 26-29
                new RecordDataParam(31, "Auto Start Timer 1 Duration", 32, 4, ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Time, displayOrder : 30),
                // Byte 30-33
                new RecordDataParam(32, "Auto Start Timer 1 Setpoint", 36, 4, ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature, displayOrder : 31),
                // Byte 34-37
                new RecordDataParam(33, "Auto Start Timer 2 Activate Time", 40, 4,
                    ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Time, displayOrder : 32),
                // Byte 38-41
                new RecordDataParam(34, "Auto Start Timer 2 Duration", 44, 4, ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Time, displayOrder : 33),
                // Byte 42 - 45
                new RecordDataParam(35, "Auto Start Timer 2 Setpoint", 48, 4, ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature, displayOrder : 34),
                // Byte 46 - 49
                new RecordDataParam(36, "Comfort Monitor Max Duration", 52, 4, ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Time, displayOrder : 35),
            };
        }
        #endregion
        #region Configuration Parameter Data

        /// <summary>
        /// Backing cache for ConfigurationRecordDataParams. It stays null until first read.
        /// </summary>
        private static List<RecordDataParam> mConfigurationRecordDataParams;

        /// <summary>
        /// Returns the configuration layout. It is rebuilt into the field whenever the cached list
        /// is null or empty, so clearing the returned list forces a fresh build on the next read.
        /// </summary>
        internal static List<RecordDataParam> ConfigurationRecordDataParams
        {
            get
            {
                if (mConfigurationRecordDataParams == null || mConfigurationRecordDataParams.Count <= 0)
                {
                    // Assigns a new list instead of adding to the old one. A rebuild therefore
                    // yields the same entries exactly once.
                    InitializeConfigurationRecordDataParams();
                }
                return mConfigurationRecordDataParams;
            }
        }

        /// <summary>
        /// Builds the configuration layout. It starts with five pairs, each a three-byte hours
        /// value followed by a one-byte meter configuration, at 0–3, 4–7, 8–11, 12–15 and 16–19.
        /// Three more three-byte meter reset values follow, each padded by a one-byte "Unused"
        /// entry, up to 32. Then come sixteen one-byte settings at 32 to 47, four-byte Float
        /// settings from 48, and a final single byte.
        /// </summary>
        static void InitializeConfigurationRecordDataParams()
        {
            // Nine meter sources, codes 0 to 8, shared by all five "PMn Configuration" entries.
            // Code 0 is "Off", and the other codes name what the meter counts.
            var parameterMeter = new Dictionary<byte, string>()
            {
                { 0 , "Off" },
                { 1 , "Engine Hours" },
                { 2 , "Switch On Hours" },
                { 3 , "Stand By Hours" },
                { 4 , "Clutch Cycles" },
                { 5 , "Start Cycles" },
                { 6 , "High Speed Hours" },
                { 7 , "Compressor Run Hours" },
                { 8 , "Maintenance Days" }
            };

            // Two-value map reused by most of the one-byte settings between "Additional Data" and
            // "Raditor Fan Installed". 0 is No and 1 is Yes.
            var noYes = new Dictionary<byte, string>()
            {
                { 0 , "No" },
                { 1 , "Yes" }
            };

            // Like noYes, but adds code 2 for "Dual Heat". Only "FFH Installed" uses it.
            var FFHType = new Dictionary<byte, string>() {
                { 0 , "No" },
                { 1 , "Yes" },
                { 2 , "Dual Heat" }
            };

            // displayOrder 255 goes to every meter reset/configuration entry and every "Unused"
            // entry, including the one at 47. The settings from "Additional Data" onward take 0 to
            // 20 in list order. UnitType is set only on some Float entries: the two setpoints and
            // the two start-stop restart values.
            mConfigurationRecordDataParams = new List<RecordDataParam>()
            {
                new RecordDataParam(1, "PM1 Reset Value", 0, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(2, "PM1 Configuration", 3, 1, ParamValueType.Byte, parameterMeter, displayOrder : 255),
                new RecordDataParam(3, "PM2 Reset Value", 4, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(4, "PM2 Configuration", 7, 1, ParamValueType.Byte, parameterMeter, displayOrder : 255),
                new RecordDataParam(5, "PM3 Reset Value", 8, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(6, "PM3 Configuration", 11, 1, ParamValueType.Byte, parameterMeter, displayOrder : 255),
                new RecordDataParam(7, "PM4 Reset Value", 12, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(8, "PM4 Configuration", 15, 1, ParamValueType.Byte, parameterMeter, displayOrder : 255),
                new RecordDataParam(9, "PM5 Reset Value", 16, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(10, "PM5 Configuration", 19, 1, ParamValueType.Byte, parameterMeter, displayOrder : 255),
                new RecordDataParam(11, "Diesel Engine Meter Reset Value", 20, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(12, "Unused", 23, 1, ParamValueType.Byte, isSpare : true, displayOrder : 255),
                new RecordDataParam(13, "Electric Meter Reset Value", 24, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(14, "Unused", 27, 1, ParamValueType.Byte, isSpare : true, displayOrder : 255),
                new RecordDataParam(15, "Switch On Meter Reset Value", 28, 3, ParamValueType.Three_Byte_Hours, displayOrder : 255),
                new RecordDataParam(16, "Unused", 31, 1, ParamValueType.Byte, isSpare : true, displayOrder : 255),

                new RecordDataParam(17, "Additional Data", 32, 1, ParamValueType.Byte, noYes, displayOrder : 0),
                new RecordDataParam(18, "Protect Data With Pin", 33, 1, ParamValueType.Byte, noYes, displayOrder : 1),
                new RecordDataParam(19, "Compressor Alarm Shutdown", 34, 1, ParamValueType.Byte, noYes, displayOrder : 2),
                new RecordDataParam(20, "Engine Oil Pressure Shutdown", 35, 1, ParamValueType.Byte, noYes, displayOrder : 3),
                new RecordDataParam(21, "High Engine Temp Shutdown", 36, 1, ParamValueType.Byte, noYes, displayOrder : 4),
                new RecordDataParam(22, "Coolant Temp Sensor Alarm Shutdown", 37, 1, ParamValueType.Byte, noYes, displayOrder : 5),
                new RecordDataParam(23, "Engine Interlock Installed", 38, 1, ParamValueType.Byte, noYes, displayOrder : 6),
                new RecordDataParam(24, "DPF Installed", 39, 1, ParamValueType.Byte, noYes, displayOrder : 7),
                new RecordDataParam(25, "Block Heater Installed", 40, 1, ParamValueType.Byte, noYes, displayOrder : 8),
                new RecordDataParam(26, "FFH Installed", 41, 1, ParamValueType.Byte, FFHType, displayOrder : 9),
                new RecordDataParam(27, "Auto Temp Start Configured", 42, 1, ParamValueType.Byte, noYes, displayOrder : 10),
                new RecordDataParam(28, "Auto Timer1 Start Configured", 43, 1, ParamValueType.Byte, noYes, displayOrder : 11),
                new RecordDataParam(29, "Auto Timer2 Start Configured", 44, 1, ParamValueType.Byte, noYes, displayOrder : 12),
                new RecordDataParam(30, "Battery Monitor Configured", 45, 1, ParamValueType.Byte, noYes, displayOrder : 13),
                new RecordDataParam(31, "Raditor Fan Installed", 46, 1, ParamValueType.Byte, noYes, displayOrder : 14),
                new RecordDataParam(32, "Unused", 47, 1, ParamValueType.Byte, isSpare : true, displayOrder : 255),
                new RecordDataParam(33, "Minimum Setpoint", 48, 4, ParamValueType.Float, UnitType : Renritia.Common.ParameterUnitType.Temperature, displayOrder : 15),
                new RecordDataParam(34, "Maximum Setpoint", 52, 4, ParamValueType.Float, UnitType : Renritia.Common.ParameterUnitType.Temperature, displayOrder : 16),
                new RecordDataParam(35, "Technician Pin Code", 56, 4, ParamValueType.Float, displayOrder : 17),
                new RecordDataParam(36, "Voltage For Start-Stop Restart", 56, 4, ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Voltage, displayOrder : 18),
                new RecordDataParam(37, "Engine Coolant Restart Value for Start Stop", 60, 4, ParamValueType.Float,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature, displayOrder : 19),
                new RecordDataParam(38, "Outlet Max Run Hour ", 64, 1, ParamValueType.Byte, displayOrder : 20),
            };
        }
        #endregion

        #region AAX Data
        /// <summary>
        /// Backing cache for AAXDataParams. It stays null until first read.
        /// </summary>
        private static List<RecordDataParam> mAAXDataParams;

        /// <summary>
        /// Returns the AAX layout, rebuilding it whenever the cached list is null or empty.
        /// Rebuilds replace the field rather than extending it.
        /// </summary>
        internal static List<RecordDataParam> AAXDataParams
        {
            get
            {
                if (mAAXDataParams == null || mAAXDataParams.Count <= 0)
                {
                    InitializeAAXRecordDataParams();
                }
                return mAAXDataParams;
            }
        }

        /// <summary>
        /// Builds one list holding four groups of I/O points, told apart only by IODumpType: 27
        /// analog inputs, 3 analog outputs, 18 discrete inputs and 21 discrete outputs. Each group
        /// restarts its first number at 1 and its displayOrder at 0. So the pair of IODumpType and
        /// first number picks out one entry, while the first number alone matches up to four.
        /// </summary>
        static void InitializeAAXRecordDataParams()
        {
            // Analog-input third arguments run from 2 to 28, one per entry, each with a fourth
            // argument of 2 and Two_Bytes_Float. Analog outputs use 0, 2 and 4 with two-byte
            // Two_byte_Int values. Discrete points count up from 0, one byte each. DisplayName
            // holds a short tag. It is the only thing telling apart the two "Fuel Solenoid"
            // entries (FSP, FSH) and the two "FFH Setpoint Enable" entries (FFSE, FFSE2).
            mAAXDataParams = new List<RecordDataParam>()
            {
                // Byte 2-3
                new RecordDataParam(1, "Cabin Air Temperature", 2, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 0,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "CAT"),
                // Byte 4-5
                new RecordDataParam(2, "Evaporator Outlet Temperature",
                    3, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 1,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "EVOT"),
                // Byte 6-7
                new RecordDataParam(3, "Heater Temp", 4, 2, ParamValueType.Two_Bytes_Float,
                    isSpare : true, displayOrder : 2,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "HT"),
                // Byte 8-9
                new RecordDataParam(4, "Ambient Air Temperature", 5, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 3,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "AAT"),
                // Byte 10-11
                new RecordDataParam(5, "Return Air Temperature", 6, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 4,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "RAT"),
                // Byte 12-13
                new RecordDataParam(6, "Supply Air Temperature", 7, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 5,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "SAT"),
                // Byte 14-15
                new RecordDataParam(7, "Compressor Suction Temperature", 8, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 6,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "CST"),
                // Byte 16-17
                new RecordDataParam(8, "Compressor Discharge Temperature", 9, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 7,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "CDT"),
                // Byte 18-19
                new RecordDataParam(9, "Compressor Suction Pressure", 10, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 8,
                    UnitType : Renritia.Common.ParameterUnitType.Pressure,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "CSP"),
                // Byte 20-21
                new RecordDataParam(10, "Compressor Discharge Pressure", 11, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 9,
                    UnitType : Renritia.Common.ParameterUnitType.Pressure,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "CDP"),
                // Byte 22-23
                new RecordDataParam(11, "Battery Voltage", 12, 2, ParamValueType.Two_Bytes_Float,
                    UnitType : Renritia.Common.ParameterUnitType.Voltage, displayOrder : 10,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "BTYV"),
                // Byte 24-25
                new RecordDataParam(12, "AC Voltage", 13, 2, ParamValueType.Two_Bytes_Float,
                    UnitType : Renritia.Common.ParameterUnitType.Voltage, displayOrder : 11,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "ACV"),
                // Byte 26-27
                new RecordDataParam(13, "AC Frequency", 14, 2, ParamValueType.Two_Bytes_Float,
                    UnitType : Renritia.Common.ParameterUnitType.Frequency, displayOrder : 12,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "ACF"),
                // Byte 28-29
                new RecordDataParam(14, "Engine Coolant Temperature", 15, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 13,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "ENCT"),
                // Byte 30-31
                new RecordDataParam(15, "Sensor Power Input Board 1", 16, 2, ParamValueType.Two_Bytes_Float,
                    UnitType : Renritia.Common.ParameterUnitType.Voltage, displayOrder : 14,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "SPCCU"),
                // Byte 32-33
                new RecordDataParam(16, "Board Temp on CCU", 17, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 15,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "BTCCU"),
                // Byte 34-35
                new RecordDataParam(17, "Board Temp on VELNOLOR", 18, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 16,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "BTAPU"),
                // Byte 36-37
                new RecordDataParam(18, "FFH Setpont1 Volts", 19, 2, ParamValueType.Two_Bytes_Float,
                    UnitType : Renritia.Common.ParameterUnitType.Voltage, displayOrder : 17,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "FFHV1"),
                // Byte 38-39
                new RecordDataParam(19, "FFH Diag Code", 20, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 18,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "FFHD"),
                // Byte 40-41
                new RecordDataParam(20, "DPF Exhaust Temperature", 21, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 19,
                    UnitType : Renritia.Common.ParameterUnitType.Temperature,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "DPFT"),
                // Byte 42-43
                new RecordDataParam(21, "DPF Exhaust Pressure", 22, 2, ParamValueType.Two_Bytes_Float,
                    displayOrder : 20,
                    UnitType : Renritia.Common.ParameterUnitType.Pressure,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "DPFP"),
                // Byte 44-45
                new RecordDataParam(22, "Spare1", 23, 2, ParamValueType.Two_Bytes_Float, isSpare : true, displayOrder : 21,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "SPARE"),
                // Byte 46-47
                new RecordDataParam(23, "Spare2", 24, 2, ParamValueType.Two_Bytes_Float, isSpare : true, displayOrder : 22,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "SPARE"),
                // Byte 48-49
                new RecordDataParam(24, "Spare3", 25, 2, ParamValueType.Two_Bytes_Float, isSpare : true, displayOrder : 23,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "SPARE"),
                // Byte 50-51
                new RecordDataParam(25, "Spare4", 26, 2, ParamValueType.Two_Bytes_Float, isSpare : true, displayOrder : 24,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "SPARE"),
                // Byte 52-53
                new RecordDataParam(26, "Spare5", 27, 2, ParamValueType.Two_Bytes_Float, isSpare : true, displayOrder : 25,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "SPARE"),
                // Byte 54-55
                new RecordDataParam(27, "FFH Setpont2 Volts", 28, 2, ParamValueType.Two_Bytes_Float,
                    UnitType : Renritia.Common.ParameterUnitType.Voltage, displayOrder : 26,
                    IODumpType : Renritia.Common.IODumpType.AnalogInputType, DisplayName : "FFHV2"),

                new RecordDataParam(1, "Evap Fan Speed", 0, 2, ParamValueType.Two_byte_Int, displayOrder : 0,
                    IODumpType : Renritia.Common.IODumpType.AnalogOutputType, DisplayName : "EFS"),
                new RecordDataParam(2, "FFH Setpoint PWM", 2, 2, ParamValueType.Two_byte_Int, displayOrder : 1,
                    IODumpType : Renritia.Common.IODumpType.AnalogOutputType, DisplayName : "FFSP"),
                new RecordDataParam(3, "FFH CAB Temp PWM", 4, 2, ParamValueType.Two_byte_Int, displayOrder : 2,
                    IODumpType : Renritia.Common.IODumpType.AnalogOutputType, DisplayName : "FFCT"),

                new RecordDataParam(1, "Start Stop Switch", 0, 1, ParamValueType.Byte, displayOrder : 0,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "SSS"),
                new RecordDataParam(2, "Compressure Pressure Switch", 1, 1, ParamValueType.Byte, displayOrder : 1,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "CPS"),
                new RecordDataParam(3, "Oil Pressure Switch", 2, 1, ParamValueType.Byte, displayOrder : 2,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "ENOPS"),
                new RecordDataParam(4, "Engine Interlock", 3, 1, ParamValueType.Byte, displayOrder : 3,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "EILK"),
                new RecordDataParam(5, "Alternator Feedback", 4, 1, ParamValueType.Byte, displayOrder : 4,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBALT"),
                new RecordDataParam(6, "SPARE", 5, 1, ParamValueType.Byte, isSpare : true, displayOrder : 5,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "SPARE"),
                new RecordDataParam(7, "Pretrip Switch", 6, 1, ParamValueType.Byte, displayOrder : 6,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "PTS"),
                new RecordDataParam(8, "FFH Fault Input", 7, 1, ParamValueType.Byte, displayOrder : 7,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FFHI"),
                new RecordDataParam(9, "CB1 Feedback", 8, 1, ParamValueType.Byte, displayOrder : 8,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBCB1"),
                new RecordDataParam(10, "CB2 Feedback", 9, 1, ParamValueType.Byte, displayOrder : 9,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBCB2"),
                new RecordDataParam(11, "CB3 Feedback", 10, 1, ParamValueType.Byte, displayOrder : 10,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBCB3"),
                new RecordDataParam(12, "Compressor Feedback", 11, 1, ParamValueType.Byte, displayOrder : 11,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBCP"),
                new RecordDataParam(13, "Outlet Feedback", 12, 1, ParamValueType.Byte, displayOrder : 12,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBO"),
                new RecordDataParam(14, "Heater1 Feedback", 13, 1, ParamValueType.Byte, displayOrder : 13,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBH1"),
                new RecordDataParam(15, "Heater2 Feedback", 14, 1, ParamValueType.Byte, displayOrder : 14,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBH2"),
                new RecordDataParam(16, "Block Heat Feedback", 15, 1, ParamValueType.Byte, displayOrder : 15,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBBH"),
                new RecordDataParam(17, "Evaporator Fuse Feedback", 16, 1, ParamValueType.Byte, displayOrder : 16,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBEF"),
                new RecordDataParam(18, "Evaporator Fan Feedback", 17, 1, ParamValueType.Byte, displayOrder : 17,
                    IODumpType : Renritia.Common.IODumpType.DiscreteInputType, DisplayName : "FBE"),

                new RecordDataParam(1, "Pre Start Circuit", 0, 1, ParamValueType.Byte, displayOrder : 0,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "B"),
                new RecordDataParam(2, "Glow Plug Circuit", 1, 1, ParamValueType.Byte, displayOrder : 1,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "GPR"),
                 new RecordDataParam(3, "Starter Circuit", 2, 1, ParamValueType.Byte, displayOrder : 2,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "SSR"),
                new RecordDataParam(4, "Fuel Solenoid", 3, 1, ParamValueType.Byte, displayOrder : 3,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "FSP"),
                new RecordDataParam(5, "Fuel Solenoid", 4, 1, ParamValueType.Byte, displayOrder : 4,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "FSH"),
                new RecordDataParam(6, "Radiator Fan", 5, 1, ParamValueType.Byte, displayOrder : 5,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "RF"),
                new RecordDataParam(7, "Alternator Enable", 6, 1, ParamValueType.Byte, displayOrder : 6,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "ALT"),
                new RecordDataParam(8, "Compressor Motor Contactor", 7, 1, ParamValueType.Byte, displayOrder : 7,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "CCON"),
                new RecordDataParam(9, "Heater 1", 8, 1, ParamValueType.Byte, displayOrder : 8,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "H1"),
                new RecordDataParam(10, "Heater 2", 9, 1, ParamValueType.Byte, displayOrder : 9,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "H2"),
                new RecordDataParam(11, "Condenser Motor Contactor", 10, 1, ParamValueType.Byte, displayOrder : 10,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "CDCON"),
                new RecordDataParam(12, "Evap Speed1", 11, 1, ParamValueType.Byte, displayOrder : 11,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "ES1"),
                new RecordDataParam(13, "Evap Speed2", 12, 1, ParamValueType.Byte, displayOrder : 12,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "ES2"),
                new RecordDataParam(14, "Evap Speed3", 13, 1, ParamValueType.Byte, displayOrder : 13,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "ES3"),
                new RecordDataParam(15, "Evap Resistor", 14, 1, ParamValueType.Byte, displayOrder : 14,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "EFR"),
                new RecordDataParam(16, "Outlet", 15, 1, ParamValueType.Byte, displayOrder : 15,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "OTL"),
                new RecordDataParam(17, "Block Heater", 16, 1, ParamValueType.Byte, displayOrder : 16,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "BLK"),
                new RecordDataParam(18, "FFH Enable", 17, 1, ParamValueType.Byte, displayOrder : 17,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "FFHE"),
                new RecordDataParam(19, "FFH Setpoint Enable", 18, 1, ParamValueType.Byte, displayOrder : 18,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "FFSE"),
                new RecordDataParam(20, "FFH Setpoint Enable", 19, 1, ParamValueType.Byte, displayOrder : 19,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "FFSE2"),
                new RecordDataParam(21, "Fault Output", 20, 1, ParamValueType.Byte, displayOrder : 20,
                    IODumpType : Renritia.Common.IODumpType.DiscreteOutputType, DisplayName : "FO"),
            };
        }

        #endregion
        
        #region IODump Data

        /// <summary>
        /// Backing cache for IODump. It is used exactly like the other cache fields despite lacking
        /// their m prefix.
        /// </summary>
        private static List<RecordDataParam> iODump;

        /// <summary>
        /// Returns the IO dump header list, rebuilding it whenever the cached list is null or has
        /// no entries.
        /// </summary>
        internal static List<RecordDataParam> IODump
        {
            get
            {
                if (iODump == null || iODump.Count <= 0)
                {
                    InitializeIODumpList();
                }
                return iODump;
            }
        }

        /// <summary>
        /// Builds seventeen single-byte entries numbered 0 to 16. An "ID" entry comes first, then
        /// four groups of type, valid bits, bitmap and values. The groups run analog input, analog
        /// output, discrete input, discrete output, which matches the order of the codes in the
        /// type map. Every entry passes 0, 1, Byte and displayOrder 0, so entries differ only in
        /// first number, name and, for the four type entries, the value map.
        /// </summary>
        static void InitializeIODumpList()
        {
            // Maps type codes 0 to 3 to the four I/O kinds. It is shared by all four type entries
            // ("Type", "AOType", "DIType" and "DOType"), so a code such as 2 reads as "Discrete
            // input" in any of them.
            var analogInput = new Dictionary<byte, string>()
            {
                { 0 , "Analog input" },
                { 1 , "Analog output" },
                { 2 , "Discrete input" },
                { 3 , "Discrete output" }
            };

            // displayOrder is 0 for every entry here, so the first number, 0 to 16, is the only
            // value that sets these entries apart in order.
            iODump = new List<RecordDataParam>()
            {
                new RecordDataParam(0, "ID", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(1, "Type", 0, 1, ParamValueType.Byte, analogInput, displayOrder : 0),
                new RecordDataParam(2, "ValidBits", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(3, "BitMapAI", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(4, "Values", 0, 1, ParamValueType.Byte, displayOrder : 0),

                new RecordDataParam(5, "AOType", 0, 1, ParamValueType.Byte, analogInput, displayOrder : 0),
                new RecordDataParam(6, "AOValidBits", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(7, "BitMapAO", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(8, "AOValues", 0, 1, ParamValueType.Byte, displayOrder : 0),

                new RecordDataParam(9, "DIType", 0, 1, ParamValueType.Byte, analogInput, displayOrder : 0),
                new RecordDataParam(10, "DIValidBits", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(11, "BitMapDI", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(12, "DIValues", 0, 1, ParamValueType.Byte, displayOrder : 0),

                new RecordDataParam(13, "DOType", 0, 1, ParamValueType.Byte, analogInput, displayOrder : 0),
                new RecordDataParam(14, "DOValidBits", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(15, "BitMapDO", 0, 1, ParamValueType.Byte, displayOrder : 0),
                new RecordDataParam(16, "DOValues", 0, 1, ParamValueType.Byte, displayOrder : 0),
            };
        }

        #endregion
    }
}
