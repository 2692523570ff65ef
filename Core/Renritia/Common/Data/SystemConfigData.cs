/*
 * Builds the parameter catalogue for configuration data: SystemConfigData keeps one
 * IntellisetElementInfo per parameter id in SetFileParameters and one IntellisetModelInfo per
 * model id in ModelIntellisetData. Every parameter name constant has a value spelled exactly like
 * its identifier. That same string appears as ParameterName in the catalogue and as a literal in
 * each model's RangeProtectParams, so names from the two tables compare by plain string equality.
 * Callers reach the tables only through the lazily created INSTANCE, so both dictionaries are
 * built once and every caller reads and writes the same objects. IntellisetModelExtras can hang
 * off a model entry to group parameters under one id with a bit length and offsets.
 */
using System;
using System.Collections.Generic;

namespace Renritia.Common.Data
{
    /// <summary>
    /// Describes one configurable parameter: its name, numeric id, value type and boxed default,
    /// plus optional bounds and flags. Catalogue entries are built with object initializers, so any
    /// field not named there keeps its C# default of false, 0, null or the zero value of
    /// ParameterUnitType; IsMaintenance is the one field that starts true.
    /// </summary>
    public class IntellisetElementInfo
    {

        /// <summary>
        /// The dictionary is keyed by id, not by name. To match a name from a RangeProtectParams
        /// list to its catalogue entry, search the entries for an equal ParameterName.
        /// </summary>
        public string ParameterName;
        /// <summary>
        /// Boxed, so reading it needs an unbox to the exact type that was boxed: an entry created
        /// with (byte)0 unboxes with (byte), and the setpoint entries created with 18.0f and 30.0f
        /// unbox with (float). Unboxing to any other type throws InvalidCastException.
        /// </summary>
        public object DefaultValue;
        /// <summary>
        /// Left unset in twelve catalogue entries: the ten from ADDITIONAL_DATA_ID through
        /// FFH_INSTALLED_ID, plus VOLTAGE_FOR_SS_RESTART and ENG_COOL_OVERRIDE. Those entries carry
        /// ParameterUnitType's zero value.
        /// </summary>
        public ParameterUnitType ParameterType;
        /// <summary>
        /// Only typeof(byte) and typeof(float) occur in the catalogue. Six entries are float: the
        /// two setpoints, TECHNICIAN_PIN_CODE, VOLTAGE_FOR_SS_RESTART, ENG_COOL_OVERRIDE and
        /// COMFORT_MONITOR_MAX_DURATION. The other 48 are byte.
        /// </summary>
        public Type ValueType;
        /// <summary>
        /// In SetFileParameters every entry sets this to the same int as its dictionary key, so
        /// code holding only an entry can get back to its key without searching.
        /// </summary>
        public int IntellisetId;
        /// <summary>
        /// No catalogue entry assigns this, so it reads 0 throughout SetFileParameters.
        /// </summary>
        public int UniqueParameterID;
        /// <summary>
        /// Every catalogue entry also sets this to true explicitly, so a false here only appears
        /// where someone changes it.
        /// </summary>
        public bool IsMaintenance = true;
        /// <summary>
        /// IsReadOnly, IsEnabled and IsVisible are never assigned in the catalogue, so all three
        /// read false in every entry until set.
        /// </summary>
        public bool IsReadOnly;
        public bool IsEnabled;
        public bool IsVisible;
        /// <summary>
        /// MinValue and MaxValue are boxed bounds that only MINIMUM_SETPOINT and MAXIMUM_SETPOINT
        /// set, both to 18.0f and 30.0f. In every other entry both are null, so a range check has
        /// to allow for a missing bound.
        /// </summary>
        public object MinValue;
        public object MaxValue;
        /// <summary>
        /// Stays null in every catalogue entry; code that iterates it needs a null check first.
        /// </summary>
        public List<string> DependentElements;
        /// <summary>
        /// WriteOnCard, Increment and IsApplicableForAllIntellisets are not assigned by any
        /// catalogue entry, so they read false, 0 and false there.
        /// </summary>
        public bool WriteOnCard;
        public int Increment;
        public bool IsApplicableForAllIntellisets;
        /// <summary>
        /// This BitLength and the two Has flags below are left unset in the catalogue and read 0
        /// and false. IntellisetModelExtras keeps its own BitLength for a whole group of
        /// parameters.
        /// </summary>
        public int BitLength;
        public bool HasPacketParams;
        public bool HasLockoutParams;
    }

    public class IntellisetInfo
    {
    }

    /// <summary>
    /// Per-model settings. The ModelIntellisetData entries only set IsRangeProtect and
    /// RangeProtectParams, so in them MaxIntellisets stays 4 and DefaultIntellisetName keeps its
    /// initializer text. In those entries both Has flags stay false and both extras dictionaries
    /// stay null.
    /// </summary>
    public class IntellisetModelInfo
    {
        /// <summary>
        /// True in all four ModelIntellisetData entries.
        /// </summary>
        public bool IsRangeProtect;
        /// <summary>
        /// Parameter names as plain string literals rather than references to the constants. A
        /// literal that differs by even one character from a ParameterName matches no catalogue
        /// entry, and nothing in this class checks them.
        /// </summary>
        public List<string> RangeProtectParams;
        public int MaxIntellisets = 4;
        public string DefaultIntellisetName = "STANDARD INTELLISET";
        public bool HasPacketStructure;
        public bool HasLockOutBits;
        /// <summary>
        /// Both extras dictionaries start null and are separate from HasPacketStructure and
        /// HasLockOutBits. Setting a flag does not create the matching dictionary, so test the
        /// dictionary for null as well as the flag.
        /// </summary>
        public Dictionary<int,IntellisetModelExtras> PacketStructureSSIDCollection;
        public Dictionary<int, IntellisetModelExtras> LockoutParameterCollection;

    }
    /// <summary>
    /// Groups catalogue parameters under one parameter id with a bit length and a list of offsets.
    /// All four fields start unset, at 0 or null.
    /// </summary>
    public class IntellisetModelExtras
    {
        /// <summary>
        /// Uses the enum nested in SystemConfigData, so casting it to int gives the same number
        /// that keys the matching SetFileParameters entry.
        /// </summary>
        public SystemConfigData.ParameterIntellisetId ParamIntellisetId;
        public int BitLength;
        /// <summary>
        /// Offsets and Parameters are independent lists with no length or order tie enforced
        /// between them; both start null.
        /// </summary>
        public List<int> Offsets;
        public List<IntellisetElementInfo> Parameters;
    }

    /// <summary>
    /// Process-wide catalogue reached only through INSTANCE. Both dictionaries are instance fields,
    /// filled by their initializers when that single instance is constructed.
    /// </summary>
    public class SystemConfigData
    {
        #region Properties

        /// <summary>
        /// Display group titles. Unlike the parameter name constants below, their values are
        /// readable text rather than copies of their identifiers, and nothing in this class assigns
        /// a parameter to a group.
        /// </summary>
        public const string OTHER_SETTINGS = "Other Settings";
        public const string ALARM_SETTINGS = "Alarm Settings";
        public const string ENGINE_SETTINGS = "Engine Settings";
        public const string SET_POINTS_RANGE_LOCK = "Set Point(s) & Range Lock";
        public const string INSTALLATION_SETTINGS = "Installation Settings";
        public const string VIEW_PREFERENCES = "View Preferences";

        /// <summary>
        /// Parameter names. Each value is spelled exactly like its identifier, so a name read from
        /// elsewhere can be compared with these by ordinal equality, and the literals in
        /// ModelIntellisetData line up with them. Changing a value here changes the ParameterName
        /// stored in the catalogue, but not the literals in the range-protect lists.
        /// </summary>
        public const string COMPRESSOR_ALARM_SHUTDOWN = "COMPRESSOR_ALARM_SHUTDOWN";
        public const string BATTERY_MONITOR_CONFIGURED = "BATTERY_MONITOR_CONFIGURED";
        public const string AUTO_TEMP_START_CONFIGURED = "AUTO_TEMP_START_CONFIGURED";
        public const string AUTO_TIMER1_START_CONFIGURED = "AUTO_TIMER1_START_CONFIGURED";
        public const string AUTO_TIMER2_START_CONFIGURED = "AUTO_TIMER2_START_CONFIGURED";
        public const string FFH_INSTALLED = "FFH_INSTALLED";
        public const string BLOCK_HEATER_INSTALLED = "BLOCK_HEATER_INSTALLED";
        public const string DPF_INSTALLED = "DPF_INSTALLED";
        public const string ENG_INTERLOCK_INSTALLED = "ENG_INTERLOCK_INSTALLED";
        public const string ADDITIONAL_DATA = "ADDITIONAL_DATA";
        public const string PROTECT_DATA_WITH_PIN = "PROTECT_DATA_WITH_PIN";
        public const string TECHNICIAN_PIN_CODE = "TECHNICIAN_PIN_CODE";
        public const string COOLANT_SENSOR_ALARM_SHUTDOWN = "COOLANT_SENSOR_ALARM_SHUTDOWN";
        public const string ENGINE_OIL_PRESS_SHUTDOWN = "ENGINE_OIL_PRESS_SHUTDOWN";
        public const string HIGH_ENGINE_TEMP_SHUTDOWN = "HIGH_ENGINE_TEMP_SHUTDOWN";
        /// <summary>
        /// The only two names whose catalogue entries carry bounds; together they also form the
        /// range-protect list of the model keyed 0.
        /// </summary>
        public const string MINIMUM_SETPOINT = "MINIMUM_SETPOINT";
        public const string MAXIMUM_SETPOINT = "MAXIMUM_SETPOINT";
        public const string RADIATOR_FAN_INSTALLED = "RADIATOR_FAN_INSTALLED";
        public const string VOLTAGE_FOR_SS_RESTART = "VOLTAGE_FOR_SS_RESTART";
        public const string ENG_COOL_OVERRIDE = "ENG_COOL_OVERRIDE";
        public const string OUTLET_MAX_RUN_HOUR = "OUTLET_MAX_RUN_HOUR";
        public const string CONTROL_PROBE = "CONTROL_PROBE";
        public const string DISPLAY_AUTO_DIM = "DISPLAY_AUTO_DIM";
        public const string DISPLAY_BRIGHTNESS = "DISPLAY_BRIGHTNESS";
        public const string TEMPERATURE_UNITS = "TEMPERATURE_UNITS";
        public const string PRESSURE_UNITS = "PRESSURE_UNITS";
        public const string DATE_FORMAT = "DATE_FORMAT";
        public const string LANGUAGE_SELECTION = "LANGUAGE_SELECTION";
        public const string PRETRIP_TYPE = "PRETRIP_TYPE";
        public const string FUNC_PARAM_LOCKOUT1 = "FUNC_PARAM_LOCKOUT1";
        public const string FUNC_PARAM_LOCKOUT2 = "FUNC_PARAM_LOCKOUT2";
        public const string FUNC_PARAM_LOCKOUT3 = "FUNC_PARAM_LOCKOUT3";
        public const string FUNC_PARAM_LOCKOUT4 = "FUNC_PARAM_LOCKOUT4";
        public const string DISPLAY_ALARM_DESC = "DISPLAY_ALARM_DESC";
        public const string VELNOLOR_RUN_MODE = "VELNOLOR_RUN_MODE";
        public const string OUTLET_ENABLE_SET = "OUTLET_ENABLE_SET";
        public const string AUTO_TIMER_START_ENABLED = "AUTO_TIMER_START_ENABLED";
        public const string AUTO_TIMER1_ACTIVATE_DAY = "AUTO_TIMER1_ACTIVATE_DAY";
        public const string AUTO_TIMER2_ACTIVATE_DAY = "AUTO_TIMER2_ACTIVATE_DAY";
        public const string AUTO_TEMP_START_ENABLED = "AUTO_TEMP_START_ENABLED";
        public const string AUTO_TEMP_START_TRIGGER = "AUTO_TEMP_START_TRIGGER";
        public const string AUTO_TEMP_START_DURATION = "AUTO_TEMP_START_DURATION";
        public const string AUTO_BATTERY_MONITOR_ENABLED = "AUTO_BATTERY_MONITOR_ENABLED";
        public const string AUTO_BATTERY_MON_INIT_VOLTS = "AUTO_BATTERY_MON_INIT_VOLTS";
        public const string HOUR_FORMAT = "HOUR_FORMAT";
        public const string AUTO_TIMER1_ACTIVATE_TIME = "AUTO_TIMER1_ACTIVATE_TIME";
        public const string AUTO_TIMER1_START_DURATION = "AUTO_TIMER1_START_DURATION";
        public const string AUTO_TIMER1_SETPOINT = "AUTO_TIMER1_SETPOINT";
        public const string AUTO_TIMER2_ACTIVATE_TIME = "AUTO_TIMER2_ACTIVATE_TIME";
        public const string AUTO_TIMER2_START_DURATION = "AUTO_TIMER2_START_DURATION";
        public const string AUTO_TIMER2_SETPOINT = "AUTO_TIMER2_SETPOINT";
        public const string MANUAL_MODE_MAX_RUN_TIME = "MANUAL_MODE_MAX_RUN_TIME";
        public const string MANUAL_MODE_MAX_RT_ENABLE = "MANUAL_MODE_MAX_RT_ENABLE";
        public const string COMFORT_MONITOR_MAX_DURATION = "COMFORT_MONITOR_MAX_DURATION";
        /// <summary>
        /// Has no ParameterIntellisetId member and so no SetFileParameters entry; it cannot be
        /// looked up in the catalogue by id.
        /// </summary>
        public const string LOGGING_INTERVAL = "LOGGING_INTERVAL";

        /// <summary>
        /// Model ids that key ModelIntellisetData. NO_VALUE is -1, so the next member counts from 0
        /// and the four mapping ids take 0, 1, 2 and 3 in declaration order. The one declared
        /// fourth, ASPEN_220PWR_MAPPING_ID, is therefore 3, one above ASPEN_230SKY_MAPPING_ID at 2.
        /// </summary>
        public enum ModelMappingId
        {
            NO_VALUE = -1,
            ASPEN_200INT_MAPPING_ID,
            ASPEN_210STA_MAPPING_ID,
            ASPEN_230SKY_MAPPING_ID,
            ASPEN_220PWR_MAPPING_ID,
            /// <summary>
            /// MODEL_A_STA and MODEL_A_SKY copy the values 1 and 2, so a dictionary lookup with
            /// either alias finds the same entry as the mapping id it copies, and Enum.ToString on
            /// 1 or 2 may print either name.
            /// </summary>
            MODEL_A_STA = ASPEN_210STA_MAPPING_ID,
            MODEL_A_SKY = ASPEN_230SKY_MAPPING_ID,
            /// <summary>
            /// ASPEN_MAPPING_ID and BLANK_MODEL share 255. Neither has a ModelIntellisetData entry,
            /// and neither has NO_VALUE, so the dictionary indexer throws KeyNotFoundException for
            /// these three while TryGetValue returns false.
            /// </summary>
            ASPEN_MAPPING_ID = 255,
            BLANK_MODEL = 255
        };

        /// <summary>
        /// The initial capacity of 4 equals the number of entries added; adding more just grows the
        /// dictionary. Each entry marks its model as range-protected with a different pair of
        /// names, and every name listed has a catalogue entry. For example, model 0 lists
        /// MINIMUM_SETPOINT and MAXIMUM_SETPOINT, whose ids are 25 and 26.
        /// </summary>
        public Dictionary<ModelMappingId, IntellisetModelInfo> ModelIntellisetData = new Dictionary<ModelMappingId, IntellisetModelInfo>(4)
        {
            { ModelMappingId.ASPEN_200INT_MAPPING_ID, new IntellisetModelInfo
                    {
                        IsRangeProtect = true,
                        RangeProtectParams = new List<string>
                        {
                            "MINIMUM_SETPOINT",
                            "MAXIMUM_SETPOINT"
                        }
                    }
            },
            { ModelMappingId.ASPEN_210STA_MAPPING_ID, new IntellisetModelInfo
                {
                    IsRangeProtect = true,
                    RangeProtectParams = new List<string>
                    {
                        "TECHNICIAN_PIN_CODE",
                        "ENGINE_OIL_PRESS_SHUTDOWN"
                    }
                }
            },
            { ModelMappingId.ASPEN_220PWR_MAPPING_ID, new IntellisetModelInfo
                {
                    IsRangeProtect = true,
                    RangeProtectParams = new List<string>
                    {
                        "AUTO_TEMP_START_CONFIGURED",
                        "AUTO_TIMER1_START_CONFIGURED"
                    }
                }
            },
            { ModelMappingId.ASPEN_230SKY_MAPPING_ID, new IntellisetModelInfo
                {
                    IsRangeProtect = true,
                    RangeProtectParams = new List<string>
                    {
                        "AUTO_TIMER2_START_CONFIGURED",
                        "BLOCK_HEATER_INSTALLED"
                    }

                }
            }
        };

        /// <summary>
        /// Parameter ids, also used as SetFileParameters keys. The members from ADDITIONAL_DATA_ID
        /// = 10 up to ENG_COOL_OVERRIDE_ID are numbered implicitly, one per line, so the twentieth,
        /// ENG_COOL_OVERRIDE_ID, is 29. Every member after it has an explicit value.
        /// </summary>
        public enum ParameterIntellisetId
        {

            /// <summary>
            /// Inserting a member anywhere in the implicit run shifts every following id up to
            /// ENG_COOL_OVERRIDE_ID by one, which moves their dictionary keys. ENG_COOL_OVERRIDE_ID
            /// would become 30 and collide with CONTROL_PROBE_ID's explicit 30, and the catalogue's
            /// collection initializer would then throw ArgumentException for the duplicate key.
            /// </summary>
            ADDITIONAL_DATA_ID = 10,
            PROTECT_DATA_WITH_PIN_ID,
            COMPRESSOR_ALARM_SHUTDOWN_ID,
            ENGINE_OIL_PRESS_SHUTDOWN_ID,
            HIGH_ENGINE_TEMP_SHUTDOWN_ID,
            COOLANT_SENSOR_ALARM_SHUTDOWN_ID,
            ENG_INTERLOCK_INSTALLED_ID,
            DPF_INSTALLED_ID,
            BLOCK_HEATER_INSTALLED_ID,
            FFH_INSTALLED_ID,
            AUTO_TEMP_START_CONFIGURED_ID,
            AUTO_TIMER1_START_CONFIGURED_ID,
            AUTO_TIMER2_START_CONFIGURED_ID,
            BATTERY_MONITOR_CONFIGURED_ID,
            RADIATOR_FAN_INSTALLED_ID,
            /// <summary>
            /// Implicitly 25, that is 10 plus its 15 predecessors in the run; MAXIMUM_SETPOINT_ID
            /// follows at 26 and TECHNICIAN_PIN_CODE_ID at 27.
            /// </summary>
            MINIMUM_SETPOINT_ID,
            MAXIMUM_SETPOINT_ID,
            TECHNICIAN_PIN_CODE_ID,
            VOLTAGE_FOR_SS_RESTART_ID,
            ENG_COOL_OVERRIDE_ID,
            /// <summary>
            /// Explicitly 64. It sits here in the source but is numbered after CFG_FILE_NAME (63),
            /// and its catalogue entry is keyed 64. It is one of two members without the _ID
            /// suffix.
            /// </summary>
            OUTLET_MAX_RUN_HOUR = 64,
            /// <summary>
            /// Explicit values resume at 30, right after the implicit run ends at 29, so the ids
            /// from 10 to 64 have neither gaps nor duplicates.
            /// </summary>
            CONTROL_PROBE_ID = 30,
            TEMPERATURE_UNITS_ID = 31,
            PRESSURE_UNITS_ID = 32,
            DATE_FORMAT_ID = 33,
            LANGUAGE_SELECTION_ID = 34,
            DISPLAY_AUTO_DIM_ID = 35,
            DISPLAY_BRIGHTNESS_ID = 36,
            PRETRIP_TYPE_ID = 37,
            /// <summary>
            /// Four consecutive ids, 38 to 41, one per lockout name; each catalogue entry for them
            /// is a byte defaulting to 0.
            /// </summary>
            FUNC_PARAM_LOCKOUT1_ID = 38,
            FUNC_PARAM_LOCKOUT2_ID = 39,
            FUNC_PARAM_LOCKOUT3_ID = 40,
            FUNC_PARAM_LOCKOUT4_ID = 41,
            DISPLAY_ALARM_DESC_ID = 42,
            VELNOLOR_RUN_MODE_ID = 43,
            MANUAL_MODE_MAX_RUN_TIME_ID = 44,
            MANUAL_MODE_MAX_RT_ENABLE_ID = 45,
            OUTLET_ENABLE_SET_ID = 46,
            AUTO_TIMER_START_ENABLED_ID = 47,
            AUTO_TIMER1_ACTIVATE_DAY_ID = 48,
            AUTO_TIMER2_ACTIVATE_DAY_ID = 49,
            AUTO_TEMP_START_ENABLED_ID = 50,
            AUTO_TEMP_START_TRIGGER_ID = 51,
            AUTO_TEMP_START_DURATION_ID = 52,
            AUTO_BATTERY_MONITOR_ENABLED_ID = 53,
            AUTO_BATTERY_MON_INIT_VOLTS_ID = 54,
            HOUR_FORMAT_ID = 55,
            AUTO_TIMER1_ACTIVATE_TIME_ID = 56,
            AUTO_TIMER1_START_DURATION_ID = 57,
            AUTO_TIMER1_SETPOINT_ID = 58,
            AUTO_TIMER2_ACTIVATE_TIME_ID = 59,
            AUTO_TIMER2_START_DURATION_ID = 60,
            AUTO_TIMER2_SETPOINT_ID = 61,
            COMFORT_MONITOR_MAX_DURATION_ID = 62,
            /// <summary>
            /// Id 63 is the only value from 10 to 64 with no SetFileParameters entry, so reading it
            /// with the indexer throws KeyNotFoundException.
            /// </summary>
            CFG_FILE_NAME = 63
        };

        /// <summary>
        /// Catalogue keyed by the int value of ParameterIntellisetId, holding 54 entries that cover
        /// ids 10 to 62 and 64. Reading by name means casting:
        /// SetFileParameters[(int)ParameterIntellisetId.DISPLAY_BRIGHTNESS_ID] is key 36, whose
        /// default unboxes as (byte)5. The order of entries in the source has no effect on lookups.
        /// This is a public mutable field on the single instance, so replacing or editing an entry
        /// changes it for every caller.
        /// </summary>
        public Dictionary<int, IntellisetElementInfo> SetFileParameters = new Dictionary<int, IntellisetElementInfo>()
        {
            {(int)ParameterIntellisetId.ADDITIONAL_DATA_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.ADDITIONAL_DATA_ID,
                    ParameterName=ADDITIONAL_DATA,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.PROTECT_DATA_WITH_PIN_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.PROTECT_DATA_WITH_PIN_ID,
                    ParameterName=PROTECT_DATA_WITH_PIN,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.COMPRESSOR_ALARM_SHUTDOWN_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.COMPRESSOR_ALARM_SHUTDOWN_ID,
                    ParameterName=COMPRESSOR_ALARM_SHUTDOWN,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.ENGINE_OIL_PRESS_SHUTDOWN_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.ENGINE_OIL_PRESS_SHUTDOWN_ID,
                    ParameterName=ENGINE_OIL_PRESS_SHUTDOWN,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.HIGH_ENGINE_TEMP_SHUTDOWN_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.HIGH_ENGINE_TEMP_SHUTDOWN_ID,
                    ParameterName=HIGH_ENGINE_TEMP_SHUTDOWN,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.COOLANT_SENSOR_ALARM_SHUTDOWN_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.COOLANT_SENSOR_ALARM_SHUTDOWN_ID,
                    ParameterName=COOLANT_SENSOR_ALARM_SHUTDOWN,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.ENG_INTERLOCK_INSTALLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.ENG_INTERLOCK_INSTALLED_ID,
                    ParameterName=ENG_INTERLOCK_INSTALLED,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.DPF_INSTALLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.DPF_INSTALLED_ID,
                    ParameterName=DPF_INSTALLED,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.BLOCK_HEATER_INSTALLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.BLOCK_HEATER_INSTALLED_ID,
                    ParameterName=BLOCK_HEATER_INSTALLED,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.FFH_INSTALLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.FFH_INSTALLED_ID,
                    ParameterName=FFH_INSTALLED,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TEMP_START_CONFIGURED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TEMP_START_CONFIGURED_ID,
                    ParameterName=AUTO_TEMP_START_CONFIGURED,
                    ParameterType=ParameterUnitType.Switch,
                    ValueType=typeof(byte),
                    IsMaintenance=true,
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER1_START_CONFIGURED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER1_START_CONFIGURED_ID,
                    ParameterName=AUTO_TIMER1_START_CONFIGURED,
                    ParameterType=ParameterUnitType.Switch,
                    ValueType=typeof(byte),
                    IsMaintenance=true,
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER2_START_CONFIGURED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER2_START_CONFIGURED_ID,
                    ParameterName=AUTO_TIMER2_START_CONFIGURED,
                    ParameterType=ParameterUnitType.Switch,
                    ValueType=typeof(byte),
                    IsMaintenance=true,
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.BATTERY_MONITOR_CONFIGURED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.BATTERY_MONITOR_CONFIGURED_ID,
                    ParameterName=BATTERY_MONITOR_CONFIGURED,
                    ParameterType=ParameterUnitType.Switch,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
                        {(int)ParameterIntellisetId.RADIATOR_FAN_INSTALLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.RADIATOR_FAN_INSTALLED_ID,
                    ParameterName=RADIATOR_FAN_INSTALLED,
                    ParameterType=ParameterUnitType.Switch,
                    ValueType=typeof(byte),
                    IsMaintenance=true,
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.OUTLET_MAX_RUN_HOUR, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.OUTLET_MAX_RUN_HOUR,
                    ParameterName=OUTLET_MAX_RUN_HOUR,
                    ParameterType=ParameterUnitType.Switch,
                    ValueType=typeof(byte),
                    IsMaintenance=true,
                    DefaultValue=(byte)1
                }
            },
            {(int)ParameterIntellisetId.MINIMUM_SETPOINT_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.MINIMUM_SETPOINT_ID,
                    ParameterName=MINIMUM_SETPOINT,
                    ParameterType=ParameterUnitType.Float_Temp,
                    ValueType=typeof(float),
                    IsMaintenance=true,
                    MinValue=18.0f,
                    MaxValue=30.0f,
                    DefaultValue=18.0f
                }
            },
            {(int)ParameterIntellisetId.MAXIMUM_SETPOINT_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.MAXIMUM_SETPOINT_ID,
                    ParameterName=MAXIMUM_SETPOINT,
                    ParameterType=ParameterUnitType.Float_Temp,
                    ValueType=typeof(float),
                    IsMaintenance=true,
                    MinValue=18.0f,
                    MaxValue=30.0f,
                    DefaultValue=30.0f
                }
            },
            {(int)ParameterIntellisetId.TECHNICIAN_PIN_CODE_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.TECHNICIAN_PIN_CODE_ID,
                    ParameterName=TECHNICIAN_PIN_CODE,
                    ParameterType=ParameterUnitType.Float_Temp,
                    IsMaintenance=true,
                    ValueType=typeof(float),
                    DefaultValue=7435
                }
            },
            {(int)ParameterIntellisetId.VOLTAGE_FOR_SS_RESTART_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.VOLTAGE_FOR_SS_RESTART_ID,
                    ParameterName=VOLTAGE_FOR_SS_RESTART,
                    IsMaintenance=true,
                    ValueType=typeof(float),
                    DefaultValue=12.2
                }
            },
            {(int)ParameterIntellisetId.ENG_COOL_OVERRIDE_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.ENG_COOL_OVERRIDE_ID,
                    ParameterName=ENG_COOL_OVERRIDE,
                    IsMaintenance=true,
                    ValueType=typeof(float),
                    DefaultValue=-12.23
                }
            },
            {(int)ParameterIntellisetId.CONTROL_PROBE_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.CONTROL_PROBE_ID,
                    ParameterName=CONTROL_PROBE,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.TEMPERATURE_UNITS_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.TEMPERATURE_UNITS_ID,
                    ParameterName=TEMPERATURE_UNITS,
                    ParameterType=ParameterUnitType.Switch,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.PRESSURE_UNITS_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.PRESSURE_UNITS_ID,
                    ParameterName=PRESSURE_UNITS,
                    ParameterType=ParameterUnitType.Switch,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.DATE_FORMAT_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.DATE_FORMAT_ID,
                    ParameterName=DATE_FORMAT,
                    ParameterType=ParameterUnitType.Switch,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.LANGUAGE_SELECTION_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.LANGUAGE_SELECTION_ID,
                    ParameterName=LANGUAGE_SELECTION,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.DISPLAY_AUTO_DIM_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.DISPLAY_AUTO_DIM_ID,
                    ParameterName=DISPLAY_AUTO_DIM,
                    ParameterType=ParameterUnitType.Switch,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.DISPLAY_BRIGHTNESS_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.DISPLAY_BRIGHTNESS_ID,
                    ParameterName=DISPLAY_BRIGHTNESS,
                    IsMaintenance=true,
                    ParameterType=ParameterUnitType.Switch,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)5
                }
            },
            {(int)ParameterIntellisetId.PRETRIP_TYPE_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.PRETRIP_TYPE_ID,
                    ParameterName=PRETRIP_TYPE,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.DISPLAY_ALARM_DESC_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.DISPLAY_ALARM_DESC_ID,
                    ParameterName=DISPLAY_ALARM_DESC,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.VELNOLOR_RUN_MODE_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.VELNOLOR_RUN_MODE_ID,
                    ParameterName=VELNOLOR_RUN_MODE,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.MANUAL_MODE_MAX_RUN_TIME_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.MANUAL_MODE_MAX_RUN_TIME_ID,
                    ParameterName=MANUAL_MODE_MAX_RUN_TIME,
                    ParameterType=ParameterUnitType.Float_Temp,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)8
                }
            },
            {(int)ParameterIntellisetId.MANUAL_MODE_MAX_RT_ENABLE_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.MANUAL_MODE_MAX_RT_ENABLE_ID,
                    ParameterName=MANUAL_MODE_MAX_RT_ENABLE,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)1
                }
            },
            {(int)ParameterIntellisetId.OUTLET_ENABLE_SET_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.OUTLET_ENABLE_SET_ID,
                    ParameterName=OUTLET_ENABLE_SET,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER_START_ENABLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER_START_ENABLED_ID,
                    ParameterName=AUTO_TIMER_START_ENABLED,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER1_ACTIVATE_DAY_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER1_ACTIVATE_DAY_ID,
                    ParameterName=AUTO_TIMER1_ACTIVATE_DAY,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER2_ACTIVATE_DAY_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER2_ACTIVATE_DAY_ID,
                    ParameterName=AUTO_TIMER2_ACTIVATE_DAY,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TEMP_START_ENABLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TEMP_START_ENABLED_ID,
                    ParameterName=AUTO_TEMP_START_ENABLED,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TEMP_START_TRIGGER_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TEMP_START_TRIGGER_ID,
                    ParameterName=AUTO_TEMP_START_TRIGGER,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TEMP_START_DURATION_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TEMP_START_DURATION_ID,
                    ParameterName=AUTO_TEMP_START_DURATION,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_BATTERY_MONITOR_ENABLED_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_BATTERY_MONITOR_ENABLED_ID,
                    ParameterName=AUTO_BATTERY_MONITOR_ENABLED,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_BATTERY_MON_INIT_VOLTS_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_BATTERY_MON_INIT_VOLTS_ID,
                    ParameterName=AUTO_BATTERY_MON_INIT_VOLTS,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.HOUR_FORMAT_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.HOUR_FORMAT_ID,
                    ParameterName=HOUR_FORMAT,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER1_ACTIVATE_TIME_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER1_ACTIVATE_TIME_ID,
                    ParameterName=AUTO_TIMER1_ACTIVATE_TIME,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER1_START_DURATION_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER1_START_DURATION_ID,
                    ParameterName=AUTO_TIMER1_START_DURATION,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER1_SETPOINT_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER1_SETPOINT_ID,
                    ParameterName=AUTO_TIMER1_SETPOINT,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER2_ACTIVATE_TIME_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER2_ACTIVATE_TIME_ID,
                    ParameterName=AUTO_TIMER2_ACTIVATE_TIME,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER2_START_DURATION_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER2_START_DURATION_ID,
                    ParameterName=AUTO_TIMER2_START_DURATION,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.AUTO_TIMER2_SETPOINT_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.AUTO_TIMER2_SETPOINT_ID,
                    ParameterName=AUTO_TIMER2_SETPOINT,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(Byte)0
                }
            },
            {(int)ParameterIntellisetId.COMFORT_MONITOR_MAX_DURATION_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.COMFORT_MONITOR_MAX_DURATION_ID,
                    ParameterName=COMFORT_MONITOR_MAX_DURATION,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(float),
                    DefaultValue=480
                }
            },
            {(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT1_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT1_ID,
                    ParameterName=FUNC_PARAM_LOCKOUT1,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT2_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT2_ID,
                    ParameterName=FUNC_PARAM_LOCKOUT2,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT3_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT3_ID,
                    ParameterName=FUNC_PARAM_LOCKOUT3,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            },
            {(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT4_ID, new IntellisetElementInfo
                {
                    IntellisetId=(int)ParameterIntellisetId.FUNC_PARAM_LOCKOUT4_ID,
                    ParameterName=FUNC_PARAM_LOCKOUT4,
                    ParameterType=ParameterUnitType.Other,
                    IsMaintenance=true,
                    ValueType=typeof(byte),
                    DefaultValue=(byte)0
                }
            }
        };
        #endregion Properties

        /// <summary>
        /// Null until INSTANCE is first read; after that it holds the one object for the rest of
        /// the process, since nothing here resets it.
        /// </summary>
        private static SystemConfigData mInstance;

        /// <summary>
        /// Private, so INSTANCE is the only way to obtain an object. The field initializers for
        /// both dictionaries run as part of this constructor, before its empty body.
        /// </summary>
        private SystemConfigData()
        {

        }

        /// <summary>
        /// Creates the object on the first read and returns that same reference on every later
        /// read. Only the first call pays for building the two tables.
        /// </summary>
        public static SystemConfigData INSTANCE
        {
            get
            {
                if (mInstance == null)
                {
                    // Runs the instance field initializers, so all catalogue and model entries are
                    // allocated here on first access rather than when the class loads.
                    mInstance = new SystemConfigData();
                }
                return mInstance;
            }
        }

    }
}
