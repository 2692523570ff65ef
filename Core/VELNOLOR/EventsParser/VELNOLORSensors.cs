/*
 * Holds a static list of 27 RecordDataParam entries describing sensor readings, numbered 0 to 26
 * in list order. Each entry is built with ParamValueType.Float and a unit type of temperature,
 * pressure, voltage or none. The Sensors property builds the list on first read and then hands the
 * same list to every later caller. Entries 21 to 25 have empty names.
 */
namespace VELNOLOR.EventsParser
{
    using System.Collections.Generic;
    using Renritia.Common;
    using Renritia.Common.Reports;

    internal class VELNOLORSensors
    {
        /// <summary>
        /// Backing store shared by all callers; it stays null until Sensors is first read.
        /// </summary>
        private static List<RecordDataParam> mSensors;
        internal static List<RecordDataParam> Sensors
        {
            get
            {
                // An empty list also counts as unbuilt, so if a caller clears the shared list, the
                // next read replaces it with a fresh one.
                if (VELNOLORSensors.mSensors == null || VELNOLORSensors.mSensors.Count <= 0)
                {
                    InitializeSensors();
                }

                // Returns the stored instance itself, so a change one caller makes to the list is
                // seen by every later caller.
                return VELNOLORSensors.mSensors;
            }
        }

        /// <summary>
        /// Each run assigns a new list rather than appending to the old one, so repeated calls
        /// never duplicate entries.
        /// </summary>
        private static void InitializeSensors()
        {
            // Each entry's list position equals its leading number, so Sensors[n] yields the entry
            // numbered n. Heater Temperature and the unnamed entries 21 to 25 pass true as the
            // seventh argument where the others pass false. Heater Temperature is also the only
            // temperature-named entry given ParameterUnitType.None.
            VELNOLORSensors.mSensors = new List<RecordDataParam> 
            { 
                new RecordDataParam (0, "Cabin Air Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (1, "Evap Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF,ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (2, "Heater Temperature", -1, 4, ParamValueType.Float, null, true, 0xFF,ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (3, "Ambient Air Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (4, "Return Air Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF,ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (5, "Supply Air Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF,ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (6, "Compressor Suction Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (7, "Compressor Discharge Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF,ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (8, "Compressor Suction Pressure", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Pressure, IODumpType.None, string.Empty, false),
                new RecordDataParam (9, "Compressor Discharge Pressure", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Pressure, IODumpType.None, string.Empty, false),
                new RecordDataParam (10, "Battery Voltage", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Voltage, IODumpType.None, string.Empty, false),
                new RecordDataParam (11, "AC Voltage", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Voltage, IODumpType.None, string.Empty, false),
                new RecordDataParam (12, "AC Frequency", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.None,IODumpType.None, string.Empty, false),
                new RecordDataParam (13, "Engine Coolant Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (14, "Sensor Power Input Board 1", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (15, "Board Temp on CCU", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (16, "Board Temp on VELNOLOR", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (17, "FFH Setpont1 Volts", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Voltage, IODumpType.None, string.Empty, false),
                new RecordDataParam (18, "FFH Diag Code", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (19, "DPF Exhaust Temperature", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Temperature, IODumpType.None, string.Empty, false),
                new RecordDataParam (20, "DPF Exhaust Pressure", -1, 4, ParamValueType.Float, null, false, 0xFF,ParameterUnitType.Pressure, IODumpType.None, string.Empty, false),
                new RecordDataParam (21, string.Empty, -1, 4, ParamValueType.Float, null, true,0xFF, ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (22, string.Empty, -1, 4, ParamValueType.Float, null, true,0xFF, ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (23, string.Empty, -1, 4, ParamValueType.Float, null, true,0xFF, ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (24, string.Empty, -1, 4, ParamValueType.Float, null, true,0xFF, ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (25, string.Empty, -1, 4, ParamValueType.Float, null, true,0xFF, ParameterUnitType.None, IODumpType.None, string.Empty, false),
                new RecordDataParam (26, "FFH Setpont2 Volts", -1, 4, ParamValueType.Float, null, false, 0xFF, ParameterUnitType.Voltage, IODumpType.None, string.Empty, false),
            };
        }
    }
}
