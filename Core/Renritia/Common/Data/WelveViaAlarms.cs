/*
 * Holds a fixed catalog of numbered alarm definitions and hands out copies of them by number. A
 * single shared instance is created lazily through INSTANCE, and its private constructor fills a
 * dictionary keyed by alarm number. Each stored AlarmInfo carries an id, a description and a
 * category, and every entry outside keys 6000 to 6065 also carries a type. GetAlarmDetails looks a
 * number up and returns a fresh AlarmInfo built by GetCopy, or null when the number is unknown, so
 * callers can reassign fields on what they get without touching the stored template. The table is
 * built once during construction, and nothing in the class adds, removes or replaces entries
 * afterwards.
 */
using System;
using System.Collections.Generic;

namespace Renritia.Common.Data
{
    /// <summary>
    /// The only way to get an instance is INSTANCE, because the constructor is private. Every
    /// caller therefore reads the same Alarms dictionary.
    /// </summary>
    public class WelveViaAlarms
    {
        /// <summary>
        /// Backing field for INSTANCE. It stays null until the first read of INSTANCE, which then
        /// stores the created object here so later reads reuse it instead of rebuilding the table.
        /// </summary>
        private static WelveViaAlarms alarmService = null;
        /// <summary>
        /// Maps alarm number to its template AlarmInfo. Keys are short, so every key must lie in
        /// -32768..32767. The largest key added, 26212, fits; a literal such as 40000 is outside
        /// that range, will not convert implicitly to short and would fail to compile. Templates
        /// are never returned directly, because GetAlarmDetails passes each one through GetCopy.
        /// </summary>
        private Dictionary<short, AlarmInfo> Alarms;

        /// <summary>
        /// The first read constructs the catalog and therefore pays for building the whole table.
        /// Every later read returns that same object, so the dictionary is built once, not once per
        /// caller.
        /// </summary>
        public static WelveViaAlarms INSTANCE
        {
            get
            {
                // This is null only before the first successful construction. If the constructor
                // throws, for example on a duplicate key in InitializeAlarms, the field stays
                // null, and the next read tries again and throws again the same way.
                if (alarmService == null)
                {
                    alarmService = new WelveViaAlarms();
                }
                // The instance is returned by reference, so every caller shares it. Per-alarm
                // state that a caller changes belongs on the copies from GetAlarmDetails, not on
                // this object.
                return alarmService;
            }
        }

        /// <summary>
        /// Construction is complete only once InitializeAlarms returns. No lookup can run against a
        /// partly filled table through INSTANCE, because the field is assigned only after the
        /// constructor finishes.
        /// </summary>
        private WelveViaAlarms() 
        {
            // This must run before any lookup. GetAlarmDetails dereferences Alarms without a null
            // check, and this call is what creates the dictionary.
            InitializeAlarms(); 
        }

        /// <summary>
        /// Returns a copy of the template stored under alarmNumber, or null when no entry has that
        /// number. For example, 12 yields an AlarmInfo with AlarmId "AL12", type Critical and
        /// category SHUTDOWN_ALARMS. 17 has no entry and yields null, so callers must handle null.
        /// Each call builds a new object, so two calls with the same number return distinct
        /// instances with equal values.
        /// </summary>
        public AlarmInfo GetAlarmDetails(short alarmNumber)
        {
            AlarmInfo alarmInfo;
            // TryGetValue does one hash lookup and sets alarmInfo to null on a miss. That is why
            // the miss branch returns null directly instead of copying, and GetCopy never receives
            // null from here.
            if(Alarms.TryGetValue(alarmNumber, out alarmInfo))
                return GetCopy(alarmInfo);
            else
                return null;
        }

        /// <summary>
        /// Builds a new AlarmInfo from the eight properties named below, without modifying or
        /// returning the stored template. Any AlarmInfo property not listed here is not carried
        /// over and takes its default on the copy. A new property that callers should see from a
        /// lookup must therefore be added to this initializer as well as to the entries.
        /// </summary>
        private AlarmInfo GetCopy(AlarmInfo alarmInfo)
        {
            // ActiveTime, InactiveTime and CurrentAlarmStatus are never set in InitializeAlarms,
            // so each copy starts with whatever AlarmInfo defaults them to. Because the copy is a
            // separate object, a caller can assign these on it without the change showing up in
            // later lookups of the same number.
            return new AlarmInfo()
            {
                AlarmNumber = alarmInfo.AlarmNumber,
                AlarmId = alarmInfo.AlarmId,
                Description = alarmInfo.Description,
                AlarmCategory = alarmInfo.AlarmCategory,
                ActiveTime = alarmInfo.ActiveTime,
                InactiveTime = alarmInfo.InactiveTime,
                Type = alarmInfo.Type,
                CurrentAlarmStatus = alarmInfo.CurrentAlarmStatus
            };
        }

        /// <summary>
        /// Entries are grouped by category rather than sorted by number, so keys appear out of
        /// order: 2000 follows 21, and 121 follows 6065. Lookups go by key only, so insertion order
        /// does not affect GetAlarmDetails. In each entry the key, AlarmNumber and the digits after
        /// "AL" in AlarmId repeat the same number. Nothing here checks that they agree, and the
        /// lookup uses only the key, so a mismatch would not be caught.
        /// </summary>
        private void InitializeAlarms()
        {
            // On the constructor's single call the field is still null, so a new dictionary is
            // created. If this method were run again on the same instance, the check would keep
            // the filled dictionary, and the first Add, key 11, would throw on the duplicate.
            if (Alarms == null)
                Alarms = new Dictionary<short, AlarmInfo>();

            // Dictionary.Add throws ArgumentException when a key is already present. Adding a new
            // alarm under an existing number therefore makes construction fail, and with it every
            // read of INSTANCE. The shutdown group runs from here through key 2000.
            Alarms.Add(11, new AlarmInfo() { AlarmNumber = 11, AlarmId = "AL11", Description = "LOW ENGINE OIL PRESSURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            Alarms.Add(12, new AlarmInfo() { AlarmNumber = 12, AlarmId = "AL12", Description = "HIGH COOLANT TEMPERATURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            Alarms.Add(13, new AlarmInfo() { AlarmNumber = 13, AlarmId = "AL13", Description = "HIGH DISCHARGE PRESSURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            Alarms.Add(14, new AlarmInfo() { AlarmNumber = 14, AlarmId = "AL14", Description = "Low PRESSURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            Alarms.Add(15, new AlarmInfo() { AlarmNumber = 15, AlarmId = "AL15", Description = "HIGH BATTERY VOLTAGE CHECK", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            Alarms.Add(16, new AlarmInfo() { AlarmNumber = 16, AlarmId = "AL16", Description = "LOW BATTERY VOLTAGE CHECK", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            Alarms.Add(20, new AlarmInfo() { AlarmNumber = 20, AlarmId = "AL20", Description = "MAXIMUM COMPRESSOR ALARMS", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            Alarms.Add(21, new AlarmInfo() { AlarmNumber = 21, AlarmId = "AL21", Description = "TECHNICIAN RESET REQUIRED", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            // Key 2000 is in the shutdown group but is typed InActive, while the entries before it
            // are Critical. Category and type are set separately on each entry, and neither is
            // derived from the other.
            Alarms.Add(2000, new AlarmInfo() { AlarmNumber = 2000, AlarmId = "AL2000", Description = "SOFTWARE INCOMPATIBILITY", Type = AlarmType.InActive , AlarmCategory = AlarmCategory.SHUTDOWN_ALARMS});
            // In the engine group the type varies: 34, 35 and 36 are NonCritical, while 30, 31, 41
            // and 2006 are Critical. Keys 32, 33 and 37 to 40 have no entry and return null.
            Alarms.Add(30, new AlarmInfo() { AlarmNumber = 30, AlarmId = "AL30", Description = "FAILED TO RUN MINIMUM TIME", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.ENGINE_ALARMS});
            Alarms.Add(31, new AlarmInfo() { AlarmNumber = 31, AlarmId = "AL31", Description = "FAILED TO START-AUTO MODE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.ENGINE_ALARMS});
            Alarms.Add(34, new AlarmInfo() { AlarmNumber = 34, AlarmId = "AL34", Description = "ENGINE FAILED TO STOP", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ENGINE_ALARMS});
            Alarms.Add(35, new AlarmInfo() { AlarmNumber = 35, AlarmId = "AL35", Description = "ENGINE FAILED TO CRANK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ENGINE_ALARMS});
            Alarms.Add(36, new AlarmInfo() { AlarmNumber = 36, AlarmId = "AL36", Description = "LOW COOLANT TEMPERATURE", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ENGINE_ALARMS});
            Alarms.Add(41, new AlarmInfo() { AlarmNumber = 41, AlarmId = "AL41", Description = "ENGINE STALLED", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.ENGINE_ALARMS});
            Alarms.Add(2006, new AlarmInfo() { AlarmNumber = 2006, AlarmId = "AL2006", Description = "STARTER OUTPUT FAULT", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.ENGINE_ALARMS});
            // The warning-status group holds only 51 and 52, both NonCritical.
            Alarms.Add(51, new AlarmInfo() { AlarmNumber = 51, AlarmId = "AL51", Description = "DATA RECORDER MEMORY FAIL", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.WARNING_STATUS_ALARMS});
            Alarms.Add(52, new AlarmInfo() { AlarmNumber = 52, AlarmId = "AL52", Description = "Real Time Clock Fail", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.WARNING_STATUS_ALARMS});
            // The electrical group spans keys 73 to 5010. Keys 5003, 5004, 5005, 5009 and 5010 are
            // typed InActive; the rest are NonCritical.
            Alarms.Add(73, new AlarmInfo() { AlarmNumber = 73, AlarmId = "AL73", Description = "CHECK PRESTART", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(75, new AlarmInfo() { AlarmNumber = 75, AlarmId = "AL75", Description = "CHECK CONDENSER MOTOR RELAY", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(76, new AlarmInfo() { AlarmNumber = 76, AlarmId = "AL76", Description = "CHECK RADIATOR FAN CIRCUIT", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            // The group continues at 5000 after 76. Keys 5006 to 5008 are absent, so the run
            // breaks before 5009.
            Alarms.Add(5000, new AlarmInfo() { AlarmNumber = 5000, AlarmId = "AL5000", Description = "Check Starter Circuit", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(5001, new AlarmInfo() { AlarmNumber = 5001, AlarmId = "AL5001", Description = "Check Eng Preheat Enable Circuit", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(5002, new AlarmInfo() { AlarmNumber = 5002, AlarmId = "AL5002", Description = "Check Alt Enable Circuit", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(5003, new AlarmInfo() { AlarmNumber = 5003, AlarmId = "AL5003", Description = "Check Solenoid Pull Circuit", Type = AlarmType.InActive , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(5004, new AlarmInfo() { AlarmNumber = 5004, AlarmId = "AL5004", Description = "Check Solenoid Hold Circuit", Type = AlarmType.InActive , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(5005, new AlarmInfo() { AlarmNumber = 5005, AlarmId = "AL5005", Description = "Check Starter Run Relay Circuit", Type = AlarmType.InActive , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(5009, new AlarmInfo() { AlarmNumber = 5009, AlarmId = "AL5009", Description = "Check FFH Enable Circuit", Type = AlarmType.InActive , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            Alarms.Add(5010, new AlarmInfo() { AlarmNumber = 5010, AlarmId = "AL5010", Description = "Check FFH Setpoint Circuit", Type = AlarmType.InActive , AlarmCategory = AlarmCategory.ELECTRICAL_ALARMS});
            // The AC electrical group occupies the consecutive keys 5100 to 5111, all NonCritical,
            // so any number in that range finds an entry.
            Alarms.Add(5100, new AlarmInfo() { AlarmNumber = 5100, AlarmId = "AL5100", Description = "AC CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5101, new AlarmInfo() { AlarmNumber = 5101, AlarmId = "AL5101", Description = "AC CB1", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5102, new AlarmInfo() { AlarmNumber = 5102, AlarmId = "AL5102", Description = "AC CB2", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5103, new AlarmInfo() { AlarmNumber = 5103, AlarmId = "AL5103", Description = "AC CB3", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5104, new AlarmInfo() { AlarmNumber = 5104, AlarmId = "AL5104", Description = "AC COMPRESSOR", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5105, new AlarmInfo() { AlarmNumber = 5105, AlarmId = "AL5105", Description = "AC OUTLET", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5106, new AlarmInfo() { AlarmNumber = 5106, AlarmId = "AL5106", Description = "AC HEAT1", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5107, new AlarmInfo() { AlarmNumber = 5107, AlarmId = "AL5107", Description = "AC HEAT2", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5108, new AlarmInfo() { AlarmNumber = 5108, AlarmId = "AL5108", Description = "AC BLOCK HEATER", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5109, new AlarmInfo() { AlarmNumber = 5109, AlarmId = "AL5109", Description = "AC EVAP FAN FUSE", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5110, new AlarmInfo() { AlarmNumber = 5110, AlarmId = "AL5110", Description = "AC EVAP FAN", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            Alarms.Add(5111, new AlarmInfo() { AlarmNumber = 5111, AlarmId = "AL5111", Description = "AC_Outlet (PWR ONLY)", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.AC_ELECTRICAL_ALARMS});
            // Keys 6000 to 6065 set no Type, so their Type holds whatever AlarmInfo defaults it
            // to, and GetCopy passes that default on. Code that branches on Type sees that default
            // for every alarm in this range.
            Alarms.Add(6000, new AlarmInfo() { AlarmNumber = 6000, AlarmId = "AL6000", Description = "CONTROL UNIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6001, new AlarmInfo() { AlarmNumber = 6001, AlarmId = "AL6001", Description = "NO START 2 TIMES" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6002, new AlarmInfo() { AlarmNumber = 6002, AlarmId = "AL6002", Description = "FLAME FAILED 3 TIMES" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6003, new AlarmInfo() { AlarmNumber = 6003, AlarmId = "AL6003", Description = "UNDER OVER VOLTAGE" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6004, new AlarmInfo() { AlarmNumber = 6004, AlarmId = "AL6004", Description = "PREMATURE FLAME" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6005, new AlarmInfo() { AlarmNumber = 6005, AlarmId = "AL6005", Description = "FLAME MONITOR" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6006, new AlarmInfo() { AlarmNumber = 6006, AlarmId = "AL6006", Description = "TEMP SENSOR" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6007, new AlarmInfo() { AlarmNumber = 6007, AlarmId = "AL6007", Description = "METERING PUMP" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6008, new AlarmInfo() { AlarmNumber = 6008, AlarmId = "AL6008", Description = "FAN MOTOR" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6009, new AlarmInfo() { AlarmNumber = 6009, AlarmId = "AL6009", Description = "CER GLOW PIN" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6010, new AlarmInfo() { AlarmNumber = 6010, AlarmId = "AL6010", Description = "OVERHEAT LOCKOUT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6011, new AlarmInfo() { AlarmNumber = 6011, AlarmId = "AL6011", Description = "OVERHEAT SENSOR" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6012, new AlarmInfo() { AlarmNumber = 6012, AlarmId = "AL6012", Description = "HEATER LOCKOUT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6013, new AlarmInfo() { AlarmNumber = 6013, AlarmId = "AL6013", Description = "OVERHEAT SENS POS" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6014, new AlarmInfo() { AlarmNumber = 6014, AlarmId = "AL6014", Description = "SET POINT GEN" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6015, new AlarmInfo() { AlarmNumber = 6015, AlarmId = "AL6015", Description = "LOW VOLTAGE" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6016, new AlarmInfo() { AlarmNumber = 6016, AlarmId = "AL6016", Description = "AI_WF_UNKNOWN" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            // Keys 6017 to 6019 have no entry and return null. Numbering resumes at 6020 and runs
            // without gaps to 6065, all in COMP_REFR_ALARMS.
            Alarms.Add(6020, new AlarmInfo() { AlarmNumber = 6020, AlarmId = "AL6020", Description = "WEC_01 CONTROL UNIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6021, new AlarmInfo() { AlarmNumber = 6021, AlarmId = "AL6021", Description = "WEC_02 NO START" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6022, new AlarmInfo() { AlarmNumber = 6022, AlarmId = "AL6022", Description = "WEC_03 FLAME FAILURE" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6023, new AlarmInfo() { AlarmNumber = 6023, AlarmId = "AL6023", Description = "WEC_04 VOLTAGE HIGH" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6024, new AlarmInfo() { AlarmNumber = 6024, AlarmId = "AL6024", Description = "WEC_05 EARLY FLAME" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6025, new AlarmInfo() { AlarmNumber = 6025, AlarmId = "AL6025", Description = "WEC_06 OVERHEAT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6026, new AlarmInfo() { AlarmNumber = 6026, AlarmId = "AL6026", Description = "WEC_07 HEATER LOCKOUT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6027, new AlarmInfo() { AlarmNumber = 6027, AlarmId = "AL6027", Description = "WEC_08 FUEL PUMP SHORT CIRCUIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6028, new AlarmInfo() { AlarmNumber = 6028, AlarmId = "AL6028", Description = "WEC_09 COMB FAN SHORT CIRCUIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6029, new AlarmInfo() { AlarmNumber = 6029, AlarmId = "AL6029", Description = "WEC_11 WRONG FUEL CODING" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6030, new AlarmInfo() { AlarmNumber = 6030, AlarmId = "AL6030", Description = "WEC_12 WBUS COMMNUICATION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6031, new AlarmInfo() { AlarmNumber = 6031, AlarmId = "AL6031", Description = "WEC_14 TEMP SENSOR SHORT CIRCUIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6032, new AlarmInfo() { AlarmNumber = 6032, AlarmId = "AL6032", Description = "WEC_15 COMBUSTION FAN BLOCKED" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6033, new AlarmInfo() { AlarmNumber = 6033, AlarmId = "AL6033", Description = "WEC_17 TEMP RISE FAST" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6034, new AlarmInfo() { AlarmNumber = 6034, AlarmId = "AL6034", Description = "WEC_18 COMMUNICATION FAIL" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6035, new AlarmInfo() { AlarmNumber = 6035, AlarmId = "AL6035", Description = "WEC_19 GLOW PLUG SHORT CIRCUIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6036, new AlarmInfo() { AlarmNumber = 6036, AlarmId = "AL6036", Description = "WEC_81 EOL CHECKSUM ERROR" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6037, new AlarmInfo() { AlarmNumber = 6037, AlarmId = "AL6037", Description = "WEC_82 TEST RUN NO START" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6038, new AlarmInfo() { AlarmNumber = 6038, AlarmId = "AL6038", Description = "WEC_83 FLAME INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6039, new AlarmInfo() { AlarmNumber = 6039, AlarmId = "AL6039", Description = "WEC_84 VOLTAGE LOW" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6040, new AlarmInfo() { AlarmNumber = 6040, AlarmId = "AL6040", Description = "WEC_88 FUEL PUMP INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6041, new AlarmInfo() { AlarmNumber = 6041, AlarmId = "AL6041", Description = "WEC_89 COMBUSTION FAN INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6042, new AlarmInfo() { AlarmNumber = 6042, AlarmId = "AL6042", Description = "WEC_91 WRONG CONTROL UNIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6043, new AlarmInfo() { AlarmNumber = 6043, AlarmId = "AL6043", Description = "WEC_92 COMMAND REFRESH FAILURE" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6044, new AlarmInfo() { AlarmNumber = 6044, AlarmId = "AL6044", Description = "WEC_94 TEMP SENSOR INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6045, new AlarmInfo() { AlarmNumber = 6045, AlarmId = "AL6045", Description = "WEC_97 GRADIENT UNDERSHOOT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6046, new AlarmInfo() { AlarmNumber = 6046, AlarmId = "AL6046", Description = "WEC_99 GLOW PLUG IGNITION INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6047, new AlarmInfo() { AlarmNumber = 6047, AlarmId = "AL6047", Description = "WEC_0A GLOW PLUG FLAME MON SHORT CIRCUIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6048, new AlarmInfo() { AlarmNumber = 6048, AlarmId = "AL6048", Description = "WEC_1A FLAME SENSOR SHORT CIRCUIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6049, new AlarmInfo() { AlarmNumber = 6049, AlarmId = "AL6049", Description = "WEC_1B OVERHEAT SENSOR SHORT CIRCUIT" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6050, new AlarmInfo() { AlarmNumber = 6050, AlarmId = "AL6050", Description = "WEC_8A GLOW PLUG FLAME MON INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6051, new AlarmInfo() { AlarmNumber = 6051, AlarmId = "AL6051", Description = "WEC_9A FLAME SENSOR INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6052, new AlarmInfo() { AlarmNumber = 6052, AlarmId = "AL6052", Description = "WEC_9B SETPT POTENTIOMETER INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6053, new AlarmInfo() { AlarmNumber = 6053, AlarmId = "AL6053", Description = "WEC_AB OVERHEAT SENSOR INTERRUPTION" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6054, new AlarmInfo() { AlarmNumber = 6054, AlarmId = "AL6054", Description = "WEC_OTHER" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6055, new AlarmInfo() { AlarmNumber = 6055, AlarmId = "AL6055", Description = "FFH NEG RESP 11" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6056, new AlarmInfo() { AlarmNumber = 6056, AlarmId = "AL6056", Description = "FFH NEG RESP 22" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6057, new AlarmInfo() { AlarmNumber = 6057, AlarmId = "AL6057", Description = "FFH NEG RESP 31" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6058, new AlarmInfo() { AlarmNumber = 6058, AlarmId = "AL6058", Description = "FFH NEG RESP 33" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6059, new AlarmInfo() { AlarmNumber = 6059, AlarmId = "AL6059", Description = "FFH NEG RESP OTHER" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6060, new AlarmInfo() { AlarmNumber = 6060, AlarmId = "AL6060", Description = "FFH RESP MISMATCH 01" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6061, new AlarmInfo() { AlarmNumber = 6061, AlarmId = "AL6061", Description = "FFH RESP MISMATCH FF" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6062, new AlarmInfo() { AlarmNumber = 6062, AlarmId = "AL6062", Description = "FFH RESP MISMATCH OTHER" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6063, new AlarmInfo() { AlarmNumber = 6063, AlarmId = "AL6063", Description = "FFH KLINE COMM ERROR" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6064, new AlarmInfo() { AlarmNumber = 6064, AlarmId = "AL6064", Description = "FFH KLINE NO COMM" , AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            Alarms.Add(6065, new AlarmInfo() { AlarmNumber = 6065, AlarmId = "AL6065", Description = "FFH ALARM RESET REQUIRED”", AlarmCategory = AlarmCategory.COMP_REFR_ALARMS});
            // The sensor group is all NonCritical and is split across keys 121 to 127 and 7000,
            // 7001 and 7013. Keys 7002 to 7012 are absent.
            Alarms.Add(121, new AlarmInfo() { AlarmNumber = 121, AlarmId = "AL121", Description = "AMBIENT AIR SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(122, new AlarmInfo() { AlarmNumber = 122, AlarmId = "AL122", Description = "RETURN AIR SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(123, new AlarmInfo() { AlarmNumber = 123, AlarmId = "AL123", Description = "SUPPLY AIR SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(124, new AlarmInfo() { AlarmNumber = 124, AlarmId = "AL124", Description = "DISCHARGE TEMPERATURE SENSOR", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(125, new AlarmInfo() { AlarmNumber = 125, AlarmId = "AL125", Description = "SUCTION TEMPERATURE SENSOR", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(126, new AlarmInfo() { AlarmNumber = 126, AlarmId = "AL126", Description = "COOLANT TEMPERATURE SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(127, new AlarmInfo() { AlarmNumber = 127, AlarmId = "AL127", Description = "EVAP TEMPERATURE SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            // From 7000 the keys jump away from the 121 to 127 run but keep SENSOR_ALARMS, so a
            // category cannot be inferred from a key range.
            Alarms.Add(7000, new AlarmInfo() { AlarmNumber = 7000, AlarmId = "AL7000", Description = "CAB AIR SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(7001, new AlarmInfo() { AlarmNumber = 7001, AlarmId = "AL7001", Description = "SUCTION PRESSURE SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            Alarms.Add(7013, new AlarmInfo() { AlarmNumber = 7013, AlarmId = "AL7013", Description = "DISCHARGE PRESSURE SENSOR CHECK", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.SENSOR_ALARMS});
            // The pretrip group holds 141 and 10000, both NonCritical. The gap between the two
            // keys again shows that category is set per entry.
            Alarms.Add(141, new AlarmInfo() { AlarmNumber = 141, AlarmId = "AL141", Description = "PRETRIP ABORT", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.PRETRIP_ALARMS});
            Alarms.Add(10000, new AlarmInfo() { AlarmNumber = 10000, AlarmId = "AL10000", Description = "VELNOLOR PRETRIP ALARM 2", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.PRETRIP_ALARMS});
            // The maintenance group covers the consecutive keys 223 to 230, all NonCritical.
            Alarms.Add(223, new AlarmInfo() { AlarmNumber = 223, AlarmId = "AL223", Description = "MAINTENANCE HOUR METER – TOTAL DIESEL", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            Alarms.Add(224, new AlarmInfo() { AlarmNumber = 224, AlarmId = "AL224", Description = "MAINTENANCE HOUR METER – TOTAL ELECTRIC", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            Alarms.Add(225, new AlarmInfo() { AlarmNumber = 225, AlarmId = "AL225", Description = "MAINTENANCE HOUR METER – TOTAL SWITCH ON", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            Alarms.Add(226, new AlarmInfo() { AlarmNumber = 226, AlarmId = "AL226", Description = "MAINTENANCE HOUR METER 1", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            Alarms.Add(227, new AlarmInfo() { AlarmNumber = 227, AlarmId = "AL227", Description = "MAINTENANCE HOUR METER 2", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            Alarms.Add(228, new AlarmInfo() { AlarmNumber = 228, AlarmId = "AL228", Description = "MAINTENANCE HOUR METER 3", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            Alarms.Add(229, new AlarmInfo() { AlarmNumber = 229, AlarmId = "AL229", Description = "MAINTENANCE HOUR METER 4", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            Alarms.Add(230, new AlarmInfo() { AlarmNumber = 230, AlarmId = "AL230", Description = "MAINTENANCE HOUR METER 5", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MAINTENANCE_ALARMS});
            // The microprocessor group covers keys 231 to 240 and 20000 to 20011. Most are
            // Critical, while 235, 20003, 20004 and 20010 are NonCritical and 20011 is InActive.
            Alarms.Add(231, new AlarmInfo() { AlarmNumber = 231, AlarmId = "AL231", Description = "SETPOINT NVD FAILURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(232, new AlarmInfo() { AlarmNumber = 232, AlarmId = "AL232", Description = "UNIT MODEL # NVD ERROR", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(233, new AlarmInfo() { AlarmNumber = 233, AlarmId = "AL233", Description = "FUNCTION PARAMETER NVD FAILURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(234, new AlarmInfo() { AlarmNumber = 234, AlarmId = "AL234", Description = "CONFIGURATION PARAMETERS NVD FAILURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(235, new AlarmInfo() { AlarmNumber = 235, AlarmId = "AL235", Description = "NVD WRITE/ERASE FAILURE", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(236, new AlarmInfo() { AlarmNumber = 236, AlarmId = "AL236", Description = "NVD CHECKSUM", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(237, new AlarmInfo() { AlarmNumber = 237, AlarmId = "AL237", Description = "CONTROLLER INFO NVD FAILURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(240, new AlarmInfo() { AlarmNumber = 240, AlarmId = "AL240", Description = "Model Restored", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            // Keys 238 and 239 before this, and 20007 and 20008 further on, have no entry, so
            // GetAlarmDetails returns null for them.
            Alarms.Add(20000, new AlarmInfo() { AlarmNumber = 20000, AlarmId = "AL20000", Description = "CAN DISPLAY FAILURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20001, new AlarmInfo() { AlarmNumber = 20001, AlarmId = "AL20001", Description = "CCU CAN FAILURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20002, new AlarmInfo() { AlarmNumber = 20002, AlarmId = "AL20002", Description = "CCU IO CAN FAILURE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20003, new AlarmInfo() { AlarmNumber = 20003, AlarmId = "AL20003", Description = "CCU IO LOW SENSOR VOLTAGE", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20004, new AlarmInfo() { AlarmNumber = 20004, AlarmId = "AL20004", Description = "CCU IO HIGH SENSOR VOLTAGE", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20005, new AlarmInfo() { AlarmNumber = 20005, AlarmId = "AL20005", Description = "CAN IO LOST CONFIGURATION", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20006, new AlarmInfo() { AlarmNumber = 20006, AlarmId = "AL20006", Description = "VELNOLOR IO CAN FAIL", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20009, new AlarmInfo() { AlarmNumber = 20009, AlarmId = "AL20009", Description = "VELNOLOR IO LOST CONFIGURATION", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20010, new AlarmInfo() { AlarmNumber = 20010, AlarmId = "AL20010", Description = "DPF LOSS OF COMMUNICATION FAILURE", Type = AlarmType.NonCritical , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            Alarms.Add(20011, new AlarmInfo() { AlarmNumber = 20011, AlarmId = "AL20011", Description = "VELNOLOR DPF ALARM1", Type = AlarmType.InActive , AlarmCategory = AlarmCategory.MICROPROCESSOR_ALARMS});
            // The DPF group covers the consecutive keys 26200 to 26212, all Critical.
            Alarms.Add(26200, new AlarmInfo() { AlarmNumber = 26200, AlarmId = "AL26200", Description = "DPF LOSS OF COMM", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26201, new AlarmInfo() { AlarmNumber = 26201, AlarmId = "AL26201", Description = "DPF CRITICAL SHUTDOWN ALARM", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26202, new AlarmInfo() { AlarmNumber = 26202, AlarmId = "AL26202", Description = "DPF ACK ERROR", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26203, new AlarmInfo() { AlarmNumber = 26203, AlarmId = "AL26203", Description = "DM1 EXHST TEMP SENSOR FAIL", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26204, new AlarmInfo() { AlarmNumber = 26204, AlarmId = "AL26204", Description = "DPF DM1 EXHST TEMP HIGH", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26205, new AlarmInfo() { AlarmNumber = 26205, AlarmId = "AL26205", Description = "DPF DM1 EXHST PRESS SNSR FAIL", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26206, new AlarmInfo() { AlarmNumber = 26206, AlarmId = "AL26206", Description = "DPF DM1 EXHST PRESS HIGH POST REGEN", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26207, new AlarmInfo() { AlarmNumber = 26207, AlarmId = "AL26207", Description = "DPF DM1 EXHST PRESS EXTREME", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26208, new AlarmInfo() { AlarmNumber = 26208, AlarmId = "AL26208", Description = "DPF DM1 EXHST PRESS SNUB PLUG", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26209, new AlarmInfo() { AlarmNumber = 26209, AlarmId = "AL26209", Description = "DPF DM1 HEATER FAIL", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26210, new AlarmInfo() { AlarmNumber = 26210, AlarmId = "AL26210", Description = "DPF DM1 GEN LOW VOLTAGE", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            Alarms.Add(26211, new AlarmInfo() { AlarmNumber = 26211, AlarmId = "AL26211", Description = "DPF DM1 HEATER TIMEOUT", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
            // This is the last entry and the highest key, well within short's range. Once it is
            // added the table is complete, and since nothing else in the class writes to Alarms,
            // it stays as built for the instance's lifetime.
            Alarms.Add(26212, new AlarmInfo() { AlarmNumber = 26212, AlarmId = "AL26212", Description = "DPF DM1 GEN FREQ FAULT", Type = AlarmType.Critical , AlarmCategory = AlarmCategory.DPF_ALARMS});
        }
    }

    
}
