/*
 * Names recorder events by the byte field id read from a record. The two byte-backed enums give
 * typed names to some of those ids, and ReportEvents maps the listed ids to display text. An enum
 * value must be cast to byte to be looked up: (byte)VELNOLOREventsEnum.UnitBooted gives 30, whose
 * entry is "Unit Booted".
 */
using System.Collections.Generic;

namespace Renritia.Common.Reports.Models
{
    /// <summary>
    /// Recorder event ids, as read from a record's field id.
    /// </summary>
    public enum VELNOLOREventTypes : byte
    {
        /// <summary>
        /// The byte underlying type matches the one-byte field id, so a field id casts straight to
        /// this enum; each value here also has a dictionary entry.
        /// </summary>
        SystemConfiguration = 1,
        ManufactureInformation = 10,
        EnterAwake = 13
    }

    /// <summary>
    /// Recorder event ids, as read from a record's field id.
    /// </summary>
    public enum VELNOLOREventsEnum : byte
    {
        /// <summary>
        /// Display text comes from the dictionary, not from these member names: id 2 reads
        /// "Configuration" there.
        /// </summary>
        RecorderDataCleared = 2,
        DataRecorderCleared = 22,
        AutoStartTriggered = 24,
        HiabUsageLogging = 25,
        RecorderDataSampleRateChanged = 26,
        UnitBooted = 30,
        Con20AnnouciatorModuleDetected = 33
    }

    /// <summary>
    /// The name of each recorder event, by event id.
    /// </summary>
    public static class ReportEvents
    {
        /// <summary>
        /// Get-only and initialized once, so all callers share the same dictionary. Ids are not
        /// contiguous (8, 20 and 21 are absent, for example), and the indexer throws
        /// KeyNotFoundException for them, so use TryGetValue for ids read from a file. Adding a key
        /// twice makes the initializer throw when the class is first used.
        /// </summary>
        public static Dictionary<byte, string> GetVELNOLOREventsList { get; } = new Dictionary<byte, string>
        {
            { 1, "System Configuration" },
            { 2, "Configuration" },
            { 3, "Functions Changed" },
            { 4, "Configuration Changed" },
            { 5, "Software Applied" },
            { 6, "Communications Established with" },
            { 7, "Pretrip" },
            { 9, "Software Revisions" },
            { 10, "Manufacture Information" },
            { 11, "Unit Serial Number Changed" },
            { 12, "Unit Model Number Changed" },
            { 13, "Enter Awake" },
            { 14, "Trip Comment" },
            { 15, "Unit Mode" },
            { 16, "Control Mode Changed" },
            { 17, "Main Power On" },
            { 18, "Data Retrieval" },
            { 19, "Recorder Date/Time Changed" },
            { 22, "Data Recorder Cleared" },
            { 23, "Defrost" },
            { 24, "Auto Start Triggered" },
            { 25, "Hiab Usage Logging" },
            { 26, "Recorder Data Sample Rate Changed" },
            { 28, "Sensor Logging Changed" },
            { 29, "Data Recorder Wake Up" },
            { 30, "Unit Booted" },
            { 31, "Diagnostic Mode" },
            { 32, "Component Test Mode" },
            { 33, "Con20 Annunciator Module Detected" },
            { 34, "Evacuation Mode" },
            { 35, "Alarms Cleared" },
            { 36, "Hour Meter Reset" },
            { 37, "Hour Meter State" },
            { 38, "Low Side Pumpdown" },
            { 39, "Intellisets Loaded" },
            { 40, "Intelliset Name" },
            { 43, "Field Test Installation" },
            { 44, "Hour Meters Set" },
            { 54, "Nonvolatile Data Test" },
            { 56, "Configuration Loaded" },
            { 60, "Unit Start Reason" },
            { 62, "Datacorder Battery Voltage" },
            { 66, "IO Dump" },
            { 67, "Engineering Mode" },
            { 68, "Configuration Mode" },
            { 71, "Pretrip Not Started" },
            { 72, "Alarm" },
            { 73, "EES Regeneration" },
            { 75, "EES Manual Regeneration Initiated" },
            { 76, "Controller Information" },
            { 80, "Module Serial Number Changed" },
            { 88, "Run Test Mode" },
            { 110, "DPF Status Change" },
            { 111, "DPF State Changed" },
            { 254, "Sensor Data" }
        };
    }
}
