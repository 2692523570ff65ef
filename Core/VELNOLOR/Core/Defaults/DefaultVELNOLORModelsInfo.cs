/*
 * Supplies the hard-coded VELNOLOR model list and builds the parameter definitions used for those
 * models. GetDefaultModels builds five ModelInfo records once and caches them in a static list.
 * GetKnownModelMappingId checks an incoming mapping ID against that list and replaces an unknown
 * ID with NO_VALUE. The two parameter getters pass the checked ID to VELNOLORModelParamterInfo,
 * which starts from the base parameter lists and, for config/functional parameters, appends
 * model-specific lockout, timer, alarm and set point entries. The getters then filter by
 * ParameterType, and the FUNCTIONAL_LOCKOUT filter also appends four FUNC_PARAM_LOCKOUT entries;
 * hour meter parameters are built separately with zero values.
 */
using VELNOLOR.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Renritia.Common;
using Renritia.Common.Data;

namespace VELNOLOR.Core.Defaults
{
    /// <summary>
    /// Hard Coded default model of VELNOLOR, Used to push default_configuration to Obderia Unit
    /// </summary>
    public class DefaultVELNOLORModelsInfo
    {
        /// <summary>
        /// Static cache shared by every caller; it stays null until GetDefaultModels first runs,
        /// and after that the same list instance is handed out.
        /// </summary>
        private static List<ModelInfo> DefaultModels;

        /// <summary>
        /// Get VELNOLOR default
        /// </summary>
        /// <returns></returns>
        public static List<ModelInfo> GetDefaultModels()
        {
            // Rebuilds when the list was never built or has been emptied, for example by a caller
            // calling Clear on the returned list. A non-empty list is returned as it is, even if a
            // caller has added or removed entries.
            if (DefaultModels == null || DefaultModels.Count == 0)
            {
                // A fresh list replaces the old reference, so a caller still holding an emptied
                // list does not see the rebuilt entries.
                DefaultModels = new List<ModelInfo>();
                // Each entry pairs a mapping ID with a unit model number and the name of its
                // defaults file; the order here is the order callers see when they enumerate.
                DefaultModels.Add(new ModelInfo { MappingID = (int)SystemConfigData.ModelMappingId.BLANK_MODEL, UnitModelNumber = "BLANKMODEL", CurrentFile = "BLANKMODEL_Defaults" });
                DefaultModels.Add(new ModelInfo { MappingID = (int)SystemConfigData.ModelMappingId.ASPEN_200INT_MAPPING_ID, UnitModelNumber = "A-INT", CurrentFile = "A_INT_Defaults" });
                DefaultModels.Add(new ModelInfo { MappingID = (int)SystemConfigData.ModelMappingId.ASPEN_210STA_MAPPING_ID, UnitModelNumber = "A-STA", CurrentFile = "A_STA_Defaults" });
                DefaultModels.Add(new ModelInfo { MappingID = (int)SystemConfigData.ModelMappingId.ASPEN_230SKY_MAPPING_ID, UnitModelNumber = "A-SKY", CurrentFile = "A_SKY_Defaults" });
                DefaultModels.Add(new ModelInfo { MappingID = (int)SystemConfigData.ModelMappingId.ASPEN_220PWR_MAPPING_ID, UnitModelNumber = "A-PWR", CurrentFile = "A_PWR_Defaults" });
            }
            // Returns the shared cached instance rather than a copy, so changes a caller makes are
            // visible to later callers and to GetKnownModelMappingId.
            return DefaultModels;
        }

        /// <summary>
        /// Returns the mapping ID again if a matching model exists, otherwise -1; an ID outside
        /// the model list passes on as -1.
        /// </summary>
        private static int GetKnownModelMappingId(int modelMappingID)
        {
            // Linear scan over the cached list, building it first if needed. If two entries had
            // the same ID, FirstOrDefault would keep the first, but the returned value would be
            // the same ID either way.
            var model = GetDefaultModels().Where(m => m.MappingID == modelMappingID).FirstOrDefault();
            // An ID not found among the five entries reaches the parameter builders as NO_VALUE
            // rather than as itself.
            if (model == null)
                return (int)SystemConfigData.ModelMappingId.NO_VALUE; return model.MappingID;
        }

        /// <summary>
        /// The default ANALOG_DIGITAL returns the whole list unfiltered; any other value keeps only
        /// parameters whose ParameterType string equals that enum name.
        /// </summary>
        internal static IEnumerable<Parameter> GetAllAnalogDigitalParams(int modelMappingID, ParameterType parameterType = ParameterType.ANALOG_DIGITAL)
        {
            // All 4 models are equals
            IEnumerable<Parameter> _aDParameters = new List<Parameter>(new VELNOLORModelParamterInfo(GetKnownModelMappingId(modelMappingID)).AnalogDigitalParameters());
            // The base list is copied into a new List first, so filtering never touches the list
            // the parameter info object produced.
            if (parameterType != ParameterType.ANALOG_DIGITAL)
            {
                // Where is lazy, so the filter runs each time the returned sequence is enumerated
                // rather than here.
                _aDParameters = _aDParameters.Where(x => x.ParameterType == parameterType.ToString());
            }
            return _aDParameters;
        }

        /// <summary>
        /// With the default DEFAULTS, the full list is returned, base plus model-specific entries,
        /// without the four FUNC_PARAM_LOCKOUT parameters.
        /// </summary>
        internal static List<Parameter> GetAllConfigFunctionalParams(int modelMappingID, ParameterType parameterType = ParameterType.DEFAULTS)
        {
            // ConfigFunctionalParameters builds a new list on each call, base entries first and
            // model-specific ones after them, and that list is copied again here.
            List<Parameter> cfParameters = new List<Parameter>(new VELNOLORModelParamterInfo(GetKnownModelMappingId(modelMappingID)).ConfigFunctionalParameters());
            if (parameterType != ParameterType.DEFAULTS)
            {
                // ToList is needed because the lockout branch below calls AddRange, which needs a
                // List rather than a lazy sequence.
                cfParameters = cfParameters.Where(x => x.ParameterType == parameterType.ToString()).ToList();
            }
            // Runs after the filter, so the four appended entries are never filtered out. With
            // FUNCTIONAL_LOCKOUT, the result is the 19 lockout-type parameters added in this file,
            // plus any base ones of that type, followed by the four FUNC_PARAM_LOCKOUT entries.
            if (parameterType == ParameterType.FUNCTIONAL_LOCKOUT)
            {
                //Functional lock parameters added to Defaults as ConfigFunctional priority is 2
                cfParameters.AddRange(GetFunctionalLockParameters());
            }
            return cfParameters;
        }

        /// <summary>
        /// Builds a new list of four byte parameters on each call, with FunctionalLockOut set to 1,
        /// 2, 3 and 4 in that order. These are the same numbers the model-specific lockout
        /// parameters use. No Value, DisplayName or Category is set on them.
        /// </summary>
        private static List<Parameter> GetFunctionalLockParameters()
        {
            List<Parameter> parameters = new List<Parameter>();
            Parameter parameter = null;
            parameter = new Parameter()
            {
                Name = "FUNC_PARAM_LOCKOUT1",
                DataType = typeof(byte),
                ParameterType = ParameterType.FUNCTIONAL_LOCKOUT.ToString(),
                FunctionalLockOut = 1,
                IntellisetId = (int)SystemConfigData.ParameterIntellisetId.FUNC_PARAM_LOCKOUT1_ID
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "FUNC_PARAM_LOCKOUT2",
                DataType = typeof(byte),
                ParameterType = ParameterType.FUNCTIONAL_LOCKOUT.ToString(),
                FunctionalLockOut = 2,
                IntellisetId = (int)SystemConfigData.ParameterIntellisetId.FUNC_PARAM_LOCKOUT2_ID
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "FUNC_PARAM_LOCKOUT3",
                DataType = typeof(byte),
                ParameterType = ParameterType.FUNCTIONAL_LOCKOUT.ToString(),
                FunctionalLockOut = 3,
                IntellisetId = (int)SystemConfigData.ParameterIntellisetId.FUNC_PARAM_LOCKOUT3_ID
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "FUNC_PARAM_LOCKOUT4",
                DataType = typeof(byte),
                ParameterType = ParameterType.FUNCTIONAL_LOCKOUT.ToString(),
                FunctionalLockOut = 4,
                IntellisetId = (int)SystemConfigData.ParameterIntellisetId.FUNC_PARAM_LOCKOUT4_ID
            };
            parameters.Add(parameter);
            return parameters;
        }

        /// <summary>
        /// Returns six counters, each a byte with Value "0" and the HOURS unit type. A new list is
        /// built on each call, so callers may change the values freely. No ParameterType or
        /// Category is set, and none of these entries are added to the config or analog lists
        /// above.
        /// </summary>
        public static List<Parameter> GetHourMeterParameters()
        {
            List<Parameter> parameters = new List<Parameter>();
            Parameter parameter = new Parameter()
            {
                Name = "ENGINE_HOURS",
                DisplayName = "Engine Hours",
                Value = "0",
                DataType = typeof(byte),
                UnitType = ParameterUnitType.HOURS
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "ELECTRIC_SHORE_POWER_HOURS",
                DisplayName = "Shore Hour",
                Value = "0",
                DataType = typeof(byte),
                UnitType = ParameterUnitType.HOURS
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "SWITCH_ON_HOURS",
                DisplayName = "Switch On Hour",
                Value = "0",
                DataType = typeof(byte),
                UnitType = ParameterUnitType.HOURS
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "STARTER_CYCLES",
                DisplayName = "Starter Cycle Hour",
                Value = "0",
                DataType = typeof(byte),
                UnitType = ParameterUnitType.HOURS
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "COMPRESSOR_HOURS",
                DisplayName = "Compressor Hour",
                Value = "0",
                DataType = typeof(byte),
                UnitType = ParameterUnitType.HOURS
            };
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "MAINTENANCE_HOURS",
                DisplayName = "Maintenance Hour",
                Value = "0",
                DataType = typeof(byte),
                UnitType = ParameterUnitType.HOURS
            };
            parameters.Add(parameter);
            return parameters;
        }
    }

    /// <summary>
    /// Parameters information for SAPU models
    /// </summary>
    internal class VELNOLORModelParamterInfo : BaseParamterInfo
    {
        /// <summary>
        /// Set once in the constructor; only ConfigFunctionalParameters reads it, to pick the two
        /// model-specific value overrides.
        /// </summary>
        private SystemConfigData.ModelMappingId _modelMappingId;

        internal VELNOLORModelParamterInfo(int modelMappingId)
        {
            // The cast does no range check, so NO_VALUE or any other int is stored as it is.
            _modelMappingId = (SystemConfigData.ModelMappingId)modelMappingId;
        }


        /// <summary>
        /// Passes the base list through unchanged; the stored model ID plays no part in
        /// analog/digital parameters.
        /// </summary>
        internal override IList<Parameter> AnalogDigitalParameters()
        {
            return base.AnalogDigitalParameters();
        }

        /// <summary>
        /// Returns the base config/functional list with this model's changes applied and the
        /// model-specific entries appended.
        /// </summary>
        internal override List<Parameter> ConfigFunctionalParameters()
        {
            // The try covers both the base call and the additions; on any exception the method
            // returns null, never a partly filled list.
            try
            {
                List<Parameter> parameters = base.ConfigFunctionalParameters();
                //Adding VELNOLOR model specific parameters
                VELNOLORModelSpecificConfig_FunctionalParameters(_modelMappingId, parameters);
                return parameters;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Changes the passed list in place. First it overrides values of two base parameters for
        /// two models, then it appends 22 parameters in a fixed order after the base ones. Names
        /// are not checked, so a base entry with the same Name would appear twice.
        /// </summary>
        private static void VELNOLORModelSpecificConfig_FunctionalParameters(SystemConfigData.ModelMappingId modelMappingId, List<Parameter> parameters)
        {
            string category; Parameter parameter;

            // Reassigned to a new dictionary for most parameters, so each keeps its own map. The
            // exception is timer 1's day parameter, which gets the shared day map.
            Dictionary<string, string> signalIRMap;
            // noYesMap is shared by two parameters and OffOnMap by four, as the same object.
            // Editing the Enumerations of one of them changes all the others that use that map.
            Dictionary<string, string> noYesMap = new Dictionary<string, string>();
            noYesMap.Add("0", "No");
            noYesMap.Add("1", "Yes");
            Dictionary<string, string> OffOnMap = new Dictionary<string, string>();
            OffOnMap.Add("0", "Off");
            OffOnMap.Add("1", "On");

            // Key "0" means every day and "1" to "7" run Sunday to Saturday. Both timer day
            // parameters reference this one dictionary.
            Dictionary<string, string> dayOfWeekForTimers = new Dictionary<string, string>();
            dayOfWeekForTimers.Add("0", "Every Day");
            dayOfWeekForTimers.Add("1", "Sunday");
            dayOfWeekForTimers.Add("2", "Monday");
            dayOfWeekForTimers.Add("3", "Tuesday");
            dayOfWeekForTimers.Add("4", "Wednesday");
            dayOfWeekForTimers.Add("5", "Thursday");
            dayOfWeekForTimers.Add("6", "Friday");
            dayOfWeekForTimers.Add("7", "Saturday");

            //As per A_INT existing file 
            if (modelMappingId == SystemConfigData.ModelMappingId.MODEL_A_SKY)
            {
                // Find returns the first parameter with exactly this Name; if none exists, nothing
                // changes. Because this runs before the additions below, only base parameters can
                // match.
                Parameter dpfInstalled = parameters.Find(x => x.Name == "DPF_INSTALLED"); if (dpfInstalled != null)
                    dpfInstalled.Value = "1";
            }
            //As per A_INT existing file 
            if (modelMappingId == SystemConfigData.ModelMappingId.MODEL_A_STA)
            {
                // Same pattern as the DPF override, but applied only when the stored ID equals
                // MODEL_A_STA.
                Parameter radFanInstalled = parameters.Find(x => x.Name == "RADIATOR_FAN_INSTALLED"); if (radFanInstalled != null)
                    radFanInstalled.Value = "1";
            }

            // Every parameter added until pType is reassigned further down carries
            // FUNCTIONAL_LOCKOUT, so these are the entries the FUNCTIONAL_LOCKOUT filter keeps.
            string pType = ParameterType.FUNCTIONAL_LOCKOUT.ToString();
            category = "Other Settings";
            // The (FunctionalLockOut, LockOutBitOffset) pairs used below are all distinct. The
            // ones still unused are FunctionalLockOut 1 at offsets 1–7, 2 at offsets 0–1, 3 at
            // offset 5, and 4 at offsets 5–7.
            parameter = new Parameter()
            {
                Name = "CONTROL_PROBE",
                DisplayName = "Control Probe",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = pType,
                FunctionalLockOut = 1,
                LockOutBitOffset = 0,
                IntellisetId = 30
            };
            // Three choices keyed "0" to "2"; the default "0" selects CABIN.
            signalIRMap = new Dictionary<string, string>();
            signalIRMap.Add("0", "CABIN");
            signalIRMap.Add("1", "RAT");
            signalIRMap.Add("2", "SAT");
            parameter.Enumerations = signalIRMap;
            parameters.Add(parameter);

            parameter = new Parameter()
            {
                Name = "MANUAL_MODE_MAX_RUN_TIME",
                DisplayName = "Manual Mode Max Runtime",
                Category = category,
                DataType = typeof(byte),
                Value = "8",
                ParameterType = pType,
                IntellisetId = 44,
                FunctionalLockOut = 2,
                LockOutBitOffset = 2
            };
            signalIRMap = new Dictionary<string, string>();
            // Keys and labels run from 2 to 24, 23 entries in all; the default "8" is one of them.
            for (int i = 2; i <= 24; i++)
            {
                signalIRMap.Add(i.ToString(), i.ToString());
            }
            parameter.Enumerations = signalIRMap;
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "MANUAL_MODE_MAX_RT_ENABLE",
                DisplayName = "Manual Mode Max Runtime Enable",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = pType,
                IntellisetId = 45,
                FunctionalLockOut = 2,
                LockOutBitOffset = 3
            };
            // Shared noYesMap; the default "0" shows as No.
            parameter.Enumerations = noYesMap;
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "OUTLET_ENABLE_SET",
                DisplayName = "Outlet",
                Category = category,
                DataType = typeof(byte),
                Value = "1",
                ParameterType = pType,
                IntellisetId = 46,
                FunctionalLockOut = 2,
                LockOutBitOffset = 4
            };
            // Shared OffOnMap; the default "1" shows as On, unlike the other on/off parameters
            // here, which default to Off.
            parameter.Enumerations = OffOnMap;
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER_START_ENABLED",
                DisplayName = "Auto Timer - On/Off",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = pType,
                IntellisetId = 47,
                FunctionalLockOut = 2,
                LockOutBitOffset = 5
            };
            parameter.Enumerations = OffOnMap;
            parameters.Add(parameter);
            //Slot reduced to add Activate Time
            signalIRMap = dayOfWeekForTimers;
            // Its Enumerations is the shared day map, so the default "0" shows as Every Day.
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER1_ACTIVATE_DAY",
                DisplayName = "Timer 1",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = pType,
                IntellisetId = 48,
                FunctionalLockOut = 2,
                LockOutBitOffset = 6
            };
            parameter.Enumerations = signalIRMap;
            parameters.Add(parameter);
            //Added schedule feature for VELNOLOR- 
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER1_ACTIVATE_TIME",
                DisplayName = "Auto Timer1 Activate Time",
                Category = category,
                DataType = typeof(float),
                IsSplitValue = true,
                MinValue = 0,
                MaxValue = 1439,
                Value = "480",
                HourValue = "8",
                MinuteValue = "0",
                ParameterType = pType,
                UnitType = ParameterUnitType.HOURS,
                UnitTypeAsString = "Hrs",
                SubUnitTypeAsString = "Min",
                IntellisetId = 56,
                FunctionalLockOut = 3,
                LockOutBitOffset = 6
            };
            // Value, HourValue and MinuteValue agree if Value counts minutes: 8 × 60 + 0 = 480.
            // MaxValue 1439 is 23 × 60 + 59, which is the last hour and minute in the two lists
            // built here.
            signalIRMap = new Dictionary<string, string>(24);
            // Hours 0 to 23, used both as keys and as labels.
            for (int i = 0; i < 24; i++)
            {
                signalIRMap.Add(i.ToString(), i.ToString());
            }
            parameter.Enumerations = signalIRMap;

            // Minutes 0 to 59 go into EnumerationsSub, the second half of the split value.
            Dictionary<string, string> signalIRMap2 = new Dictionary<string, string>(60);
            for (int i = 0; i < 60; i++)
            {
                signalIRMap2.Add(i.ToString(), i.ToString());
            }
            parameter.EnumerationsSub = signalIRMap2;
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER1_START_DURATION",
                DisplayName = "Auto Timer1 Start Duration",
                Category = category,
                DataType = typeof(float),
                IsSplitValue = true,
                MinValue = 0,
                MaxValue = 600,
                Value = "60",
                HourValue = "1",
                MinuteValue = "0",
                UnitType = ParameterUnitType.HOURS,
                UnitTypeAsString = "Hrs",
                SubUnitTypeAsString = "Min",
                ParameterType = pType,
                IntellisetId = 57,
                FunctionalLockOut = 3,
                LockOutBitOffset = 7
            };
            //Duration now supports more hours
            signalIRMap = new Dictionary<string, string>(24);
            // Only hours 0 to 9 are added; the capacity of 24 is just a size hint. The default 60
            // is 1 × 60 + 0, which matches HourValue "1" and MinuteValue "0".
            for (int i = 0; i < 10; i++)
            {
                signalIRMap.Add(i.ToString(), i.ToString());
            }
            parameter.Enumerations = signalIRMap;

            // Same 0–59 minute list as timer 1, built as a separate dictionary.
            signalIRMap2 = new Dictionary<string, string>(60);
            for (int i = 0; i < 60; i++)
            {
                signalIRMap2.Add(i.ToString(), i.ToString());
            }
            parameter.EnumerationsSub = signalIRMap2;
            parameters.Add(parameter);
            //Current cabin temperature shall be auto filled to auto timer 1 setpoint
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER1_SETPOINT",
                DisplayName = "Auto Timer1 Set Point",
                Category = category,
                DataType = typeof(float),
                MinValue = 18,
                MaxValue = 30,
                Value = "21.0",
                UnitType = ParameterUnitType.TEMPERATURE,
                UnitTypeAsString = "°C",
                ParameterType = pType,
                IntellisetId = 58,
                FunctionalLockOut = 4,
                LockOutBitOffset = 0
            };
            // No Enumerations are set; this is a float between 18 and 30 with default 21.0 °C, the
            // same range as MINIMUM_SETPOINT and MAXIMUM_SETPOINT at the end.
            parameters.Add(parameter);
            //Added from Intelliset - Auto Timer - Timer 2
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER2_ACTIVATE_DAY",
                DisplayName = "Timer 2",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = pType,
                IntellisetId = 49,
                FunctionalLockOut = 2,
                LockOutBitOffset = 7
            };
            // Uses the same day dictionary object as timer 1, not a copy.
            parameter.Enumerations = dayOfWeekForTimers;
            parameters.Add(parameter);
            //timer add
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER2_ACTIVATE_TIME",
                DisplayName = "Auto Timer2 Activate Time",
                Category = category,
                DataType = typeof(float),
                IsSplitValue = true,
                MinValue = 0,
                MaxValue = 1439,
                Value = "480",
                HourValue = "8",
                MinuteValue = "0",
                ParameterType = pType,
                UnitType = ParameterUnitType.HOURS,
                UnitTypeAsString = "Hrs",
                SubUnitTypeAsString = "Min",
                IntellisetId = 59,
                FunctionalLockOut = 4,
                LockOutBitOffset = 1
            };

            // Built fresh rather than reusing timer 1's lists, so each timer's time picker has its
            // own dictionaries.
            signalIRMap = new Dictionary<string, string>(24);
            for (int i = 0; i < 24; i++)
            {
                signalIRMap.Add(i.ToString(), i.ToString());
            }
            parameter.Enumerations = signalIRMap;

            signalIRMap2 = new Dictionary<string, string>(60);
            for (int i = 0; i < 60; i++)
            {
                signalIRMap2.Add(i.ToString(), i.ToString());
            }
            parameter.EnumerationsSub = signalIRMap2;

            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER2_START_DURATION",
                DisplayName = "Auto Timer2 Start Duration",
                Category = category,
                DataType = typeof(float),
                IsSplitValue = true,
                MinValue = 0,
                MaxValue = 600,
                Value = "60",
                HourValue = "1",
                MinuteValue = "0",
                UnitTypeAsString = "Hrs",
                SubUnitTypeAsString = "Min",
                UnitType = ParameterUnitType.HOURS,
                ParameterType = pType,
                IntellisetId = 60,
                FunctionalLockOut = 4,
                LockOutBitOffset = 2
            };

            //Duration now supports more hours
            signalIRMap = new Dictionary<string, string>(24);
            // Same 0–9 hour range as timer 1's duration; the default 60 again splits to 1 hour 0
            // minutes.
            for (int i = 0; i < 10; i++)
            {
                signalIRMap.Add(i.ToString(), i.ToString());
            }
            parameter.Enumerations = signalIRMap;

            signalIRMap2 = new Dictionary<string, string>(60);
            for (int i = 0; i < 60; i++)
            {
                signalIRMap2.Add(i.ToString(), i.ToString());
            }
            parameter.EnumerationsSub = signalIRMap2;

            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "AUTO_TIMER2_SETPOINT",
                DisplayName = "Auto Timer2 Set Point",
                Category = category,
                DataType = typeof(float),
                MinValue = 18,
                MaxValue = 30,
                Value = "21.0",
                UnitType = ParameterUnitType.TEMPERATURE,
                UnitTypeAsString = "°C",
                ParameterType = pType,
                IntellisetId = 61,
                FunctionalLockOut = 4,
                LockOutBitOffset = 3
            };
            // Mirrors timer 1's set point except for IntellisetId and the lockout slot.
            parameters.Add(parameter);

            parameter = new Parameter()
            {
                Name = "AUTO_TEMP_START_ENABLED",
                DisplayName = "Auto Temp Start - On/Off",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = pType,
                IntellisetId = 50,
                FunctionalLockOut = 3,
                LockOutBitOffset = 0,
                IsLockEnable = true
            };
            // Shared OffOnMap; IsLockEnable is set here and on the battery monitor switch only.
            parameter.Enumerations = OffOnMap;
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "AUTO_TEMP_START_TRIGGER",
                DisplayName = "Temp Start - Temp",
                Category = category,
                DataType = typeof(byte),
                Value = "10",
                ParameterType = pType,
                IntellisetId = 51,
                FunctionalLockOut = 3,
                LockOutBitOffset = 1
            };

            signalIRMap = new Dictionary<string, string>();
            // The key is the stored value and the label is that value minus 20 °C.
            int counter = -20;
            for (int i = 0; i <= 25; i++)
            {
                // For example, i = 0 gives "0" → "-20°C", the default i = 10 gives "-10°C", and i
                // = 25 gives "5°C", so 26 entries in all.
                signalIRMap.Add(i.ToString(), string.Format("{0}°C", counter));
                counter++;
            }
            parameter.Enumerations = signalIRMap;
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "AUTO_TEMP_START_DURATION",
                DisplayName = "Temp Start - Duration",
                Category = category,
                DataType = typeof(byte),
                Value = "2",
                ParameterType = pType,
                IntellisetId = 52,
                FunctionalLockOut = 3,
                LockOutBitOffset = 2
            };

            signalIRMap = new Dictionary<string, string>();
            // Four choices from 1 to 4 hours with no key "0"; the default "2" shows as "2 Hrs".
            signalIRMap.Add("1", "1 Hrs");
            signalIRMap.Add("2", "2 Hrs");
            signalIRMap.Add("3", "3 Hrs");
            signalIRMap.Add("4", "4 Hrs");
            parameter.Enumerations = signalIRMap;

            parameters.Add(parameter);

            parameter = new Parameter()
            {
                Name = "AUTO_BATTERY_MONITOR_ENABLED",
                DisplayName = "Auto Battery Monitor Enabled - On/Off",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = pType,
                IntellisetId = 53,
                FunctionalLockOut = 3,
                LockOutBitOffset = 3,
                IsLockEnable = true
            };
            //Fix to add ENABLED in the existing map
            parameter.Enumerations = OffOnMap;
            // Shared OffOnMap, the same object used by the other three on/off parameters.
            parameters.Add(parameter);
            parameter = new Parameter()
            {
                Name = "AUTO_BATTERY_MON_INIT_VOLTS",
                DisplayName = "Battery Voltage",
                Category = category,
                DataType = typeof(byte),
                Value = "118",
                ParameterType = pType,
                IntellisetId = 54,
                FunctionalLockOut = 3,
                LockOutBitOffset = 4
            };
            //Battery voltage enumarations
            signalIRMap = new Dictionary<string, string>();
            // Keys 110 to 135 are tenths of a volt: 110 shows as "11.0V" and the default 118 as
            // "11.8V". The "n1" format follows the current culture, so the decimal separator can
            // differ between machines.
            for (int value = 110; value <= 135; value++)
            {
                signalIRMap.Add(value.ToString(), string.Format("{0}V", (value / 10.0).ToString("n1")));
            }
            parameter.Enumerations = signalIRMap;
            parameters.Add(parameter);
            
            // A float with no Enumerations, ranging from 30 to 1440 with default 480.
            parameter = new Parameter()
            {
                Name = "COMFORT_MONITOR_MAX_DURATION",
                DisplayName = "Comfort Monitor Max Duration",
                Category = category,
                DataType = typeof(float),
                MinValue = 30,
                MaxValue = 1440,
                Value = "480",
                ParameterType = pType,
                UnitType = ParameterUnitType.HOURS,
                UnitTypeAsString = "Min",
                IntellisetId = 62,
                FunctionalLockOut = 4,
                LockOutBitOffset = 4
            };
            parameters.Add(parameter);

            // From here on, parameters carry OTHER and no lockout fields. The FUNCTIONAL_LOCKOUT
            // filter drops them, while DEFAULTS keeps them.
            pType = ParameterType.OTHER.ToString();

            category = "Alarm Settings";
            // ParameterType is set directly rather than through pType, but it holds the same OTHER
            // string.
            parameter = new Parameter()
            {
                Name = "COMPRESSOR_ALARM_SHUTDOWN",
                DisplayName = "Compressor Alarm Shutdown",
                Category = category,
                DataType = typeof(byte),
                Value = "0",
                ParameterType = ParameterType.OTHER.ToString(),
                IntellisetId = 12
            };
            parameter.Enumerations = noYesMap;
            parameters.Add(parameter);

            category = "Set Point(s) & Range Lock";
            // Both set point bounds share the range 18–30; their defaults, 18.0 and 30.0, are the
            // two ends of that range.
            parameter = new Parameter()
            {
                Name = "MINIMUM_SETPOINT",
                DisplayName = "Min Set Point",
                Category = category,
                DataType = typeof(float),
                MinValue = 18,
                MaxValue = 30,
                Value = "18.0",
                UnitType = ParameterUnitType.TEMPERATURE,
                UnitTypeAsString = "°C",
                ParameterType = pType,
                IntellisetId = 25
            };
            parameters.Add(parameter);

            parameter = new Parameter()
            {
                Name = "MAXIMUM_SETPOINT",
                DisplayName = "Max Set Point",
                Category = category,
                DataType = typeof(float),
                MinValue = 18,
                MaxValue = 30,
                Value = "30.0",
                UnitType = ParameterUnitType.TEMPERATURE,
                UnitTypeAsString = "°C",
                ParameterType = pType,
                IntellisetId = 26
            };
            parameters.Add(parameter);
        }
    }
}
