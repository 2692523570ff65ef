/*
 * Builds the built-in parameter catalogue in memory. Two virtual entry points each concatenate
 * lists made by private static builders, so nothing is cached and every call returns fresh
 * Parameter objects. AnalogDigitalParameters joins analog inputs, analog outputs, digital inputs
 * and digital outputs, 42 entries in that order. ConfigFunctionalParameters joins 19 configuration
 * entries and then 10 functional ones. Inside each builder a ParameterType string local is
 * reassigned between runs of entries, so an entry's position decides its group. Configuration and
 * functional entries carry Enumerations dictionaries whose string keys are the values Value may
 * hold.
 */
using System.Collections.Generic;
using VELNOLOR.Core.Models;
using Renritia.Common;

namespace VELNOLOR.Core.Defaults
{
    //this class contains the default parameter metadata information for Configuration and Functional
    internal class BaseParamterInfo
    {
        /// <summary>
        /// Returns a new list on each call, filled in a fixed order: 21 analog inputs, 1 analog
        /// output, 6 digital inputs and 14 digital outputs. Being virtual, this method can be
        /// replaced wholesale by a derived class, but the static builders it draws on cannot be
        /// overridden one by one.
        /// </summary>
        internal virtual IList<Parameter> AnalogDigitalParameters()
        {
            // Every builder creates new Parameter objects, so changes a caller makes to this list
            // or its items never carry over into the next call.
            var paramList = new List<Parameter>();
            // The order of these AddRange calls is the order consumers see; analog inputs come
            // first, so index 0 is CAB_TEMP.
            paramList.AddRange(AIParametersList());
            paramList.AddRange(AOParametersList());
            paramList.AddRange(DIParametersList());
            paramList.AddRange(DOParametersList());
            return paramList;
        }

        /// <summary>
        /// Same pattern as AnalogDigitalParameters but typed as List. The 19 Configuration entries
        /// occupy indexes 0 to 18, so the first functional entry, TEMPERATURE_UNITS, sits at index
        /// 19 of the 29 returned.
        /// </summary>
        internal virtual List<Parameter> ConfigFunctionalParameters()
        {
            var paramList = new List<Parameter>();
            paramList.AddRange(ConfigurationParametersList());
            // The two halves are told apart by their ParameterType string, "Configuration" or
            // "Functional", since both use some of the same Category names such as "Other
            // Settings".
            paramList.AddRange(FunctionalParametersList());
            return paramList;
        }

        #region "Analog & Digital"

        /// <summary>
        /// Builds the analog-input metadata in four consecutive runs, tagged HVAC (9 entries),
        /// PowerUnit (6), DPF (2) and CAH (4), 21 in all. Each entry takes its tag from the
        /// ParameterType local's value at the moment it is added. Every entry here has Category
        /// "AnalogInputs", an Acronym and an empty Value string.
        /// </summary>
        private static IEnumerable<Parameter> AIParametersList()
        {
            var AIparamList = new List<Parameter>();
            // Each builder declares its own category constant, and that constant is what separates
            // inputs from outputs and analog from digital in a combined list.
            const string DEFAULT_PARAMETERS_CATEGORY = "AnalogInputs";
            // This local hides the enum's name, which is why the enum must be written fully
            // qualified as Renritia.Common.ParameterType below.
            string ParameterType = Renritia.Common.ParameterType.HVAC.ToString();

            //Temperature
            AIparamList.Add(new Parameter()
            {
                Name = "CAB_TEMP",
                Acronym = "CT",
                DisplayName = "Cabin",
                Color = "#FFFFB52D",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -47,
                MaxValue = 100,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // Value starts as an empty string in every analog and digital entry, unlike the
            // configuration and functional entries, whose Value is a default such as "0".
            AIparamList.Add(new Parameter()
            {
                Name = "EVAP_TEMP",
                Acronym = "EVAP",
                DisplayName = "Evap Coil",
                Color = "#FF63FF73",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -47,
                MaxValue = 100,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // Same -47 lower bound as the neighbouring temperatures, but MaxValue is 140 instead
            // of 100.
            AIparamList.Add(new Parameter()
            {
                Name = "AMBIENT_TEMP",
                Acronym = "AAT",
                DisplayName = "Ambient",
                Color = "#FF0080FF",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -47,
                MaxValue = 140,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // Return-air and supply-air entries repeat the -47 to 100 Celsius range used by cabin
            // and evaporator.
            AIparamList.Add(new Parameter()
            {
                Name = "RETURN_TEMP",
                Acronym = "RAT",
                DisplayName = "Return Air",
                Color = "#FF00FF40",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -47,
                MaxValue = 100,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            AIparamList.Add(new Parameter()
            {
                Name = "SUPPLY_TEMP",
                Acronym = "SAT",
                DisplayName = "Supply Air",
                Color = "#FFFF00FF",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -47,
                MaxValue = 100,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // Suction temperature keeps the -47 floor but widens MaxValue to 150.
            AIparamList.Add(new Parameter()
            {
                Name = "COMP_SUCTION_TEMP",
                Acronym = "CST",
                DisplayName = "Suction Temp",
                Color = "#FFFF0080",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -47,
                MaxValue = 150,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // Discharge temperature is the only HVAC temperature with a -40 floor; its MaxValue is
            // 200.
            AIparamList.Add(new Parameter()
            {
                Name = "COMP_DISCHARGE_TEMP",
                Acronym = "CDT",
                DisplayName = "Discharge Temp",
                Color = "#FF408080",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -40,
                MaxValue = 200,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });

            //PRESSURE
            AIparamList.Add(new Parameter()
            {
                Name = "COMP_SUCTION_PRESS",
                Acronym = "CSP",
                DisplayName = "Suction Press",
                Color = "#FF8080FF",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -14.7f,
               MaxValue = 150,
                UnitType = ParameterUnitType.Psi,
                Value = "",
                ParameterType = ParameterType
            });
            // The pressure entries switch UnitType to Psi. Suction pressure above may go down to
            // -14.7, while discharge pressure starts at 0 and reaches 500.
            AIparamList.Add(new Parameter()
            {
                Name = "COMP_DISCHARGE_PRESS",
                Acronym = "CDP",
                DisplayName = "Discharge Press",
                Color = "#FF8000FF",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = 0,
                MaxValue = 500,
                UnitType = ParameterUnitType.Psi,
                Value = "",
                ParameterType = ParameterType
            });

            //Other
            ParameterType = Renritia.Common.ParameterType.PowerUnit.ToString();
            // The ParameterType local was just set to "PowerUnit", so this entry and the five
            // after it carry that tag while Category stays "AnalogInputs". Its Color repeats
            // COMP_SUCTION_PRESS's value, so Color is not a unique key.
            AIparamList.Add(new Parameter()
            {
                Name = "BATTERY_VOLTAGE",
                Acronym = "BTYV",
                DisplayName = "Battery Voltage",
                Color = "#FF8080FF",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue= 0,
                MaxValue=28,
                UnitType = ParameterUnitType.Volt,
                Value = "",
                ParameterType = ParameterType
            });
            // Generator voltage range is 0 to 300 Volt, against 0 to 28 for the battery entry
            // above.
            AIparamList.Add(new Parameter()
            {
                Name = "AC_VOLTAGE",
                Acronym = "ACV",
                DisplayName = "Generator Voltage",
                Color = "#FFC7FF73",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue=0,
                MaxValue=300,
                UnitType = ParameterUnitType.Volt,
                Value = "",
                ParameterType = ParameterType
            });
            // AC_FREQ is the only entry in the whole catalogue that uses Hertz; its range is 0 to
            // 100.
            AIparamList.Add(new Parameter()
            {
                Name = "AC_FREQ",
                Acronym = "ACF",
                DisplayName = "Generator Frequency",
                Color = "#FFFF8000",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue =0,
                MaxValue=100,
                UnitType = ParameterUnitType.Hertz,
                Value = "",
                ParameterType = ParameterType
            });
            // Although measured in Celsius, this entry is tagged PowerUnit rather than HVAC
            // because it follows the reassignment above. Grouping comes from position, not from
            // unit.
            AIparamList.Add(new Parameter()
            {
                Name = "ENGINE_COOLANT_TEMP",
                Acronym="ENCT",
                DisplayName = "Engine Temp",
                Color = "#FF8000FF",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue=-50,
                MaxValue=250,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // No MinValue or MaxValue is set here, so the range is whatever Parameter defaults to.
            AIparamList.Add(new Parameter()
            {
                Name = "AMBIENT_TEMP_MPU",
                 Acronym="AATMPU",
                DisplayName = "Ambient Temp",
                Color = "#FF004080",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // An analog-input entry with Boolean UnitType and, like the entry before it, no range.
            AIparamList.Add(new Parameter()
            {
                Name = "RUN_STOP_SWITCH",
                Acronym="RSS",
                DisplayName = "Run/Stop Switch",
                Color = "#FF2B00B6",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });

            // From here on, entries are tagged "DPF". Moving either of the next two Add calls
            // above this line would retag it as PowerUnit without any other visible change.
            ParameterType = Renritia.Common.ParameterType.DPF.ToString();
            //DPF
            AIparamList.Add(new Parameter()
            {
                Name = "DPF_EXHAUST_TEMP",
                 Acronym="DPFT",
                DisplayName = "DPF Temp",
                Color = "#FF6E87A7",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue=-100,
                MaxValue=1100,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // DPF pressure uses Psi with a 0 to 120 range.
            AIparamList.Add(new Parameter()
            {
                Name = "DPF_EXHAUST_PRESS",
                Acronym="DPFP",
                DisplayName = "DPF Pressure",
                Color = "#FF55F534",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue=0,
                MaxValue=120,
                UnitType = ParameterUnitType.Psi,
                Value = "",
                ParameterType = ParameterType
            });

            //CAH
            ParameterType = Renritia.Common.ParameterType.CAH.ToString();
            // Starts the CAH run: this and the next three entries are tagged "CAH" and close the
            // analog-input list at 21 entries. Its Color and range match DPF_EXHAUST_TEMP's.
            AIparamList.Add(new Parameter()
            {
                Name = "CAH_AIR_HEATER",
                Acronym = "CAH",
                DisplayName = "Cabin Air Heater On/Off",
                Color = "#FF6E87A7",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue = -100,
                MaxValue = 1100,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            // Reuses DPF_EXHAUST_PRESS's colour and its 0 to 120 range, here in Celsius.
            AIparamList.Add(new Parameter()
            {
                Name = "CABIN_TEMP_CAH",
                 Acronym="CTCAH",
                DisplayName = "Cabin Temp",
                Color = "#FF55F534",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue=0,
                MaxValue=120,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // Differs from CABIN_TEMP_CAH only in Name, Acronym, DisplayName and Color; range and
            // unit are the same.
            AIparamList.Add(new Parameter()
            {
                Name = "CABIN_TEMP_FFH",
                 Acronym="CTFFH",
                DisplayName = "Cabin Temp FFH",
                Color = "#FFF79646",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue=0,
                MaxValue=120,
                UnitType = ParameterUnitType.Celsius,
                Value = "",
                ParameterType = ParameterType
            });
            // The only KiloWatt entry, with a range of 0 to 2100.
            AIparamList.Add(new Parameter()
            {
                Name = "HEAT_PWR_FFH",
                 Acronym="PWFFH",
                DisplayName = "Heat Power FFH",
                Color = "#FF403251",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                MinValue=0,
                MaxValue=2100,
                UnitType = ParameterUnitType.KiloWatt,
                Value = "",
                ParameterType = ParameterType
            });
            // Returned as IEnumerable, but AnalogDigitalParameters copies the references into its
            // own list through AddRange.
            return AIparamList;
        }

        /// <summary>
        /// Single-entry builder: ORDERED_FAN_SPEED, tagged HVAC, in category "AnalogOutputs".
        /// </summary>
        private static IEnumerable<Parameter> AOParametersList()
        {
            var AOparamList = new List<Parameter>();
            const string DEFAULT_PARAMETERS_CATEGORY = "AnalogOutputs";
            string ParameterType = Renritia.Common.ParameterType.HVAC.ToString();

            // Sets neither UnitType, MinValue nor MaxValue, so all three keep Parameter's
            // defaults.
            AOparamList.Add(new Parameter()
            {
                Name = "ORDERED_FAN_SPEED",
                 Acronym="OFS",
                DisplayName = "Ordered Fan Speed",
                Color = "#FF8EB4D7",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                Value = "",
                ParameterType = ParameterType
            });
            return AOparamList;
        }

        /// <summary>
        /// Digital inputs: two HVAC switches, then four entries tagged PowerUnit after the
        /// reassignment below, six in all.
        /// </summary>
        private static IEnumerable<Parameter> DIParametersList()
        {
            var DIparamList = new List<Parameter>();
            const string DEFAULT_PARAMETERS_CATEGORY = "DigitalInputs";
            string ParameterType = Renritia.Common.ParameterType.HVAC.ToString();
            // Shares the DisplayName "Run/Stop Switch" with the analog RUN_STOP_SWITCH entry, so
            // DisplayName alone cannot tell them apart; Name and Category can.
            DIparamList.Add(new Parameter()
            {
                Name = "START_STOP_SWITCH",
                 Acronym="SSS",
                DisplayName = "Run/Stop Switch",
                Color = "#FFBB7AE4",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DIparamList.Add(new Parameter()
            {
                Name = "HIGH_PRESS_SWITCH",
                 Acronym="HPS",
                DisplayName = "High Pressure Switch",
                Color = "#FFA7D49E",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });


            // Entries added after this line are tagged PowerUnit.
            ParameterType = Renritia.Common.ParameterType.PowerUnit.ToString();
            DIparamList.Add(new Parameter()
            {
                Name = "OIL_PRESSURE_SWITCH",
                 Acronym="OPS",
                DisplayName = "Oil Pressure Switch",
                Color = "#FFB466AA",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            // FB_ALT is the one digital input whose UnitType is NoUnit instead of Boolean.
            DIparamList.Add(new Parameter()
            {
                Name = "FB_ALT",
                Acronym="FBALT",
                DisplayName = "Alternator Feedback",
                Color = "#FF67FFE4",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.NoUnit,
                Value = "",
                ParameterType = ParameterType
            });
            DIparamList.Add(new Parameter()
            {
                Name = "FB_CB1",
                 Acronym="FBCB1",
                DisplayName = "AC Present F1",
                Color = "#FF808080",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DIparamList.Add(new Parameter()
            {
                Name = "FB_OUTLET",
                 Acronym="FBOUTLET",
                DisplayName = "Present Outlet",
                Color = "#FFFF8040",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            return DIparamList;
        }

        /// <summary>
        /// Digital outputs: four HVAC entries, then ten PowerUnit entries, 14 in all, each with
        /// Boolean UnitType.
        /// </summary>
        private static IEnumerable<Parameter> DOParametersList()
        {
            var DOparamList = new List<Parameter>();
            const string DEFAULT_PARAMETERS_CATEGORY = "DigitalOutputs";
            string ParameterType = Renritia.Common.ParameterType.HVAC.ToString();

            DOparamList.Add(new Parameter()
            {
                Name = "COMPRESSOR",
                Acronym="COMP",
                DisplayName = "Compressor",
                Color = "#FF69209B",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "HEAT1",
                Acronym="LHEAT",
                DisplayName = "Low Heat",
                Color = "#FFEA4000",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "HEAT2",
                Acronym="HHEAT",
                DisplayName = "High Heat",
                Color = "#FFA44000",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "COND_FAN",
                Acronym="CFAN",
                DisplayName = "Condenser Fan",
                Color = "#FFC598E4",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });

            // Every entry from PRESTART to ENGINE_INTERLOCK is tagged PowerUnit.
            ParameterType = Renritia.Common.ParameterType.PowerUnit.ToString();
            // Name and Acronym are both "PRESTART" while DisplayName is "Buzzer", so a lookup by
            // Name must use "PRESTART".
            DOparamList.Add(new Parameter()
            {
                Name = "PRESTART",
                Acronym = "PRESTART",
                DisplayName = "Buzzer",
                Color = "#FF400080",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "GLOW_PLUG_RELAY",
                Acronym = "GPR",
                DisplayName = "Glow",
                Color = "#FFFFFF00",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "STARTER_RELAY",
                Acronym = "SR",
                DisplayName = "Starter",
                Color = "#FF008040",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "FUEL_SOL_PULL",
                Acronym = "FSP",
                DisplayName = "Fuel Soleniod - Pull",
                Color = "#FFFF80C0",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "FUEL_SOL_HOLD",
                Acronym = "FSH",
                DisplayName = "Fuel Solenoid - Hold",
                Color = "#FF64939B",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "RAD_FAN_ENA",
                Acronym = "RFENA",
                DisplayName = "Radiator Fan",
                Color = "#FF85D780",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "ALT_PWR",
                Acronym = "ALTPWR",
                DisplayName = "Alt Power",
                Color = "#FFF5B5D7",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            DOparamList.Add(new Parameter()
            {
                Name = "OUTLET",
                Acronym = "OUTLET",
                DisplayName = "Outlet",
                Color = "#FF004080",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            // BLOCK_HEATER, ENGINE_INTERLOCK and the analog RUN_STOP_SWITCH all use the same Color
            // string.
            DOparamList.Add(new Parameter()
            {
                Name = "BLOCK_HEATER",
                Acronym = "TEBH",
                DisplayName = "Tractor Engine Block Heater",
                Color = "#FF2B00B6",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            // Shares its DisplayName with the configuration entry ENG_INTERLOCK_INSTALLED but has
            // a different Name and ParameterType.
            DOparamList.Add(new Parameter()
            {
                Name = "ENGINE_INTERLOCK",
                Acronym = "EII",
                DisplayName = "Engine Interlock Installed",
                Color = "#FF2B00B6",
                Category = DEFAULT_PARAMETERS_CATEGORY,
                UnitType = ParameterUnitType.Boolean,
                Value = "",
                ParameterType = ParameterType
            });
            return DOparamList;
        }

        #endregion

        #region "Configuration & Functional"

        /// <summary>
        /// Builds the 19 Configuration entries: 16 under "Other Settings" or "Installation
        /// Settings", then 3 under "Alarm Settings". Enumerated entries use a byte DataType and a
        /// Value that is one of their Enumerations keys. The four numeric entries use a float
        /// DataType with MinValue and MaxValue and no Enumerations.
        /// </summary>
        private static IEnumerable<Parameter> ConfigurationParametersList()
        {
            var paramList = new List<Parameter>();

            // Each key is the stored value as a string and each entry's text is what is shown.
            // Dictionary.Add throws ArgumentException on a repeated key, so a duplicated key fails
            // as soon as this method runs.
            var lstYesNo = new Dictionary<string, string>();
            lstYesNo.Add("0", "No");
            lstYesNo.Add("1", "Yes");

            // One object of each of these dictionaries is assigned to every entry that uses it
            // within a call; a new set is built only on the next call of this method.
            var lstOnOff = new Dictionary<string, string>();
            lstOnOff.Add("0", "Off");
            lstOnOff.Add("1", "On");

            // Three-way variant used only by FFH_INSTALLED, where key "2" means "Dual Heat".
            var lstYesNoDual = new Dictionary<string, string>();
            lstYesNoDual.Add("0", "No");
            lstYesNoDual.Add("1", "Yes");
            lstYesNoDual.Add("2", "Dual Heat");

            // Every entry in this method is tagged "Configuration"; unlike in the analog builders,
            // this local is never reassigned.
            var ParameterType = Renritia.Common.ParameterType.Configuration.ToString();
            Parameter param;
            // subGroup supplies Category for most entries. The installation entries use a literal
            // "Installation Settings" instead, so changing subGroup does not move them.
            var subGroup = "";
      
            subGroup = "Other Settings";
            // Value "0" is a key into lstOnOff, so this entry starts as "Off". Across the
            // configuration and functional lists no two entries share an IntellisetId, and
            // LOGGING_INTERVAL is the one entry that sets none.
            param = new Parameter()
            {
                Name = "BATTERY_MONITOR_CONFIGURED",
                DisplayName = "Battery Monitor Configured - On/Off",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 23
                 
            };
            // Enumerations is assigned after construction here, whereas RADIATOR_FAN_INSTALLED
            // sets it inside the initializer; both forms leave the property set the same way.
            param.Enumerations = lstOnOff;
            paramList.Add(param);
            param = new Parameter()
            {
                Name = "AUTO_TEMP_START_CONFIGURED",
                DisplayName = "Auto Temp Start - On/Off",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 20
              
            };
            param.Enumerations = lstOnOff;
            paramList.Add(param);
            param = new Parameter()
            {
                Name = "AUTO_TIMER1_START_CONFIGURED",
                DisplayName = "Timer 1 - On/Off",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 21
             
            };
            param.Enumerations = lstOnOff;
            paramList.Add(param);
            param = new Parameter()
            {
                Name = "AUTO_TIMER2_START_CONFIGURED",
                DisplayName = "Timer 2 - On/Off",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 22
      
            };
            param.Enumerations = lstOnOff;
            paramList.Add(param);

            // Category is a literal here, so FFH_INSTALLED groups under "Installation Settings"
            // while subGroup stays "Other Settings" for later entries.
            param = new Parameter()
            {
                Name = "FFH_INSTALLED",
                DisplayName = "Cabin Air Heater",
                Category = "Installation Settings",
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 19
                
            };
            param.Enumerations = lstYesNoDual;
            paramList.Add(param);

            param = new Parameter()
            {
                Name = "BLOCK_HEATER_INSTALLED",
                DisplayName = "Tractor Engine Block Heater Installed",
                Category = "Installation Settings",
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 18
             
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            param = new Parameter()
            {
                Name = "DPF_INSTALLED",
                DisplayName = "DPF Installed",
                Category = "Installation Settings",
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 17
            
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            // The one installation entry that defaults to "1", which is "Yes" in lstYesNo.
            param = new Parameter()
            {
                Name = "ENG_INTERLOCK_INSTALLED",
                DisplayName = "Engine Interlock Installed",
                Category = "Installation Settings",
                DataType = typeof(byte),
                Value = "1",
                ParameterType = ParameterType,
                IntellisetId = 16
                 
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            // Back on subGroup, so this entry and the ones that follow fall under "Other Settings"
            // again.
            param = new Parameter()
            {
                Name = "ADDITIONAL_DATA",
                DisplayName = "Additional Data",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 10
    
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            param = new Parameter()
            {
                Name = "PROTECT_DATA_WITH_PIN",
                DisplayName = "Protect Data With Pin",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 11
             
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            // Numeric entry with no Enumerations; its default 7435 lies inside 1111 to 7777.
            // UnitTypeAsString supplies the label "Pin", and UnitType is left unset.
            param = new Parameter()
            {
                Name = "TECHNICIAN_PIN_CODE",
                DisplayName = "Tech PIN",
                Category = subGroup,
                DataType = typeof(float),
                MinValue = 1111,
                MaxValue = 7777,
                Value = "7435",
                ParameterType = ParameterType,
                UnitTypeAsString = "Pin",
                IntellisetId = 27
             
            };
            paramList.Add(param);

            
            param = new Parameter()
            {
                Name = "RADIATOR_FAN_INSTALLED",
                DisplayName = "Radiator Fan Installed",
                Category = "Installation Settings",
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 24,
                Enumerations = lstYesNo
            };
            paramList.Add(param);

            // The default 12.2 sits inside the narrow 12 to 12.8 band; both UnitType Volt and the
            // label "V" are set.
            param = new Parameter()
            {
                Name = "VOLTAGE_FOR_SS_RESTART",
                DisplayName = "Voltage for Start-Stop Restart",
                Category = subGroup,
                DataType = typeof(float),
                Value = "12.2",
                MinValue = 12,
                MaxValue = 12.8f,
                ParameterType = ParameterType,
                UnitType = ParameterUnitType.Volt,
                UnitTypeAsString = "V",
                IntellisetId = 28,
            };
            paramList.Add(param);

            // The default 1 lies inside 0 to 24; the unit is Hour with the label "Hrs".
            param = new Parameter()
            {
                Name = "OUTLET_MAX_RUN_HOUR",
                DisplayName = "Outlet Max Run Hour",
                Category = subGroup,
                DataType = typeof(float),
                MinValue = 0,
                MaxValue = 24,
                Value = "1",
                ParameterType = ParameterType,
                UnitType = ParameterUnitType.Hour,
                UnitTypeAsString = "Hrs",
                IntellisetId = 64
            };
            paramList.Add(param);

            // The default -12.23 lies inside -20 to 5, so the Value string here is negative.
            param = new Parameter()
            {
                Name = "ENG_COOL_OVERRIDE",
                DisplayName = "Engine Coolant Restart Value for Start Stop",
                Category = subGroup,
                DataType = typeof(float),
                Value = "-12.23",
                MinValue = -20,
                MaxValue = 5,
                UnitType = ParameterUnitType.Celsius,
                UnitTypeAsString = "°C",
                ParameterType = ParameterType,
                IntellisetId = 29
            };
            paramList.Add(param);

            // Keys are indexes, not minutes: a stored "3" maps to "10 Minutes" and "8" to "4
            // Hours", and the default "0" is "1 Minute". No IntellisetId is set, so it keeps
            // Parameter's default.
            param = new Parameter()
            {
                Name = "LOGGING_INTERVAL",
                DisplayName = "Logging Interval",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType
                 
            };
            // Built inline because no other entry uses these nine choices.
            param.Enumerations = new Dictionary<string, string>()
            {
                { "0", "1 Minute" },
                { "1", "2 Minutes" },
                { "2", "5 Minutes" },
                { "3", "10 Minutes" },
                { "4", "15 Minutes" },
                { "5", "30 Minutes" },
                { "6", "60 Minutes" },
                { "7", "2 Hours" },
                { "8", "4 Hours" }
            };

            paramList.Add(param);

            //Alarm Settings
            subGroup = "Alarm Settings";

            // First entry after subGroup becomes "Alarm Settings"; all three alarm entries default
            // to "1", which is "Yes".
            param = new Parameter()
            {
                Name = "COOLANT_SENSOR_ALARM_SHUTDOWN",
                DisplayName = "Coolant Sensor Alarm Shutdown",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "1",
                ParameterType = ParameterType,
                IntellisetId = 15
              
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            param = new Parameter()
            {
                Name = "ENGINE_OIL_PRESS_SHUTDOWN",
                DisplayName = "Engine Oil Press Shutdown",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "1",
                ParameterType = ParameterType,
                IntellisetId = 13
             
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);
            param = new Parameter()
            {
                Name = "HIGH_ENGINE_TEMP_SHUTDOWN",
                DisplayName = "High Engine Temp Shutdown",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "1",
                ParameterType = ParameterType,
                IntellisetId =14
                
            };
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            // Returns the 19 entries in insertion order, with the three alarm entries last.
            return paramList;
        }

        /// <summary>
        /// Builds the 10 Functional entries. Besides Value and Enumerations, each carries
        /// FunctionalLockOut and LockOutBitOffset. No two entries here share the same pair: they
        /// run 1/1 to 1/7, then 2/0, 2/1 and 3/5. IsLockEnable is set true only on
        /// TEMPERATURE_UNITS, PRESSURE_UNITS, LANGUAGE_SELECTION and HOUR_FORMAT.
        /// </summary>
        private static IEnumerable<Parameter> FunctionalParametersList()
        {
            var paramList = new List<Parameter>();

            var ParameterType = Renritia.Common.ParameterType.Functional.ToString();
            var subGroup = "";
            Parameter param = null;
            // Reassigned to a new Dictionary before each use, so each entry that uses it gets its
            // own instance.
            Dictionary<string, string> lstValues = null;

            // Unlike lstValues, this one instance is shared by DISPLAY_AUTO_DIM and
            // DISPLAY_ALARM_DESC.
            var lstYesNo = new Dictionary<string, string>();
            lstYesNo.Add("0", "No");
            lstYesNo.Add("1", "Yes");

            #region ViewPreference

            // Only some entries below read subGroup; several later ones hard-code "View
            // Preferences" as their Category.
            subGroup = "View Preferences";

            //temperature
            param = new Parameter()
            {
                Name = "TEMPERATURE_UNITS",
                DisplayName = "Temperature",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 31,
                FunctionalLockOut = 1,
                LockOutBitOffset = 1,
                IsLockEnable = true
            };

            // The default "0" selects "Fahrenheit (°F)"; key "1" is Celsius.
            lstValues = new Dictionary<string, string>();
            lstValues.Add("0", "Fahrenheit (°F)");
            lstValues.Add("1", "Celsius (°C)");
            param.Enumerations = lstValues;
            paramList.Add(param);

            //pressure
            param = new Parameter()
            {
                Name = "PRESSURE_UNITS",
                DisplayName = "Pressure",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 32,
                FunctionalLockOut = 1,
                LockOutBitOffset = 2,
                IsLockEnable = true
            };

            // The default "0" selects "Psig"; key "1" is "Bars".
            lstValues = new Dictionary<string, string>();
            lstValues.Add("0", "Psig");
            lstValues.Add("1", "Bars");
            param.Enumerations = lstValues;
            paramList.Add(param);

            //date format
            param = new Parameter()
            {
                Name = "DATE_FORMAT",
                DisplayName = "Date/Time",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 33,
                FunctionalLockOut = 1,
                LockOutBitOffset = 3,
            };

            // DATE_FORMAT sets no IsLockEnable, so it keeps Parameter's default even though it has
            // lock-out group 1 and offset 3.
            lstValues = new Dictionary<string, string>();
            lstValues.Add("0", "MM/DD/YYYY");
            lstValues.Add("1", "DD/MM/YYYY");
            param.Enumerations = lstValues;
            paramList.Add(param);

            //language
            param = new Parameter()
            {
                Name = "LANGUAGE_SELECTION",
                DisplayName = "Language",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 34,
                FunctionalLockOut = 1,
                LockOutBitOffset = 4,
                IsLockEnable = true
            };

            // Three languages, keyed "0" to "2"; the default "0" is "ENGLISH".
            lstValues = new Dictionary<string, string>();
            lstValues.Add("0", "ENGLISH");
            lstValues.Add("1", "SPANISH");
            lstValues.Add("2", "FRENCH");
            param.Enumerations = lstValues;
            paramList.Add(param);

            #endregion

            #region OtherSettings

            // Later entries that use subGroup land in "Other Settings"; DISPLAY_AUTO_DIM,
            // DISPLAY_BRIGHTNESS and HOUR_FORMAT set "View Preferences" directly instead.
            subGroup = "Other Settings";

            //auto dim
            param = new Parameter()
            {
                Name = "DISPLAY_AUTO_DIM",
                DisplayName = "Auto Dim",
                Category = "View Preferences",
                DataType = typeof(byte),
                Value = "1",
                ParameterType = ParameterType,
                IntellisetId = 35,
                FunctionalLockOut = 1,
                LockOutBitOffset = 5
            };

            // Reuses this method's lstYesNo instance; the default "1" is "Yes".
            param.Enumerations = lstYesNo;
            paramList.Add(param);

            //Brightness
            param = new Parameter()
            {
                Name = "DISPLAY_BRIGHTNESS",
                DisplayName = "Brightness",
                Category = "View Preferences",
                DataType = typeof(byte),
                Value = "5",
                ParameterType = ParameterType,
                IntellisetId = 36,
                FunctionalLockOut = 1,
                LockOutBitOffset = 6
            };

            // The loop builds keys "1" to "10" with labels "10%" to "100%"; for i = 3 the key is
            // "3" and the label "30%". There is no key "0", and the default Value "5" shows as
            // "50%".
            lstValues = new Dictionary<string, string>();
            for (int i = 1; i <= 10; i++)
            {
                lstValues.Add(i.ToString(), string.Format("{0}%", i * 10));
            }
            param.Enumerations = lstValues;
            paramList.Add(param);

            //Pretrip Type
            param = new Parameter()
            {
                Name = "PRETRIP_TYPE",
                DisplayName = "Pretrip Type",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 37,
                FunctionalLockOut = 1,
                LockOutBitOffset = 7
            };

            // Two pretrip choices; the default "0" is "Short".
            lstValues = new Dictionary<string, string>();
            lstValues.Add("0", "Short");
            lstValues.Add("1", "Long");
            param.Enumerations = lstValues;
            paramList.Add(param);

            //Alarm Description
            param = new Parameter()
            {
                Name = "DISPLAY_ALARM_DESC",
                DisplayName = "Alarm Description",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "1",
                ParameterType = ParameterType,
                IntellisetId = 42,
                FunctionalLockOut = 2,
                LockOutBitOffset = 0
            };

            // First entry in lock-out group 2, at offset 0.
            param.Enumerations = lstYesNo;
            paramList.Add(param);


            //Mode
            param = new Parameter()
            {
                Name = "VELNOLOR_RUN_MODE",
                DisplayName = "VELNOLOR Mode",
                Category = subGroup,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType,
                IntellisetId = 43,
                FunctionalLockOut = 2,
                LockOutBitOffset = 1
            };

            // Five modes keyed "0" to "4"; the default "0" is "OFF".
            lstValues = new Dictionary<string, string>();
            lstValues.Add("0", "OFF");
            lstValues.Add("1", "MANUAL COOL");
            lstValues.Add("2", "MANUAL HEAT");
            lstValues.Add("3", "MANUAL FAN ONLY");
            lstValues.Add("4", "COMFORT MONITOR");
            param.Enumerations = lstValues;
            paramList.Add(param);

            //hour format
            param = new Parameter()
            {
                Name = "HOUR_FORMAT",
                DisplayName = "Hour Format",
                Category = "View Preferences",
                DataType = typeof(byte),
                Value = "1",
                ParameterType = ParameterType,
                IntellisetId = 55,
                FunctionalLockOut = 3,
                LockOutBitOffset = 5,
                IsLockEnable = true
            };
            // The default "1" is "12 Hrs", so "0" selects the 24-hour format. This is the only
            // entry in lock-out group 3, at offset 5.
            lstValues = new Dictionary<string, string>();
            lstValues.Add("0", "24 Hrs");
            lstValues.Add("1", "12 Hrs");
            param.Enumerations = lstValues;
            paramList.Add(param);

            #endregion

            // Returns the 10 entries; ConfigFunctionalParameters appends them after the
            // configuration list.
            return paramList;
        }

        #endregion
    }
}
