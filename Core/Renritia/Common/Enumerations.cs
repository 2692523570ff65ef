/*
 * Groups the program's enumerations as types nested in one class, referenced as Enumerations.Name,
 * plus one instance field: a list of multi-temperature parameter names filled by the constructor.
 * The enums cover application kinds and settings, connection states, user roles and privileges,
 * unit and date formats, datalink sections, download types and display options. Several enums
 * start at 1, so a zero default names none of their members. Some give one value several names, so
 * differing spellings parse to the same value.
 */
using System;
using System.ComponentModel;

namespace Renritia.Common
{
    /// <summary>
    /// Summary description for Enumerations.
    /// </summary>
    public class Enumerations
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public Enumerations()
        {
            // Each new instance builds its own list, so changing one instance's list leaves the
            // others untouched. Some names are added more than once and the list keeps every copy,
            // so Count includes repeats while Contains is unaffected.
            MultiTempParameters = new System.Collections.Generic.List<string>();
            MultiTempParameters.Add("C2Evap");
            MultiTempParameters.Add("C3Evap");
            MultiTempParameters.Add("Compartment2EvapConfiguration");
            MultiTempParameters.Add("Compartment3EvapConfiguration");
            MultiTempParameters.Add("Compartment2SetPoint");
            MultiTempParameters.Add("Compartment3SetPoint");
            MultiTempParameters.Add("C2MinSetpoint");
            MultiTempParameters.Add("C3MinSetpoint");
            MultiTempParameters.Add("C2MaxSetpoint");
            MultiTempParameters.Add("C3MaxSetpoint");
            MultiTempParameters.Add("C2SupplyAirLimitS/S");
            MultiTempParameters.Add("C2SupplyAirLimitCont");
            MultiTempParameters.Add("C2OutOfRangeAlarm");
            MultiTempParameters.Add("C3OutOfRangeAlarm");
            MultiTempParameters.Add("C2OutOfRangeLockout");
            MultiTempParameters.Add("C3OutOfRangeLockout");
            MultiTempParameters.Add("OutOfRangeCompartment2");
            MultiTempParameters.Add("OutOfRangeCompartment3");
            MultiTempParameters.Add("Compartment2");
            MultiTempParameters.Add("Compartment3");
            MultiTempParameters.Add("ReturnAirTemperature2");
            MultiTempParameters.Add("ReturnAirTemperature3");
            MultiTempParameters.Add("C3DefrostTerminationTemperature");
            MultiTempParameters.Add("C2SupplyAirTemperature");
            MultiTempParameters.Add("C3ReturnAirTemperature");
            MultiTempParameters.Add("C2ReturnAirTemperature");
            MultiTempParameters.Add("C2DefrostTerminationTemperature");
            MultiTempParameters.Add("Compartment2SetPointSource");
            MultiTempParameters.Add("Compartment2SetPointTemp");
            MultiTempParameters.Add("Compartment3SetPointSource");
            MultiTempParameters.Add("Compartment3SetPointTemp");
            MultiTempParameters.Add("Compartment4SetPointTemp");
            MultiTempParameters.Add("Compartment5SetPointSource");
            MultiTempParameters.Add("Compartment5SetPointTemp");
            MultiTempParameters.Add("Compartment6SetPointTemp");
            MultiTempParameters.Add("Compartment2EvapConfiguration");
            MultiTempParameters.Add("Compartment3EvapConfiguration");
            MultiTempParameters.Add("OutOfRangeCompartment2");
            MultiTempParameters.Add("OutOfRangeCompartment3");
            MultiTempParameters.Add("C2SupplyAirLimitS/S");
            MultiTempParameters.Add("C2SupplyAirLimitCont");
            // Spaced, readable names are listed alongside the compact identifiers, so Contains
            // returns true for either form of these setpoint and limit names.
            MultiTempParameters.Add("C2 Supply Air Limit for Start/Stop");
            MultiTempParameters.Add("C2 Supply Air Limit for Continuous");
            MultiTempParameters.Add("C2 Maximum Setpoint");
            MultiTempParameters.Add("C3 Maximum Setpoint");
            MultiTempParameters.Add("C2 Minimum Setpoint");
            MultiTempParameters.Add("C3 Minimum Setpoint");
        }
        #endregion


        #region Properties
        /// <summary>
        /// Exposed as a public field holding the list itself, so callers can add or remove names;
        /// it is null only until the constructor assigns it.
        /// </summary>
        public System.Collections.Generic.List<string> MultiTempParameters;
        #endregion Properties

        #region Enumarations
        /// <summary>
        /// Applicatin type enumeration.
        /// </summary>
        public enum ApplicationType : byte
        {
            /// <summary>
            /// TruTechView.
            /// </summary>
            TRUTechView = 1,
            /// <summary>
            /// Truview
            /// </summary>
            TRUView,
            /// <summary>
            /// Tech Dealer
            /// </summary>
            TRUTechDealer,
            /// <summary>
            /// Tech Lite
            /// </summary>
            TRUTechLite,
            /// <summary>
            /// Tech Engineering
            /// </summary>
            TRUTechEngineering
        }

        /// <summary>
        /// Application settings enumeration.
        /// </summary>
        public enum ApplicationSettings : byte
        {
            /// <summary>
            /// Members count from 0 in declaration order, Temperature 0 through AppMode 15, so
            /// inserting a member shifts every later value. The first three share names with the
            /// Temperature, Pressure and Date enums below.
            /// </summary>
            Temperature,
            Pressure,
            Date,
            IconOnOff,
            InstalledAppType,
            InstalledLanguage,
            AppName,
            ReportsName,
            Port,
            ConnectionType,
            CANChannelNumber,
            TTQuicklink,
            TVQuicklink,
            ToolBar,
            StatusBar,
            AppMode
        }

        /// <summary>
        /// Renritia Connection status enumeration.
        /// </summary>
        public enum Status : byte
        {
            /// <summary>
            /// Started and Completed values come in pairs for getting data, sending data and
            /// auto-detecting a connection. StatusBarText is 6 and the auto-detect pair is 7 and 8.
            /// </summary>
            Connected,
            Disconnected,
            GetDataStarted,
            GetDataCompleted,
            SendDataStarted,
            SendDataCompleted,
            StatusBarText,
            AutoDetectConnectionStarted,
            AutoDetectConnectionCompleted
        }

        /// <summary>
        /// System roles enumeration.
        /// </summary>
        public enum SystemRoles : byte
        {
            SystemAdministrator = 1,
            MasterTechnician,
            JourneymanTechnician,
            Apprentice,
            Installer,
            NoSecurityLevel
        }

        public enum PortIDEnum
        {
            /// <summary>
            /// none is 0 and portN equals N, so the numeric value doubles as the port number.
            /// </summary>
            none,
            port1,
            port2,
            port3,
            port4
        }

        public enum ConnectionType
        {
            Serial,
            CAN
        }

        public enum BaudRateEnum
        {
            /// <summary>
            /// Each value equals its baud rate, so (int)BaudRateEnum.b9600 gives 9600 directly.
            /// </summary>
            b1200 = 1200,
            b2400 = 2400,
            b4800 = 4800,
            b9600 = 9600,
            b19200 = 19200,
            b38400 = 38400
        }

        public enum ControlType
        {
            APX,
            ADVANCE,
            SUMMIT
        }

        /// <summary>
        /// Supported languages enumeration.
        /// </summary>
        public enum Languages : byte
        {
            English,
            French,
            Spanish,
            Russian
        }

        /// <summary>
        /// Display data format enumeration.
        /// Identifies the data conversion based on the source data and the 
        /// requested data.
        /// </summary>
        public enum DataTypes
        {
            /// <summary>
            /// Values count from 0, Float_Temp 0 to Days 20, so a value kept as a number maps back
            /// correctly only while this order is unchanged.
            /// </summary>
            Float_Temp,
            Float_Temp_Special,
            Float_Temp_Setpoint_Special,
            Float,
            Float_Delta_Temp,
            Float_Delta_Temp_Special,
            Hours,
            Pressure,
            String_Options,
            System_Byte_Array,
            String_Negate,
            BCDTemp,
            Int32ConfigFunc,
            Int32_DLMeters,
            Float_Range_Temp,
            BCD_Pressure,
            BCD_Temp,
            BCD_Volt,
            Int32_Off_Time_Special,
            Int32_DLHourMeters,
            Days
        }

        /// <summary>
        /// Temperature enumration.
        /// </summary>
        public enum Temperature : byte
        {
            /// <summary>
            /// The Description attributes hold display text for the two canonical values and are
            /// read through reflection on the enum field.
            /// </summary>
            [Description("Celsius")]
            CELSIUS,
            [Description("Fahrenheit")]
            FAHRENHEIT,
            /// <summary>
            /// The aliases share values 0 and 1, so Enum.Parse on Celsius, Celcius or Centigrade
            /// yields CELSIUS. Turning 0 back into text may produce any of its names.
            /// </summary>
            Celsius = CELSIUS, Celcius = CELSIUS, Centigrade = CELSIUS,
            Fahrenheit = FAHRENHEIT
        }

        /// <summary>
        /// Pressure enumeration.
        /// </summary>
        public enum Pressure : byte
        {
            [Description("Psig")]
            PSIG,
            [Description("Bars")]
            BARS,
            /// <summary>
            /// Psi and psig alias PSIG (0) and bars aliases BARS (1). Enum names are
            /// case-sensitive, so psig and PSIG are distinct names for one value.
            /// </summary>
            Psi = PSIG, psig = PSIG,
            bars = BARS
        }

        /// <summary>
        /// Date enumeration.
        /// </summary>
        public enum Date : byte
        {
            [Description("mm/dd/yyyy")]
            MMDDYYYY,
            [Description("dd/mm/yyyy")]
            DDMMYYYY,
            /// <summary>
            /// Four aliases map to MMDDYYYY (0), while DDMMYYYY (1) has none, so only month-first
            /// spellings have alternatives that parse.
            /// </summary>
            American = MMDDYYYY, MM_DD_YY = MMDDYYYY, MM_DD_YYYY = MMDDYYYY, mmddyyyy = MMDDYYYY
        }

        /// <summary>
        /// Audit Log types enumeration.
        /// </summary>
        public enum AuditLogType : byte
        {
            /// <summary>
            /// Starts at 1, so Error is 1 and FaliureAudit is 5; zero matches no member.
            /// </summary>
            Error = 1,
            Information,
            Warning,
            SuccessfulAudit,
            FaliureAudit
        }

        /// <summary>
        /// Intelliset report types enumeration.
        /// </summary>
        public enum IntellisetReportType
        {
            CurrentIntelliSet,
            DealerWorksheet,
            CustomerWorksheet,
            ReportWithoutOptions,
            ReportWithOptions
        }

        /// <summary>
        /// Report open status enumeration.
        /// </summary>
        public enum ReportsOpenStatus : byte
        {
            /// <summary>
            /// InvalidFileFormat is 0, so an unassigned ReportsOpenStatus defaults to the failure
            /// value rather than Success.
            /// </summary>
            InvalidFileFormat,
            Success
        }

        /// <summary>
        /// Report setup mode enumeration.
        /// </summary>
        public enum EnumSetupModes : byte
        {
            Configuration,
            Intelliset,
            Maintenance,
            DataMicroprocessorSetup,
            ViewCopyIntelliset
        }

        /// <summary>
        /// Enumeration Settigns
        /// </summary>
        public enum SettingSection : byte
        {
            /// <summary>
            /// SettingSection puts Configuration at 0, while SectionName below puts it at 1. A cast
            /// between the two therefore lands on a different member; for example,
            /// SettingSection.Functional (1) cast to SectionName gives Configuration.
            /// </summary>
            Configuration,
            Functional,
            Meters,
            Sensors,
            Events,
            Intervals,
            CustomMessages,
            Printer,
            Options

        }

        /// <summary>
        /// Service component operation result.
        /// </summary>
        public enum OperationResult : byte
        {
            /// <summary>
            /// Failure is 0, so a default OperationResult reads as Failure until set to Success.
            /// </summary>
            Failure,
            Success
        }

        /// <summary>
        /// Privilege enumeration.
        /// </summary>
        public enum Privileges : int
        {
            /// <summary>
            /// Explicit numbers leave gaps, such as 2, 3, 5 and 6, that no member uses.
            /// AuditHandler.AuditLog takes a privilege as an int and writes that number as the log
            /// title, so a value passed there from this enum is recorded by number, not by name.
            /// </summary>
            UserManagement = 1,
            MicroprocessorInfo = 4,
            OfflineStorageDeviceOperations = 7,
            MicroprocessorOverride = 8,
            DataRecorderMonitor = 9,
            MicroprocessorMonitor = 10,
            DataMicroprocessorSetup = 11,
            DataRecorderDownload = 12,
            OpenDCXFile = 14,
            PCSetUp = 16,
            Commands = 20,
            CustomMessages = 21,
            /// <summary>
            /// Implicit values continue from CustomMessages = 21: ApplicationConfigurations is 22,
            /// AuditManagement 23, and the count carries on to SearchAudits at 40.
            /// </summary>
            ApplicationConfigurations,
            AuditManagement,


            OfflineStorageDeviceOperationsSave,
            DataRecorderOperations,
            MicroprocessorOperations,
            MicroprocessorMonitorSave,

            MicroprocessorInformationFunctions,
            InitiatePretripTestAndManualDeforst,
            LoggingControlFunctions,
            HoursMetersFunctions,

            AddUser,
            EditUser,
            PrintUsers,
            DeleteUser,
            PrintUsersToFile,
            AuthenticateUser,
            ChangePassword,
            DeleteAudits,
            SearchAudits,

            /// <summary>
            /// 42 is set explicitly, leaving 41 unused. Counting on from here, DeleteIntelliSet is
            /// 52, so the explicit 53 that follows equals the next implicit value.
            /// </summary>
            PrivilegeList = 42,
            MicroprocessorInfoSend,
            MicroprocessorInfoGet,
            Intelliset,
            Configuration,
            Maintenance,
            DataMicroprocessorSetupInfoSend,
            DataMicroprocessorSetupInfoSave,
            AddIntelliSet,
            RenameIntelliSet,
            DeleteIntelliSet,
            SetNewMicroHours = 53,

            /// <summary>
            /// Jumps to 59 and 60, skipping 54 to 58. Later members count up to DownloadUSBPCCard
            /// at 71, then TRUTechExport restarts at 75 and ViewIntelliset is 76.
            /// </summary>
            SaveConfiguration = 59,
            CommandTripStart = 60,
            OnlineConfiguration,
            OnlineFunctional,
            OnlineMeters,
            OnlinePrinter,
            OnlineDataRecorder,
            OnlineCustomMessages,
            OfflineStorageOperations,

            Reports,
            AnalyzeDownload,
            TRUviewQuickLink,

            DownloadUSBPCCard,
            TRUTechExport = 75,
            ViewIntelliset

        }

        /// <summary>
        /// Datalink Sections
        /// </summary>
        public enum SectionName : int
        {
            /// <summary>
            /// Numbered from 0 with no gaps: Configuration is 1, Options 11, MicroprocessorMonitor
            /// 25, and the final DataLinkSetAllAlarms 55.
            /// </summary>
            MicroprocessorInformation = 0,
            Configuration,
            Functional,
            Meters,
            Sensors,
            Events,
            Intervals,
            CustomMessages,
            Printer,
            DateTime,
            TripComment,
            Options,
            TripStart,
            ManualDefrost,
            InitiatePreTrip,
            NewMicroHours,
            CheckPreTripInitiation,
            InitializeAllDataDownload,
            SearchStatus,
            RecordedDataExtract,
            InitiateExtractByCommands,
            StartExtractCriticalInformation,
            SendExtractionAcknowlwdgement,
            RecorderInfo,
            InitiateLastDownloadTimeExtract,

            MicroprocessorMonitor,
            MicroprocessorMonitorInputs,
            MicroprocessorMonitorOutputs,
            MicroprocessorMonitorRefrigeration,
            MicroprocessorMonitorElectrical,
            MicroprocessorMonitorEngine,
            MicroprocessorMonitorAlarms,
            MicroprocessorMonitorTemperatures,
            MicroprocessorMonitorTemperaturesSetPoint,
            MicroprocessorMonitorHours,
            MicroprocessorMonitorSetAllAlarms,
            MicroprocessorMonitorSetActiveAlarms,
            MicroprocessorMonitorSetAllU16Alarms,
            MicroprocessorMonitorSetActiveU16Alarms,

            /// <summary>
            /// The blank lines between groups do not restart numbering: DataRecorderMonitor is 39
            /// and DisplayOptions 40.
            /// </summary>
            DataRecorderMonitor,

            DisplayOptions,

            MicroprocessorOverride,
            IOControlCommand,
            IntellisetsCommand,
            MicroprocessorOverrideCommands,
            MicroOverrideAcessCtrlRead,
            DataLinkDescription,
            WriteOverrideElementsCommand,
            ReadOverrideElementsCommand,
            DLMetersDependencyParams,
            CheckRangeProtect,
            ReadTimer,

            AllElements,
            MicroMonitorHourMeter,
            MicroprocessorMonitorU16Alarms,
            DataLinkSetAllAlarms
        }

        /// <summary>
        /// Serialize and De-Serialize type enumeration/
        /// </summary>
        public enum SerializeType : byte
        {
            /// <summary>
            /// Starts at 1, so zero is not a SerializeType member.
            /// </summary>
            ToolBox = 1,
            DefaultToolBox,
            ToolWindow
        }

        /// <summary>
        /// Printing enumeration
        /// </summary>
        public enum Printing : byte
        {
            Print = 0,
            PrintPreview
        }

        /// <summary>
        /// Model family enumeration.
        /// </summary>
        public enum ModelFamily : byte
        {
            Standard,
            Vector,
            UltraUltima
        }

        /// <summary>
        /// Data Download Type enumeration.
        /// </summary>
        public enum EnumDownloadType : byte
        {
            ///<summary>
            /// BySpecifiedDate
            ///</summary>
            DL_BYDATE = 1,

            ///<summary>
            /// Last30Days
            ///</summary>
            DL_30DAYS = 2,

            ///<summary>
            /// AllData
            ///</summary>
            DL_ALLDATA = 3,

            ///<summary>
            /// LastDownload
            ///</summary>
            DL_LASTDOWNLOAD = 4,

            ///<summary>
            /// By Trip
            ///</summary>
            DL_BYTRIP = 5,

            ///<summary>
            /// Get Trip Starts
            ///</summary>
            DL_GETTRIPSTARTS = 6,
            ///<summary>
            /// DL_GETLASTDLEVENT
            ///</summary>
            DL_GETLASTDLEVENT = 7,

        }

        /// <summary>
        /// Fore color enumeration.
        /// </summary>
        public enum EnumForeColor : byte
        {

            ///<summary>
            /// Red
            ///</summary>
            Red = 0,
            ///<summary>
            /// LightGray
            ///</summary>
            LightGray,
            ///<summary>
            /// Green
            ///</summary>
            Green,
            ///<summary>
            /// Brown
            ///</summary>
            Brown

        }

        /// <summary>
        /// Enumeration function.
        /// </summary>
        public enum EnumFunction : byte
        {
            OnSave = 0,
            OnShow,
            OnValueChange,
            OnClick

        }

        /// <summary>
        /// Data Link Compartments
        /// </summary>
        public enum COMPARTMENT
        {
            /// <summary>
            /// COMPARTMENT1 is 0, so each value is the compartment number minus one; for example,
            /// COMPARTMENT3 is 2.
            /// </summary>
            COMPARTMENT1 = 0,
            COMPARTMENT2,
            COMPARTMENT3
        }
        /// <summary>
        /// TruTech Tools Regions
        /// </summary>
        public enum Region
        {
            NAO,
            EMEA,
            NAOANDEMEA
        }

        /// <summary>
        /// Values are distinct powers of two, so they can be combined with bitwise OR (Connected |
        /// Offline gives 5) and tested with bitwise AND. The enum has no Flags attribute, so
        /// ToString on such a combination prints the number.
        /// </summary>
        public enum ShowIn : byte
        {
            Connected = 1,
            Standalone = 2,
            Offline = 4,
        }

        #endregion
    }
}
