/*
 * Supplies the byte sequences used to build CAN requests: fixed prefixes for model, serial number,
 * version and setting commands, and two tables mapping names to four-byte descriptors. One table
 * holds configuration and functional parameters, the other analog and digital ones.
 * GetParameterData is the entry point for the tables. It builds the needed table on first use,
 * looks the name up in upper case, copies the descriptor and sets its last byte for a read or a
 * write. The tables are static and shared by all callers, and their entries only leave this class
 * as copies.
 */
using System;
using System.Collections.Generic;

namespace Renritia.CANManager
{
    internal class CANMessageData
    {
        internal static readonly byte Data_Type_Selector_Index = 1;


        /// <summary>
        /// These arrays are readonly only as references; their contents are shared by every caller
        /// and are not copied, unlike the table entries handed out by GetParameterData.
        /// </summary>
        internal static readonly byte[] Read_SetPoint = new byte[] { 0x00 };
        internal static readonly byte[] Read_Model = new byte[] { 0x02, 0x00 };

        internal static readonly byte[] Read_Tractor_Serial_Number = new byte[] { 0x06, 0x00 };

        internal static readonly byte[] Read_Unit_Serial_Number = new byte[] { 0x07, 0x00 };

        internal static readonly byte[] Read_VELNOLOR_Module_Serial_Number = new byte[] { 0x08, 0x00 };

        internal static readonly byte[] Read_CCU_Module_Serial_Number = new byte[] { };

        internal static readonly byte[] Read_SW_Version = new byte[] { 0x04 };

        internal static readonly byte[] Read_Module_SW_Version = new byte[] { 0x01, 0x01, 0x00 };

        /// <summary>
        /// Each write prefix differs from its read counterpart only in the second byte, 0x01
        /// instead of 0x00 (compare Read_Model, Read_Tractor_Serial_Number and
        /// Read_Unit_Serial_Number).
        /// </summary>
        internal static readonly byte[] Write_Model = new byte[] { 0x02, 0x01 };

        internal static readonly byte[] Write_Tractor_Serial_Number = new byte[] { 0x06, 0x01 };
        internal static readonly byte[] Write_Unit_Serial_Number = new byte[] { 0x07, 0x01 };

        /// <summary>
        /// Same bytes as GetParameterData("BLOCK_HEATER_INSTALLED", true, true) returns: the table
        /// entry {01,00,08,00} with its last byte set to 0x01. The FFH field below matches the
        /// FFH_INSTALLED entry in the same way.
        /// </summary>
        internal static readonly byte[] Write_Block_Heater_Installed = new byte[] { 0x01, 0x00, 0x08, 0x01 };

        internal static readonly byte[] Write_FFH_Installed = new byte[] { 0x01, 0x00, 0x09, 0x01 };

        internal static readonly byte[] Write_Logging_Interval = new byte[] { 0x0D };

        /// <summary>
        /// Lookup tables built on first use by GetParameterData, which rebuilds a table that is
        /// null or empty before looking a name up; entries are never modified after being added.
        /// </summary>
        private static Dictionary<string, byte[]> analogDigitalParamData = null;
        private static Dictionary<string, byte[]> configFunctionalParams = null;

        /// <summary>
        /// Returns a fresh four-byte copy of the descriptor for parameterName, or null when the
        /// name is not in the chosen table. isConfig_functionalParamter picks the table and the
        /// other one is not searched, so a name from the wrong table returns null. Names match
        /// regardless of case because the key is upper-cased, and a null name throws
        /// NullReferenceException at ToUpper.
        /// </summary>
        internal static byte[] GetParameterData(string parameterName, bool isConfig_functionalParamter = false, bool isWriteAction = false)
        {
            byte[] paramData = null;

            if (isConfig_functionalParamter)
            {
                // Only the table selected by the flag is built; the analog table stays null until
                // the first non-config lookup.
                if (configFunctionalParams == null || configFunctionalParams.Count == 0)
                    configFunctionalParams = GetConfigFunctionalParameterData();

                //Match the incoming parameter name on the dictionary.
                if (configFunctionalParams.ContainsKey(parameterName.ToUpper()))
                {
                    //Found.
                    byte[] tempB = configFunctionalParams[parameterName.ToUpper()];
                    // Copying keeps the shared table intact when byte 3 is overwritten below;
                    // without it one write request would leave 0x01 in the table for every later
                    // read.
                    paramData = new byte[tempB.Length];
                    Array.Copy(tempB, paramData, tempB.Length);
                }
            }
            else
            {
                if (analogDigitalParamData == null || analogDigitalParamData.Count <= 0)
                    analogDigitalParamData = GetAnalog_DigitalParameterData();

                //Match the incoming parameter name on the dictionary.
                byte[] tempB;
                // TryGetValue gives the same result as the ContainsKey-then-index lookup above,
                // with a single lookup.
                if (analogDigitalParamData.TryGetValue(parameterName.ToUpper(), out tempB))
                {
                    paramData = new byte[tempB.Length];
                    Array.Copy(tempB, paramData, tempB.Length);
                }
            }

            // Both tables hold only four-byte entries, so index 3 is always in range here.
            if (paramData != null)
            {
                // Write: byte 3 becomes 0x01 whichever table was used.
                if (isWriteAction)
                    paramData[3] = 0x01;
                else
                {
                    // Read: byte 3 becomes 0x00, except for the two DPF names, which keep the
                    // stored 0x02 from the analog table. The comparison uses the name as passed,
                    // not upper-cased, so "dpf_exhaust_temp" still gets 0x00. Example:
                    // ("cab_temp") finds CAB_TEMP {00,02,00,02} and returns {00,02,00,00};
                    // ("CAB_TEMP", false, true) returns {00,02,00,01}.
                    if (parameterName != "DPF_EXHAUST_PRESS" && parameterName != "DPF_EXHAUST_TEMP")    //Not supported in CCU (touchscreen) side.
                        paramData[3] = 0x00;
                }
            }

            return paramData;
        }

        /// <summary>
        /// Every entry begins 0x01 and ends 0x00. The second byte groups entries (0x00, 0x01, 0x02,
        /// 0x04, 0x05) and the third byte is distinct within each group. Dictionary.Add throws
        /// ArgumentException on a repeated key, so a new name must not duplicate one already
        /// listed.
        /// </summary>
        private static Dictionary<string, byte[]> GetConfigFunctionalParameterData()
        {
            Dictionary<string, byte[]> parameterList = new Dictionary<string, byte[]>();

            parameterList.Add("CONTROL_PROBE", new byte[] { 0x01, 0x02, 0x00, 0x00 });
            parameterList.Add("TEMPERATURE_UNITS", new byte[] { 0x01, 0x02, 0x01, 0x00 });
            parameterList.Add("PRESSURE_UNITS", new byte[] { 0x01, 0x02, 0x02, 0x00 });
            parameterList.Add("DATE_FORMAT", new byte[] { 0x01, 0x02, 0x03, 0x00 });
            parameterList.Add("LANGUAGE_SELECTION", new byte[] { 0x01, 0x02, 0x04, 0x00 });
            parameterList.Add("DISPLAY_AUTO_DIM", new byte[] { 0x01, 0x02, 0x05, 0x00 });
            parameterList.Add("DISPLAY_BRIGHTNESS", new byte[] { 0x01, 0x02, 0x06, 0x00 });
            parameterList.Add("PRETRIP_TYPE", new byte[] { 0x01, 0x02, 0x07, 0x00 });

            parameterList.Add("FUNC_PARAM_LOCKOUT1", new byte[] { 0x01, 0x02, 0x08, 0x00 });
            parameterList.Add("FUNC_PARAM_LOCKOUT2", new byte[] { 0x01, 0x02, 0x09, 0x00 });
            parameterList.Add("FUNC_PARAM_LOCKOUT3", new byte[] { 0x01, 0x02, 0x0A, 0x00 });
            parameterList.Add("FUNC_PARAM_LOCKOUT4", new byte[] { 0x01, 0x02, 0x0B, 0x00 });

            parameterList.Add("DISPLAY_ALARM_DESC", new byte[] { 0x01, 0x02, 0x0C, 0x00 });
            parameterList.Add("VELNOLOR_RUN_MODE", new byte[] { 0x01, 0x02, 0x0D, 0x00 });

            // The third byte skips from 0x0D to 0x10 in this group; no entry here has 0x0E or
            // 0x0F.
            parameterList.Add("MANUAL_MODE_MAX_RUN_TIME", new byte[] { 0x01, 0x02, 0x10, 0x00 });
            parameterList.Add("MANUAL_MODE_MAX_RT_ENABLE", new byte[] { 0x01, 0x02, 0x11, 0x00 });
            parameterList.Add("OUTLET_ENABLE_SET", new byte[] { 0x01, 0x02, 0x12, 0x00 });

            parameterList.Add("AUTO_TIMER_START_ENABLED", new byte[] { 0x01, 0x02, 0x13, 0x00 });
            parameterList.Add("AUTO_TIMER1_ACTIVATE_DAY", new byte[] { 0x01, 0x02, 0x14, 0x00 });
            parameterList.Add("AUTO_TIMER2_ACTIVATE_DAY", new byte[] { 0x01, 0x02, 0x15, 0x00 });

            parameterList.Add("AUTO_TEMP_START_ENABLED", new byte[] { 0x01, 0x02, 0x16, 0x00 });
            parameterList.Add("AUTO_TEMP_START_TRIGGER", new byte[] { 0x01, 0x02, 0x17, 0x00 });
            parameterList.Add("AUTO_TEMP_START_DURATION", new byte[] { 0x01, 0x02, 0x18, 0x00 });

            parameterList.Add("AUTO_BATTERY_MONITOR_ENABLED", new byte[] { 0x01, 0x02, 0x19, 0x00 });
            parameterList.Add("AUTO_BATTERY_MON_INIT_VOLTS", new byte[] { 0x01, 0x02, 0x1A, 0x00 });
            parameterList.Add("HOUR_FORMAT", new byte[] { 0x01, 0x02, 0x1B, 0x00 });
            parameterList.Add("VELNOLOR_TEST_VALUE", new byte[] { 0x01, 0x02, 0x1C, 0x00 });

            // The timer and duration entries below share second byte 0x05, with third bytes 0x00
            // to 0x06.
            parameterList.Add("AUTO_TIMER1_ACTIVATE_TIME", new byte[] { 0x01, 0x05, 0x00, 0x00 });
            parameterList.Add("AUTO_TIMER1_START_DURATION", new byte[] { 0x01, 0x05, 0x01, 0x00 });
            parameterList.Add("AUTO_TIMER1_SETPOINT", new byte[] { 0x01, 0x05, 0x02, 0x00 });

            parameterList.Add("AUTO_TIMER2_ACTIVATE_TIME", new byte[] { 0x01, 0x05, 0x03, 0x00 });
            parameterList.Add("AUTO_TIMER2_START_DURATION", new byte[] { 0x01, 0x05, 0x04, 0x00 });
            parameterList.Add("AUTO_TIMER2_SETPOINT", new byte[] { 0x01, 0x05, 0x05, 0x00 });

            parameterList.Add("COMFORT_MONITOR_MAX_DURATION", new byte[] { 0x01, 0x05, 0x06, 0x00 });

            // Group 0x00 includes BLOCK_HEATER_INSTALLED and FFH_INSTALLED, whose write forms
            // equal the fixed Write_Block_Heater_Installed and Write_FFH_Installed fields.
            parameterList.Add("ADDITIONAL_DATA", new byte[] { 0x01, 0x00, 0x00, 0x00 });
            parameterList.Add("PROTECT_DATA_WITH_PIN", new byte[] { 0x01, 0x00, 0x01, 0x00 });
            parameterList.Add("COMPRESSOR_ALARM_SHUTDOWN", new byte[] { 0x01, 0x00, 0x02, 0x00 });
            parameterList.Add("ENGINE_OIL_PRESS_SHUTDOWN", new byte[] { 0x01, 0x00, 0x03, 0x00 });
            parameterList.Add("HIGH_ENGINE_TEMP_SHUTDOWN", new byte[] { 0x01, 0x00, 0x04, 0x00 });
            parameterList.Add("COOLANT_SENSOR_ALARM_SHUTDOWN", new byte[] { 0x01, 0x00, 0x05, 0x00 });
            parameterList.Add("ENG_INTERLOCK_INSTALLED", new byte[] { 0x01, 0x00, 0x06, 0x00 });
            parameterList.Add("DPF_INSTALLED", new byte[] { 0x01, 0x00, 0x07, 0x00 });
            parameterList.Add("BLOCK_HEATER_INSTALLED", new byte[] { 0x01, 0x00, 0x08, 0x00 });
            parameterList.Add("FFH_INSTALLED", new byte[] { 0x01, 0x00, 0x09, 0x00 });
            parameterList.Add("AUTO_TEMP_START_CONFIGURED", new byte[] { 0x01, 0x00, 0x0A, 0x00 });
            parameterList.Add("AUTO_TIMER1_START_CONFIGURED", new byte[] { 0x01, 0x00, 0x0B, 0x00 });
            parameterList.Add("AUTO_TIMER2_START_CONFIGURED", new byte[] { 0x01, 0x00, 0x0C, 0x00 });
            parameterList.Add("BATTERY_MONITOR_CONFIGURED", new byte[] { 0x01, 0x00, 0x0D, 0x00 });
            parameterList.Add("RADIATOR_FAN_INSTALLED", new byte[] { 0x01, 0x00, 0x0E, 0x00 });
            parameterList.Add("OUTLET_MAX_RUN_HOUR", new byte[] { 0x01, 0x00, 0x0F, 0x00 });

            // The only entry with second byte 0x04, and the only one whose third byte is 0xFF.
            parameterList.Add("LOGGING_INTERVAL", new byte[] { 0x01, 0x04, 0xFF, 0x00 });

            parameterList.Add("MINIMUM_SETPOINT", new byte[] { 0x01, 0x01, 0x00, 0x00 });
            parameterList.Add("MAXIMUM_SETPOINT", new byte[] { 0x01, 0x01, 0x01, 0x00 });
            parameterList.Add("TECHNICIAN_PIN_CODE", new byte[] { 0x01, 0x01, 0x02, 0x00 });
            parameterList.Add("VOLTAGE_FOR_SS_RESTART", new byte[] { 0x01, 0x01, 0x03, 0x00 });
            parameterList.Add("ENG_COOL_OVERRIDE", new byte[] { 0x01, 0x01, 0x04, 0x00 });

            return parameterList;
        }

        /// <summary>
        /// Every entry begins 0x00 and stores 0x02 as its last byte. GetParameterData replaces that
        /// byte on every write, and on reads for all names except DPF_EXHAUST_TEMP and
        /// DPF_EXHAUST_PRESS. Second bytes group the entries (0x02, 0x03, 0x00, 0x01), and third
        /// bytes are distinct within each group.
        /// </summary>
        private static Dictionary<string, byte[]> GetAnalog_DigitalParameterData()
        {
            Dictionary<string, byte[]> parameterList = new Dictionary<string, byte[]>();

            parameterList.Add("CAB_TEMP", new byte[] { 0x00, 0x02, 0x00, 0x02 });
            parameterList.Add("EVAP_TEMP", new byte[] { 0x00, 0x02, 0x01, 0x02 });
            parameterList.Add("HEATER_TEMP", new byte[] { 0x00, 0x02, 0x02, 0x02 });
            parameterList.Add("AMBIENT_TEMP", new byte[] { 0x00, 0x02, 0x03, 0x02 });
            parameterList.Add("RETURN_TEMP", new byte[] { 0x00, 0x02, 0x04, 0x02 });
            parameterList.Add("SUPPLY_TEMP", new byte[] { 0x00, 0x02, 0x05, 0x02 });
            parameterList.Add("COMP_SUCTION_TEMP", new byte[] { 0x00, 0x02, 0x06, 0x02 });
            parameterList.Add("COMP_DISCHARGE_TEMP", new byte[] { 0x00, 0x02, 0x07, 0x02 });
            parameterList.Add("COMP_SUCTION_PRESS", new byte[] { 0x00, 0x02, 0x08, 0x02 });
            parameterList.Add("COMP_DISCHARGE_PRESS", new byte[] { 0x00, 0x02, 0x09, 0x02 });
            parameterList.Add("BATTERY_VOLTAGE", new byte[] { 0x00, 0x02, 0x0A, 0x02 });
            parameterList.Add("AC_VOLTAGE", new byte[] { 0x00, 0x02, 0x0B, 0x02 });
            parameterList.Add("AC_FREQ", new byte[] { 0x00, 0x02, 0x0C, 0x02 });
            parameterList.Add("ENGINE_COOLANT_TEMP", new byte[] { 0x00, 0x02, 0x0D, 0x02 });
            parameterList.Add("SENSOR_PWR_CCU_IO", new byte[] { 0x00, 0x02, 0x0E, 0x02 });
            parameterList.Add("CCU_IO_BOARD_TEMP", new byte[] { 0x00, 0x02, 0x0F, 0x02 });
            parameterList.Add("VELNOLOR_IO_BOARD_TEMP", new byte[] { 0x00, 0x02, 0x10, 0x02 });
            parameterList.Add("FFH_SETPOINT_FB", new byte[] { 0x00, 0x02, 0x11, 0x02 });
            parameterList.Add("FFH_DIAG_BLINK", new byte[] { 0x00, 0x02, 0x12, 0x02 });
            // These two are the only names GetParameterData leaves at 0x02 on a read, and only
            // when passed in exactly this upper-case spelling.
            parameterList.Add("DPF_EXHAUST_TEMP", new byte[] { 0x00, 0x02, 0x13, 0x02 });
            parameterList.Add("DPF_EXHAUST_PRESS", new byte[] { 0x00, 0x02, 0x14, 0x02 });
            // The third byte jumps from 0x14 to 0x1B, so no entry in this group has 0x15 to 0x1A.
            parameterList.Add("CABIN_TEMP_FFH", new byte[] { 0x00, 0x02, 0x1B, 0x02 });
            parameterList.Add("HEAT_PWR_FFH", new byte[] { 0x00, 0x02, 0x1C, 0x02 });

            parameterList.Add("FUEL_HEATER_SP_PWM", new byte[] { 0x00, 0x03, 0x00, 0x02 });
            parameterList.Add("EVAP_FAN_SETTING", new byte[] { 0x00, 0x03, 0x01, 0x02 });

            // The two groups that follow, 0x00 and 0x01, number their entries from 0x00 upward.
            parameterList.Add("START_STOP_SWITCH", new byte[] { 0x00, 0x00, 0x00, 0x02 });
            parameterList.Add("HIGH_PRESS_SWITCH", new byte[] { 0x00, 0x00, 0x01, 0x02 });
            parameterList.Add("OIL_PRESSURE_SWITCH", new byte[] { 0x00, 0x00, 0x02, 0x02 });
            parameterList.Add("ENGINE_INTERLOCK", new byte[] { 0x00, 0x00, 0x03, 0x02 });
            parameterList.Add("FB_ALT", new byte[] { 0x00, 0x00, 0x04, 0x02 });
            parameterList.Add("COOLANT_TEMP_SWITCH", new byte[] { 0x00, 0x00, 0x05, 0x02 });
            parameterList.Add("PRETRIP_SEL", new byte[] { 0x00, 0x00, 0x06, 0x02 });
            parameterList.Add("FFH_FAULT_IN", new byte[] { 0x00, 0x00, 0x07, 0x02 });
            parameterList.Add("FB_CB1", new byte[] { 0x00, 0x00, 0x08, 0x02 });
            parameterList.Add("FB_CB2", new byte[] { 0x00, 0x00, 0x09, 0x02 });
            parameterList.Add("FB_CB3", new byte[] { 0x00, 0x00, 0x0A, 0x02 });
            parameterList.Add("FB_COMP", new byte[] { 0x00, 0x00, 0x0B, 0x02 });
            parameterList.Add("FB_OUTLET", new byte[] { 0x00, 0x00, 0x0C, 0x02 });
            parameterList.Add("FB_HEAT1", new byte[] { 0x00, 0x00, 0x0D, 0x02 });
            parameterList.Add("FB_HEAT2", new byte[] { 0x00, 0x00, 0x0E, 0x02 });
            parameterList.Add("FB_ENG_HEAT", new byte[] { 0x00, 0x00, 0x0F, 0x02 });
            parameterList.Add("FB_EVAP_FUSE", new byte[] { 0x00, 0x00, 0x10, 0x02 });
            parameterList.Add("FB_EVAP_FAN", new byte[] { 0x00, 0x00, 0x11, 0x02 });
            parameterList.Add("FB_COND_FAN", new byte[] { 0x00, 0x00, 0x12, 0x02 });
            parameterList.Add("EFUSE_FAULT", new byte[] { 0x00, 0x00, 0x13, 0x02 });

            parameterList.Add("PRESTART", new byte[] { 0x00, 0x01, 0x00, 0x02 });
            parameterList.Add("GLOW_PLUG_RELAY", new byte[] { 0x00, 0x01, 0x01, 0x02 });
            parameterList.Add("STARTER_RELAY", new byte[] { 0x00, 0x01, 0x02, 0x02 });
            parameterList.Add("FUEL_SOL_PULL", new byte[] { 0x00, 0x01, 0x03, 0x02 });
            parameterList.Add("FUEL_SOL_HOLD", new byte[] { 0x00, 0x01, 0x04, 0x02 });
            parameterList.Add("RAD_FAN_ENA", new byte[] { 0x00, 0x01, 0x05, 0x02 });
            parameterList.Add("ALT_PWR", new byte[] { 0x00, 0x01, 0x06, 0x02 });
            parameterList.Add("COMPRESSOR", new byte[] { 0x00, 0x01, 0x07, 0x02 });
            parameterList.Add("HEAT1", new byte[] { 0x00, 0x01, 0x08, 0x02 });
            parameterList.Add("HEAT2", new byte[] { 0x00, 0x01, 0x09, 0x02 });
            parameterList.Add("COND_FAN", new byte[] { 0x00, 0x01, 0x0A, 0x02 });
            parameterList.Add("EVAP_FAN_SPEED1", new byte[] { 0x00, 0x01, 0x0B, 0x02 });
            parameterList.Add("EVAP_FAN_SPEED2", new byte[] { 0x00, 0x01, 0x0C, 0x02 });
            parameterList.Add("EVAP_FAN_SPEED3", new byte[] { 0x00, 0x01, 0x0D, 0x02 });
            parameterList.Add("EVAP_FAN_RESISTOR", new byte[] { 0x00, 0x01, 0x0E, 0x02 });
            parameterList.Add("OUTLET", new byte[] { 0x00, 0x01, 0x0F, 0x02 });
            parameterList.Add("BLOCK_HEATER", new byte[] { 0x00, 0x01, 0x10, 0x02 });
            parameterList.Add("FFH_ENABLE", new byte[] { 0x00, 0x01, 0x11, 0x02 });
            parameterList.Add("FFH_SETPOINT1", new byte[] { 0x00, 0x01, 0x12, 0x02 });
            parameterList.Add("EFUSE_ENABLE", new byte[] { 0x00, 0x01, 0x13, 0x02 });
            // The third byte 0x15 follows 0x13; no entry in this group has 0x14.
            parameterList.Add("FAULT_OUTPUT", new byte[] { 0x00, 0x01, 0x15, 0x02 });

            return parameterList;
        }
    }
}
