namespace Renritia.CANManager
{
    /// <summary>
    /// Enumerations of the CAN protocol spoken with the controller. Values the code fixes through
    /// its literal IDs and offsets are taken from them (noted per member); the others are chosen
    /// here, and both the program and the stand-in controller use these names for them.
    /// </summary>
    public static class CANEnums
    {
        /// <summary>
        /// Command field of a 29-bit ID (bits 0-9). A reply carries the command number of its
        /// request.
        /// </summary>
        public enum CAN_COMMAND_TYPE
        {
            /// <summary>0: the sync broadcast 0x01408000 and the BaseIDs all end in 0x000.</summary>
            CAN_CMD_SYNC = 0x000,
            /// <summary>2: the version status request (0x117EE802, 0x1120E802).</summary>
            CAN_CMD_STATUS_REQ = 0x002,
            /// <summary>A board answers the status request on the same command, data starting 0xAC.</summary>
            CAN_CMD_ACK = CAN_CMD_STATUS_REQ,

            CAN_CMD_AI_CFG = 0x010,
            CAN_CMD_AI_DATA_SEL,
            CAN_CMD_AI_DATA_RESP,
            CAN_CMD_RESET_ALL_BOARDS,
            CAN_IO_RELIABILITY_MSG,
            CAN_CMD_DO_SET,
            CAN_CMD_DI_DATA_RESP,
            CAN_CMD_DO_SET_RESP,
            CAN_CMD_DO_STATUS_RESP,
            CAN_CMD_STP_STATUS_RESP,
            CAN_CMD_DO_CFG,
            CAN_CMD_STEP_CTRL,

            CAN_CMD_TASK_MONITOR_0 = 0x020,
            CAN_CMD_TASK_MONITOR_1,
            CAN_CMD_TASK_MONITOR_2,
            CAN_CMD_TASK_MONITOR_3,
            CAN_CMD_TASK_MONITOR_4,
            CAN_CMD_TASK_MONITOR_5,
            CAN_CMD_TASK_MONITOR_6,
            CAN_CMD_TASK_MONITOR_7,
            CAN_CMD_TASK_MONITOR_8,
            CAN_CMD_TASK_MONITOR_9,

            CAN_CMD_IO_GEN = 0x030,
            CAN_CMD_INT_EVENT_RST,
            CAN_CMD_GENERAL_RESPONSE,
            CAN_CMD_STATE_CMD,
            CAN_CMD_COMP_SET_OFFSET,
            CAN_CMD_COMP_WRITE_DATA,
            CAN_CMD_COMP_PROCESS_REQ,
            CAN_CMD_COMP_WRITE_REQ,
            CAN_CMD_COMP_READ_RESP_DATA,

            /// <summary>0x120: the request/reply pair 0x1320E920 / 0x123A8120.</summary>
            CAN_CMD_GENERAL_REQUEST = 0x120,
            /// <summary>0x121: the alarm detail pair 0x13204121 / 0x12108121.</summary>
            CAN_CMD_ALARM_REQ = 0x121,
            /// <summary>0x150: the parameter pairs 0x1F204150 / 0x1E108150 and 0x0020E950 / 0x023A8150.</summary>
            CAN_PARAM_READ_WRITE_MSGS = 0x150,

            CAN_CMD_START_EXTRACTION = 0x180,
            CAN_CMD_EXTRACTION_DATA_PKT,
            CAN_CMD_EXTRACTION_DATA_PAUSE,
            CAN_CMD_EXTRACTION_DATA_RESUME,
            CAN_CMD_EXTRACTION_DONE,
            CAN_CMD_EXTRACTION_CANCELED,
            CAN_CMD_EXTRACTION_STATUS,
            CAN_CMD_EXTRACTION_RESEND,
            CAN_CMD_EXTRACTION_IS_RESET,
            CAN_CMD_RECORDER_DATA,
            CAN_CMD_RECORDER_DATA_SEGMENT,
            CAN_CMD_RECORDER_EXTRCT_COMPLETE,
            CAN_CMD_EXTRACTION_BYTES_TO_RECORD,
            CAN_CMD_EXTRACTION_TEST,

            /// <summary>0x200-0x208: the offsets CANSWUpgrade adds to a board's BaseID.</summary>
            CAN_CMD_FORCE_BOOTLOAD = 0x200,
            CAN_CMD_START_DOWNLOAD = 0x201,
            CAN_CMD_DOWNLOAD_ADDR = 0x202,
            CAN_CMD_DOWNLOAD_DATA = 0x203,
            CAN_CMD_END_DOWNLOAD = 0x204,
            CAN_CMD_VERIFY_DOWNLOAD = 0x205,
            CAN_CMD_VERIFY_STATUS = 0x206,
            CAN_CMD_DOWNLOAD_ERR = 0x207,
            CAN_CMD_VECTOR_TO_APP = 0x208,

            CAN_REMOTE_EVENT_MSG = 0x280,
            CAN_CMD_DC_DEBUG,
            CAN_CMD_TASK_PERF_MON,
            CAN_CMD_TEST_OVERFLOW,
            CAN_CMD_TEST_PRETRIP,
            CAN_PRETRIP_CTRL_MSG,
            CAN_LABVIEW_MON_MSG,
            CAN_DISPLAY_WAKEUP_MSG,
            CAN_CMD_SYSTEMS_ENGINEERING_COMM,
            CAN_CMD_SYSTEMS_ENGINEERING_BYTES,
            CAN_CMD_SYSTEMS_ENGINEERING_FLOATS,
            CAN_REL_TST_CMD,
            CAN_CMD_READ_AD,
            CAN_CMD_READ_RTC_TIMEDATE
        }

        /// <summary>
        /// Node addresses (ID bits 10-15 source, 16-21 destination), as decoded from the fixed IDs.
        /// </summary>
        public enum CAN_NODE_ID_TYPE
        {
            CAN_NODE_NONE = 0x00,
            CAN_NODE_CCU_IO = 0x08,
            CAN_NODE_MAIN = 0x20,
            /// <summary>Destination of the 0x0BB080DE / 0x0BB080DC status broadcasts.</summary>
            CAN_NODE_DISP_H = 0x30,
            CAN_NODE_VELNOLOR_IO = 0x31,
            CAN_NODE_HOST = 0x3A
        }

        public enum CAN_SENSOR_ID_TYPE
        {
            /// <summary>Highest device node address; the host (0x3A) sits above it.</summary>
            CAN_DEVICE_NODE_LIMIT = 0x39
        }

        /// <summary>
        /// Message type (ID bits 23-25). The main board's replies carry type 4, the IO boards' type 1
        /// (0x123A8002, 0x10BA2002), the sync broadcast type 2 and host requests type 6.
        /// </summary>
        public enum CAN_MESAGE_TYPE
        {
            CAN_MT_MEASURE = 1,
            CAN_MT_NOTIFICATION = 2,
            CAN_MT_COMMAND = 4,
            CAN_MSG_TYPE_GRR = 6
        }

        /// <summary>
        /// Priority (ID bits 26-28); a lower value wins arbitration.
        /// </summary>
        public enum CAN_PRIORITY_TYPE
        {
            CAN_PRIO_HIGH = 0,
            CAN_PRIO_MED = 2,
            CAN_PRIO_LOW = 4,
            CAN_PRIO_NONE = 7,
            CAN_PRI_MED = CAN_PRIO_MED,
            CAN_PRI_LOW = CAN_PRIO_LOW
        }

        /// <summary>
        /// Control mode, byte 3 of the 0x0BB080DE broadcast.
        /// </summary>
        public enum CAN_CONTROL_MODE
        {
            TEMP_MODE_OFF = 0,
            TEMP_MODE_HEAT = 1,
            TEMP_MODE_FAN_ONLY = 2,
            TEMP_MODE_COOL = 3,
            TEMP_MODE_NULL_OR_IDLE = 4
        }

        /// <summary>
        /// Byte 0 of the start/cancel extraction request.
        /// </summary>
        public enum CAN_RECORDER_TYPE
        {
            DATA_RECORDER = 0,
            ALARM_RECORDER = 1
        }

        /// <summary>
        /// Byte 1 of the start extraction request. The names the download page uses stand beside
        /// the driver's own; a quick extraction sends what was recorded since the last download.
        /// </summary>
        public enum DATA_EXTRACTION_REQUEST
        {
            DATA_EXTRACT_ALL = 0,
            DATA_EXTRACT_TRIP = 1,
            DATA_EXTRACT_QUICK = 2,
            EXTRACT_LAST_30_DAYS = 3,
            EXTRACT_LAST_7_DAYS = 4,
            EXTRACT_ALL_DATA = DATA_EXTRACT_ALL,
            EXTRACT_SINCE_LAST_DOWNLOAD = DATA_EXTRACT_QUICK
        }

        public enum MAIN_RECORDER_DATA_ID_ENUM
        {
            MAIN_VELNOLOR_TRIP_RECORDER_1 = 0
        }

        public enum TRIP_RECORDER_TYPE
        {
            TRIP_FIRST_SEGMENT = 0
        }

        /// <summary>
        /// Record type of a .bex (binary Intel-HEX) record.
        /// </summary>
        public enum FILE_RECORD_TYPE
        {
            DATA_RECORD = 0,
            END_OF_FILE = 1,
            EXTENDED_SEG_ADDRESS = 2,
            START_SEG_ADDRESS = 3,
            EXTENDED_LINEAR_ADDRESS = 4,
            START_LINEAR_ADDRESS = 5
        }

        /// <summary>
        /// Selector of the alarm reset [05 03 type] (CANConstants.CAN_CMD_CLEAR_*_ALARMS).
        /// </summary>
        public enum RENRITIA_ALARM_TYPE
        {
            ACTIVE = 0,
            INACTIVE = 1,
            ALL = 2
        }

        /// <summary>
        /// Parameter block code, byte 1 of a parameter request: 0-5 are the configuration blocks
        /// and 0-3 the I/O blocks of CANMessageData's tables; the rest are local kinds.
        /// </summary>
        public enum RENRITIA_PARAM_VALUE_TYPE
        {
            CONFIG_BYTE = 0x00,
            CONFIG_FLOAT = 0x01,
            FUNCTIONAL_BYTE = 0x02,
            FUNCTIONAL_FLOAT_LONG = 0x03,
            DATA_RECORDING_SETTINGS = 0x04,
            FUNCTIONAL_FLOAT = 0x05,
            DISCRETE_INPUT = 0x00,
            DISCRETE_OUTPUT = 0x01,
            ANALOG_INPUT = 0x02,
            ANALOG_OUTPUT = 0x03,
            HOUR_METER = 0x06,
            STD_HOUR_METER,
            PM_HOUR_METER_CONFIG,
            CUSTOM_MESSAGES,
            CAN_NODE_CCB1_AI,
            CAN_NODE_CCB2_AI,
            CAN_NODE_CCB3_AI,
            CAN_NODE_CCB4_AI,
            CAN_NODE_IN_AI,
            CAN_NODE_IN_DI,
            CAN_NODE_OUT_DI,
            CAN_NODE_OUT_DO,
            CAN_NODE_STEPR1_AO
        }

        public enum RENRITIA_CONFIG_PARAM_BYTE_ENUM
        {
        }

        public enum RENRITIA_CONFIG_PARAM_FLOAT_ENUM
        {
        }

        public enum RENRITIA_FUNC_PARAM_BYTE_ENUM
        {
            PERISH_RESTART_TEMP,
            PERISH_OVERRIDE_TEMP,
            FROZEN_RESTART_TEMP,
            FROZEN_OVERRIDE_TEMP,
            FROZEN_SHUTDOWN_OFFSET_TEMP
        }

        public enum RENRITIA_FUNC_PARAM_FLOAT_ENUM
        {
        }
    }

    /// <summary>
    /// Kind of a licensed option (AvailableOption.Type).
    /// </summary>
    public enum OptionType
    {
    }
}
