/*
 * Holds the lookup tables that translate single-byte codes in event records into display text,
 * plus the date format used for reports. Each getter builds its table on the first call, keeps it
 * in a static field and returns that same instance afterwards. It rebuilds the table only if the
 * field is null or the table is empty. Every caller gets the same instance, so a change one caller
 * makes to a table is seen by all later callers. Event9, for example, reads the node table to name
 * software revision rows and skips IDs the table does not contain.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using static Renritia.Common.Enumerations;
using static Renritia.Common.Members;

namespace VELNOLOR.EventsParser
{
    static class SharedReportData
    {
        /// <summary>
        /// Each field stays null until its getter first runs.
        /// </summary>
        static Dictionary<byte, string> nodeIds;
        static Dictionary<byte, string> commSource;
        static Dictionary<byte, string> systemModes;
        static Dictionary<byte, string> dataRetrievalType;
        static Dictionary<byte, string> componentTestedOptions;
        static Dictionary<byte, string> hourMeterStates;
        static Dictionary<byte, string> selectedRunModes;
        static Dictionary<byte, string> actualRunModes;
        static Dictionary<byte, string> controlModeSpecialInformation;
        static Dictionary<byte, string> tempControlModes;

        /// <summary>
        /// Node ID table: a record's node byte such as 0x31 maps to "VELNOLOR IO". The capacity of
        /// 44 only presizes the dictionary; the table holds four entries.
        /// </summary>
        internal static Dictionary<byte, string> GetNodeIdDictionary()
        {
            // A table emptied by a caller counts as not built and is recreated here, which
            // restores the four entries.
            if(nodeIds != null && nodeIds.Count > 0)
            {
                return nodeIds;
            }

            nodeIds = new Dictionary<byte, string>(44)
            {
                {0x08, "CCU IO"},
                {0x20, "CCU Main" },
                {0x28, "CCU Main Bootloader" },
                {0x31, "VELNOLOR IO" }
            };

            return nodeIds;
        }

        internal static Dictionary<byte, string> GetCommSources()
        {
            if (commSource != null && commSource.Count > 0)
            {
                return commSource;
            }

            // Covers codes 0x00 to 0x13 with no gaps. Codes 0x01 and 0x02 share the text "by
            // Display", so the text alone cannot recover the code. Indexing with a code above 0x13
            // throws KeyNotFoundException, so callers need ContainsKey or TryGetValue, as Event9
            // uses for node IDs.
            commSource = new Dictionary<byte, string>()
            {
                {0x00, "NO SOURCE" },
                {0x01, "by Display" },
                {0x02, "by Display" },
                {0x03, "by Input Board 1" },
                {0x04, "by Input Board 2" },
                {0x05, "by Output Board 1" },
                {0x06, "by Output Board 2" },
                {0x07, "by Stepper Board 1" },
                {0x08, "by Stepper Board 2"},
                {0x09, "by WelveVia"},
                {0x0A, "by Anonymous PC APP"},
                {0x0B, "by USB FLASH"},
                {0x0C, "by Telematics"},
                {0x0D, "by Data Recorder"},
                {0x0E, "by Monitor (PC APP)"},
                {0x0F, "by Renritia Simulator"},
                {0x10, "by Intelliset"},
                {0x11, "by Manufacturing"},
                {0x12, "by Remote Panel 1"},
                {0x13, "by Remote Panel 2"},
            };

            return commSource;

        }

        internal static Dictionary<byte, string> GetSystemModes()
        {
            if (systemModes != null && systemModes.Count > 0)
            {
                return systemModes;
            }

            // Thirteen entries, codes 0x00 to 0x0c. The capacity of 12 is only an initial size,
            // and the dictionary grows to hold all of them.
            systemModes = new Dictionary<byte, string>(12)
            {
                {0x00, "Unit Switch Off" },
                {0x01, "Engine Start - Stop Off" },
                {0x02, "Engine Start - Stop On" },
                {0x03, "Engine Continuous Run" },
                {0x04, "Electric Start - Stop Off" },
                {0x05, "Electric Start - Stop On" },
                {0x06, "Electric Continuous Run" },
                {0x07, "Unit Alarm Shutdown" },
                {0x08, "Unit Configuration" },
                {0x09, "All Compartments Off, but unit switch is on" },
                {0x0a, "Diagnostic Test Mode" },
                {0x0b, "Component Test Mode" },
                {0x0c, "Engine Start/Stop Off and Product Shield Econo Active" }
            };

            return systemModes;

        }

        public static Dictionary<byte, string> GetDataRetrievalTypes()
        {
            if (dataRetrievalType != null && dataRetrievalType.Count > 0)
            {
                return dataRetrievalType;
            }

            // Codes 0x00 to 0x06.
            dataRetrievalType = new Dictionary<byte, string>()
            {
                {0x00, "All Data" },
                {0x01, "last 30 Days" },
                {0x02, "last 7 Days" },
                {0x03, "since last Trip Start" },
                {0x04, "Quick Download" },
                {0x05, "since last Data Extraction" },
                {0x06, "Intellisets" },
            };

            return dataRetrievalType;
        }

        public static Dictionary<byte, string> GetComponentTestOptions()
        {
            if (componentTestedOptions != null && componentTestedOptions.Count > 0)
            {
                return componentTestedOptions;
            }

            // Forty-four contiguous entries, codes 0x00 to 0x2b.
            componentTestedOptions = new Dictionary<byte, string>()
            {
                {0x00, "Cool Light" },
                {0x01, "Heat Light" },
                {0x02, "Defrost Light" },
                {0x03, "Auto Restart Light" },
                {0x04, "Out Of Range Light" },
                {0x05, "Fault Light" },
                {0x06, "Unloader 1" },
                {0x07, "Unloader 2" },
                {0x08, "SV1" },
                {0x09, "SV2" },
                {0x0a, "SV3" },
                {0x0b, "SV4" },
                {0x0c, "Clutch Relay" },
                {0x0d, "Speed Relay" },
                {0x0e, "Run Relay" },
                {0x0f, "Buzzer" },
                {0x10, "Glow Plug Relay" },
                {0x11, "Heater Contactor 1" },
                {0x12, "Heater Contactor 2" },
                {0x13, "Evaporator Motor Contactor 1" },
                {0x14, "Power Source Contactor" },
                {0x15, "Compressor Motor Contactor 1" },
                {0x16, "Condensor Motor Contactor 1" },
                {0x17, "Generator Contactor" },
                {0x18, "Compartment 2 Heater Contactor 1" },
                {0x19, "Compartment 2 Heater Contactor 2" },
                {0x1a, "Compartment 3 Heater Contactor 1" },
                {0x1b, "Compartment 3 Heater Contactor 2" },
                {0x1c, "Compartment 2 Evap Contactor" },
                {0x1d, "Compartment 3 Evap Contactor" },
                {0x1e, "Compartment 2 LSV" },
                {0x1f, "Compartment 3 LSV" },
                {0x20, "Auto Fresh Air Exchange" },
                {0x21, "Bypass Valve" },
                {0x22, "Economizer Valve" },
                {0x23, "Liquid Injection Valve" },
                {0x24, "Green Light" },
                {0x25, "Amber Light" },
                {0x26, "Power Source Contactor Phase Reversed" },
                {0x27, "Condenser Contactor 2" },
                {0x28, "Fuel Heater Relay" },
                {0x29, "EES Diesel Injector" },
                {0x2a, "EES Fuel Pump" },
                {0x2b, "EES Air Control Valve" },
            };

            return componentTestedOptions;


        }

        public static Dictionary<byte, string> GetHourMeterStates()
        {
            if (hourMeterStates != null && hourMeterStates.Count > 0)
            {
                return hourMeterStates;
            }

            // Eight entries, codes 0x00 to 0x07, matching the capacity given.
            hourMeterStates = new Dictionary<byte, string>(8)
            {
                {0x00, "Diesel Engine Hour Meter" },
                {0x01, "Standby Hour Meter" },
                {0x02, "Switch On Meter" },
                {0x03, "PM1" },
                {0x04, "PM2" },
                {0x05, "PM3" },
                {0x06, "PM4" },
                {0x07, "PM5" }
            };

            return hourMeterStates;
        }

        public static Dictionary<byte, string> GetSelectedRunModes()
        {
            if (selectedRunModes != null && selectedRunModes.Count > 0)
            {
                return selectedRunModes;
            }

            // Same codes and text as the first five entries of the actual run mode table.
            selectedRunModes = new Dictionary<byte, string>()
            {
                {0x00, "Off" },
                {0x01, "Manual Cool" },
                {0x02, "Manual Heat" },
                {0x03, "Manual Fans" },
                {0x04, "Comfort Monitor" }
            };

            return selectedRunModes;
        }

        public static Dictionary<byte, string> GetActualRunModes()
        {
            if (actualRunModes != null && actualRunModes.Count > 0)
            {
                return actualRunModes;
            }

            // Repeats codes 0x00 to 0x04 from the selected run modes and adds 0x05 to 0x09.
            actualRunModes = new Dictionary<byte, string>()
            {
                {0x00, "Off" },
                {0x01, "Manual Cool" },
                {0x02, "Manual Heat" },
                {0x03, "Manual Fans" },
                {0x04, "Comfort Monitor" },
                {0x05, "Battery Monitor" },
                {0x06, "Temp Start" },
                {0x07, "Time1 Start" },
                {0x08, "Time2 Start" },
                {0x09, "DPF Regeneration" }
            };

            return actualRunModes;
        }

        public static Dictionary<byte, string> GetControlModeSpecialInformation()
        {
            if (controlModeSpecialInformation != null && controlModeSpecialInformation.Count > 0)
            {
                return controlModeSpecialInformation;
            }

            // Codes 0x00 to 0x05, where 0x00 maps to "None".
            controlModeSpecialInformation = new Dictionary<byte, string>()
            {
                {0x00, "None" },
                {0x01, "SV4 Loaded" },
                {0x02, "SV4 Pulsed" },
                {0x03, "SMV Loaded" },
                {0x04, "SMV Unloaded" },
                {0x05, "Heat Stage 2" }
            };

            return controlModeSpecialInformation;
        }

        public static Dictionary<byte, string> GetTempControlModes()
        {
            if (tempControlModes != null && tempControlModes.Count > 0)
            {
                return tempControlModes;
            }

            // Code 0x03 maps to the text "Null", not to a null reference.
            tempControlModes = new Dictionary<byte, string>()
            {
                {0x00, "Temperature Control Off" },
                {0x01, "Heat" },
                {0x02, "Cool" },
                {0x03, "Null" },
                {0x04, "Compartment Off" }
            };

            return tempControlModes;
        }

        public static string DateFormatSelected
        {
            get
            {
                // Uses a day-first format when DateUnit, from the statically imported members,
                // differs from the default value of Date, and a month-first format otherwise. For
                // example, the third of April prints as 03/04 followed by the year in the first
                // case and as 04/03 followed by the year in the second.
                return (DateUnit != default(Date) ? "dd/MM/yyyy" : "MM/dd/yyyy");
            }
        }
    }
}
