namespace Renritia.CANManager
{
    /// <summary>
    /// CAN communication constants
    /// </summary>
    class CANConstants
    {

        /// <summary>
        /// Timeout, in the units the callers pass it in, for waiting on a reply to a request frame.
        /// </summary>
        internal const int RESPONSE_WAITING_TIME_OUT = 200;
        #region CAN IDs
        /// <summary>
        /// The request and response IDs come in pairs. A request sent on one ID is answered on its
        /// partner, so change both together.
        /// </summary>
        internal const int REQUEST_MSG_ID_150 = 0x20E950; //2156880; 
        internal const int RESPONSE_MSG_ID_150 = 0x023A8150; //37388624; 
        /// <summary>
        /// The request and response IDs differ only in the bit fields defined below (type,
        /// destination, source), so the same message pair can be recognised with the masks.
        /// </summary>
        internal const int REQUEST_MSG_ID_120 = 0x1320E920; //320923936;
        internal const int RESPONSE_MSG_ID_120 = 0x123A8120; //305824032
        internal const int REQUEST_MSG_ID_121 = 0x13204121; //320880929;
        internal const int RESPONSE_MSG_ID_121 = 0x12108121; //303071521;
        /// <summary>
        /// Sub-codes carried in the data of a status request. They pick whether the main software
        /// version or the boot loader version is returned.
        /// </summary>
        internal const int STATUS_REQ_SUB_SW_VERSION_REQUEST = 0x0;
        internal const int STATUS_REQ_SUB_SBL_VERSION_REQUEST = 0xBB;
        /// <summary>
        /// A 29-bit extended identifier. It has to be sent as an extended frame, because it does
        /// not fit an 11-bit standard ID.
        /// </summary>
        internal const int ALARM_RESET_MSG_ID = 0x1FA0FD11;

        #endregion
        #region CAN Constant
        /// <summary>
        /// Queue depths per priority level. The system level is larger because it carries the most
        /// traffic. Shrinking a queue makes frames drop sooner under load.
        /// </summary>
        internal const int CAN_IN_PRIO_0_QUEUE_SIZE = 250;                     // CAN System Messages
        internal const int CAN_IN_PRIO_1_QUEUE_SIZE = 50;                       // CAN Control Messages
        internal const int CAN_IN_PRIO_2_QUEUE_SIZE = 50;                       // CAN Status/Reporting Msgs. or CAN Long/Block List Msgs.
        internal const int CAN_IN_PRIO_3_QUEUE_SIZE = 60;                       // CAN Low Bandwidth Msgs.
        internal const int CAN_OUT_PRIO_0_QUEUE_SIZE = 250;                    // CAN System Messages
        internal const int CAN_OUT_PRIO_1_QUEUE_SIZE = 150;                     // CAN Control Messages
        internal const int CAN_OUT_PRIO_2_QUEUE_SIZE = 50;                      // CAN Status/Reporting Msgs. or CAN Long/Block List Msgs.
        internal const int CAN_OUT_PRIO_3_QUEUE_SIZE = 60;                      // CAN Low Bandwidth Msgs.
        /// <summary>
        /// The group flag and destination mask split a one-byte address. 0x40 marks a group
        /// address, and the low six bits (0..63) hold the node.
        /// </summary>
        internal const int GROUP_BIT = 0x40;
        internal const int DEST_MASK = 0x3F;
        /// <summary>
        /// Bit positions of the fields packed into a 29-bit CAN ID. Each mask equals the field
        /// width shifted by its bit position. For example, DEST_MASK 0x3F shifted left by 16 gives
        /// 0x3F0000. Keep each mask and its bit position in step.
        /// </summary>
        internal const int CANID_PRIORITY_BIT = 26; //0x1A
        internal const int CANID_TYPE_BIT = 23; //0x17
        /// <summary>
        /// Type is a three-bit field, bits 23..25. Bits 26..28 above it hold the priority.
        /// </summary>
        internal const int CANID_TYPE_MASK = 0x3800000;
        internal const int CANID_GROUP_BIT = 22; //0x16
        internal const int CANID_GROUP_MASK = 0x400000;
        internal const int CANID_DEST_BIT = 16; //0x10
        internal const int CANID_DEST_MASK = 0x3F0000;
        /// <summary>
        /// The source field is six bits at bit 10. For example, (id &amp; 0xFC00) &gt;&gt; 10 gives
        /// the sending node number.
        /// </summary>
        internal const int CANID_SOURCE_BIT = 10; //0x0A
        internal const int CANID_SOURCE_MASK = 0xFC00;
        #endregion

        #region CAN Subsystem Related data

        /// <summary>
        /// SubSystem 16 Software Status Request Message ID
        /// </summary>
        internal const int SW_STATUS_REQ = 0x137EE802;

        /// <summary>
        /// Subsystem 16 Software Status Response Message ID
        /// </summary>
        internal const int SW_STATUS_RES = 0x12BA1C02;
        #endregion



        #region CAN BUS Data Values
         
        /// <summary>
        /// Data frame for the CCU display mode
        /// </summary>
        internal const int RSP_DEFAULT_DISPLAY_DATA_C1 = 0x0;
        /// <summary>
        /// Display data codes that share the command byte values. They are read in the context of
        /// the display command, not on their own.
        /// </summary>
        internal const int RSP_DEFAULT_DISPLAY_DATA_C2 = 0x1;
        internal const int RSP_DEFAULT_DISPLAY_DATA_C3 = 0x2;

        /// <summary>
        /// CCU Commands for Display
        /// </summary>
        internal const int CMD_MIN_MAX_SETPOINT = 0x4;
        internal const int CMD_DISPLAY_INTERFACE = 0x5;


        /// <summary>
        /// BCC Commands for CCU setpoint change.
        /// </summary>
        internal const int CMD_SETPOINT_CHANGE = 0x0;
        /// <summary>
        /// BCC Commands for cargo temperature change
        /// </summary>
        internal const int CMD_CHANGE_SS_CONT = 0x1;
        /// <summary>
        /// BCC Commands for changing defrost
        /// </summary>
        internal const int CMD_CHANGE_DEFROST = 0x2;

        /// <summary>
        /// BCC Commands for Alarm Control
        /// </summary>
        internal const int CAN_CMD_ALARM_SWITCH = 0x3;

        /// <summary>
        /// Selectors for the alarm command. They go in the byte after CAN_CMD_ALARM_SWITCH, so 0..2
        /// only have meaning alongside that command.
        /// </summary>
        internal const int CAN_CMD_CLEAR_ACTIVE_ALARMS = 0x0;
        internal const int CAN_CMD_CLEAR_INACTIVE_ALARMS = 0x1;
        internal const int CAN_CMD_CLEAR_ALL_ALARMS = 0x2;
        // Command Mode Selection
        internal const int CAN_CMD_MODE_REQUEST = 0x4;

        /// <summary>
        /// Mode selectors that follow CAN_CMD_MODE_REQUEST.
        /// </summary>
        internal const int CAN_CMD_CUSTOMIZED = 0x0;
        internal const int CAN_CMD_ECOFUEL = 0x1;
        internal const int CAN_CMD_OPTICOLD = 0x2;
        // Default Display btn - MMI
        internal const int CAN_CMD_DEF_DISP_REQUEST = 0x5;
        /// <summary>
        /// Shares 0x6 with CAN_CMD_ALARM_INFO. Which meaning applies depends on the direction and
        /// context of the message, not on the value alone.
        /// </summary>
        internal const int CAN_CMD_CHANGE_DRIVE_MODE = 0x6;
        /// <summary>
        /// BCC Commands for Alarm Input
        /// </summary>
        internal const int CAN_CMD_ALARM_INFO = 0x6;

        /// <summary>
        /// Commands for requesting Active Alarms
        /// </summary>
        internal const int CMD_ACTIVE_ALARM_QUEUE = 0x0;
        /// <summary>
        /// Queue selector for alarm requests. 0 means active and 1 means inactive, the same order
        /// as the clear commands above.
        /// </summary>
        internal const int CMD_INACTIVE_ALARM_QUEUE = 0x1;

        /// <summary>
        /// CAN Commands for PreTrip 
        /// </summary>
        internal const int CAN_CMD_PRETRIP = 0x7;
        /// <summary>
        /// Sub-commands that follow CAN_CMD_PRETRIP.
        /// </summary>
        internal const int CMD_QUERY_PRETRIP = 0x0;
        internal const int CMD_START_PRETRIP = 0x1;
        internal const int CMD_STOP_PRETRIP = 0x2;

        /// <summary>
        /// Commnad to change the unit to and from Service Mode
        /// </summary>
        internal const int CAN_CMD_SERVICE_MODE = 0x8;

        /// <summary>
        /// Sub-commands that follow CAN_CMD_SERVICE_MODE.
        /// </summary>
        internal const int CMD_ENTER_EVAC_MODE = 0x0;
        internal const int CMD_EXIT_EVAC_MODE = 0x1;
        internal const int CMD_EVAC_MODE_STATUS = 0x2;

        /// <summary>
        /// Evacuation states, in the order a service cycle passes through them, from entering (0)
        /// to done (6).
        /// </summary>
        internal const int STATE_EVAC_ENTER = 0x0;
        internal const int STATE_EVAC_START_SERVICE = 0x1;
        internal const int STATE_EVAC_END_SERVICE = 0x2;
        internal const int STATE_EVAC_PREPARE_RECHARGE = 0x3;
        internal const int STATE_EVAC_CHARGE_MODE = 0x4;
        internal const int STATE_EVAC_EXIT = 0x5;
        internal const int STATE_EVAC_DONE = 0x6;

        /// <summary>
        /// BCC:UI CAN Commands for Hour Meter Control
        /// </summary>
        internal const int CAN_CMD_HOUR_METER = 0x9;
        /// <summary>
        /// BCC:UI CAN Commands for Data Extraction
        /// </summary>
        internal const int CAN_CMD_DATA_EXTRACTION = 0xA;

        /// <summary>
        /// UI:BCC CAN Commands for Requesting BCC to Shutdown
        /// </summary>
        internal const int CAN_CMD_REQUEST_SHUTDOWN = 0xB;
        /// <summary>
        /// Commands from 0x0 to 0x16 form one numbering space for the unit command byte. Each value
        /// must stay unique within that space.
        /// </summary>
        internal const int CAN_CMD_MM_UP = 0xC;
        /// <summary>
        /// CAN Command for setting Interidual Intelliset, UDM 01-10
        /// </summary>
        internal const int CAN_CMD_SELECT_INTELLISET = 0xD;

        /// <summary>
        /// BCC:UI CAN Commands for Software Upgrade
        /// </summary>
        internal const int CAN_CMD_SW_UPGRADE_REQ = 0xE;

        /// <summary>
        /// BCC:UI CAN Commands for Data Collection (PDC)
        /// </summary>
        internal const int CMD_GET_DC_SIZE = 0x0;
        /// <summary>
        /// Sub-commands for data collection size that follow the software upgrade or data command.
        /// </summary>
        internal const int CMD_ADJUST_DC_SIZE = 0x1;

        /// <summary>
        /// CAN Commands for RTC 
        /// </summary>
        internal const int CAN_CMD_SET_DATE_AND_TIME = 0xF;

        /// <summary>
        /// CAN Commands for Configuration transition 
        /// </summary>
        internal const int CAN_CMD_CONFIG_TRANSITION = 0x10;
        /// <summary>
        /// Transition progress values that follow CAN_CMD_CONFIG_TRANSITION.
        /// </summary>
        internal const int CMD_TRANSITION_REQUEST = 0x0;
        internal const int CMD_TRANSITION_IN_PROG = 0x1;
        internal const int CMD_TRANSITION_COMPLETE = 0x2;
        /// <summary>
        /// Continues the unit command numbering. 0x11 is used here and as CAN_CMD_PWM, but in a
        /// different command set.
        /// </summary>
        internal const int CAN_CMD_DATA_REC_EVENT = 0x11;
        internal const int CMD_MARK_TRIP_START = 0x0;

        /// <summary>
        /// CAN Commands to wake unit up
        /// </summary>
        internal const int CAN_CMD_WAKE_MODE = 0x12;

        /// <summary>
        /// These commands continue the same unit command numbering after the wake command.
        /// </summary>
        internal const int CAN_CMD_MM_START_PRETRIP = 0x13;

        internal const int CAN_CMD_READ_UDM = 0x14;

        /// <summary>
        /// Hour meter timeout set and reset use adjacent codes.
        /// </summary>
        internal const int CAN_CMD_TIMEOUT_FOR_HM_SET = 0x15;
        internal const int CAN_CMD_TIMEOUT_FOR_HM_RESET = 0x16;

        #region Setup CAN Commands
        /// <summary>
        /// CAN command to provide key press information to the CCU
        /// </summary>
        internal const int CMD_KEY_PRESS_INFORMATON = 0x03;

        //CCU commands that have been also added to the CU simulator as well
        /// <summary>
        /// CAN commands for test
        /// </summary>
        internal const int CAN_CMD_DISPLAY_TEST     = 0x06;

        //need this whole group added for the simulator to work
        internal const int CAN_CMD_READ_MEM_TEST = 0x0;
        /// <summary>
        /// Test command codes, numbered from 0 within the test command set. 0x0B and 0x18 are not
        /// used.
        /// </summary>
        internal const int CAN_CMD_READ_TEMP = 0x01;
        internal const int CAN_CMD_READ_DI = 0x02;
        internal const int CAN_CMD_READ_CAN_STATE = 0x03;
        internal const int CAN_CMD_WRITE_LCD = 0x04;
        internal const int CAN_CMD_CTRL_LED = 0x05;
        internal const int CAN_CMD_CTRL_CAN = 0x06;
        internal const int CAN_CMD_ADJ_CONTRAST = 0x07;
        internal const int CAN_CMD_CTRL_WATCHDOG = 0x08;
        internal const int CAN_CMD_CTRL_POWER = 0x09;
        internal const int CAN_CMD_TEST_FLASH_MEM = 0x0A;
        internal const int CAN_CMD_CYCLE_TEMPERATURES = 0x0C;
        internal const int CAN_CMD_READ_ANALOGS = 0x0D;
        internal const int CAN_CMD_READ_CALIB_ANALOGS_V = 0x0E;
        internal const int CAN_CMD_CTRL_RF_CS = 0x0F;
        internal const int CAN_CMD_READ_MEMMAP_INPUT = 0x10;
        internal const int CAN_CMD_PWM = 0x11;
        internal const int CAN_CMD_SET_LCD_PARAMETERS = 0x12;
        internal const int CAN_CMD_READ_LCD_PARAMETERS = 0x13;
        internal const int CAN_CMD_CONTROL_ONE_PIXEL = 0x14;
        internal const int CAN_CMD_FRAME_LCD = 0x15;
        internal const int CAN_CMD_CHECKERBOARD_LCD = 0x16;
        internal const int CAN_CMD_TEST_MODE = 0x17;
        internal const int CAN_CMD_SELF_TEST = 0x19;
        internal const int CAN_CMD_CAN_ERR = 0x1A;
        /// <summary>
        /// The debug code sits apart at 0xF0, outside the range of the other test commands.
        /// </summary>
        internal const int CAN_CMD_DEBUG = 0xF0;

        /// <summary>
        /// CAN commands for user action
        /// </summary>
        internal const int CAN_CMD_POWER_SWITCH    = 0x07;
        /// <summary>
        /// The values below are sub-codes that follow CAN_CMD_RELIABILITY.
        /// </summary>
        internal const int CAN_CMD_RELIABILITY     = 0x09;

        internal const int CAN_CMD_RELIABLITY_STATUS   = 0x00;
        internal const int CAN_CMD_TEST_USB            = 0x01;
        internal const int CAN_CMD_TEST_RS232          = 0x02;

        /// <summary>
        /// Condition Bulb 4 - BOB Change VP Setting from front Panel
        /// </summary>
        internal const int BOB_CHANGE_VP_COOR            = 0x99;
        /// <summary>
        /// CAN command to get unit inputs and outputs
        /// </summary>
        internal const int CAN_CMD_READ_IO = 0x00;

        /// <summary>
        /// CAN command to read unit configuration parameters
        /// </summary>
        internal const int CAN_CMD_READ_FUNC_CONFIG_PARAMETERS = 0x01;

        /// <summary>
        /// CAN command to get unit model
        /// </summary>
        internal const int CAN_CMD_READ_UNIT_MODEL = 0x02;

        /// <summary>
        /// CAN command to read installed options
        /// </summary>
        internal const int CAN_CMD_READ_INSTALLED_OPTIONS = 0x03;

        /// <summary>
        /// CAN command to read MMM Software version
        /// </summary>
        internal const int CAN_CMD_READ_MMM_SW_VER = 0x04;

        /// <summary>
        /// CAN commands for cuomponent test 
        /// </summary>
        internal const int CAN_CMD_READ_COMPONENT_TEST = 0x05;

        /// <summary>
        /// Component test actions, sent after CAN_CMD_READ_COMPONENT_TEST.
        /// </summary>
        internal const int COMP_TEST_START  = 0x0;
        internal const int COMP_TEST_RESET_TIMER = 0x1;
        internal const int COMP_TEST_CANCEL = 0x2;
        internal const int COMP_TEST_STATUS = 0x3;

        /// <summary>
        /// CAN command to write trailer id as well as unit serial number
        /// </summary>
        internal const int CAN_CMD_READ_TRAILER_ID      = 0x06;

        /// <summary>
        /// Read commands for unit information. These continue the numbering from CAN_CMD_READ_IO.
        /// </summary>
        internal const int CAN_CMD_READ_UNIT_SERIAL_NUMBER = 0x07;

        internal const int CAN_CMD_READ_CONTROLLER_SERIAL_NUMBER = 0x08;

        internal const int CAN_CMD_READ_USER_MODE_INFO = 0x09;

        /// <summary>
        /// 0x99 is also used by BOB_CHANGE_VP_COOR. Context decides which meaning applies.
        /// </summary>
        internal const int CAN_CMD_READ_UNIT_EVAP_MODEL = 0x99;



        /// <summary>
        /// CAN command to read memory, used in MPX Upgrade
        /// </summary>
        internal const int CAN_CMD_READ_MEM = 0x126;

        /// <summary>
        /// This value and CAN_CMD_READ_MEM are wider than one byte, so they cannot share a single
        /// command byte with the codes above.
        /// </summary>
        internal const int CAN_CMD_WAKE_UP_REQUEST = 0x130;




        /// <summary>
        /// CAN command for BCC version number request;-
        /// </summary>
        internal const int SW_VERSION_REQUEST = 0x0;

        /// <summary>
        /// CAN command to get output description
        /// </summary>
        internal const int GP_OUTPUT_DESCRIP_CMD = 0x00;

        #endregion

            #region LED Indicators

            /// <summary>
            /// Alarm LED bit status
            /// </summary>
        internal const int CAN_ALARM_LED_STATUS_BITS = 0x3;

        /// <summary>
        /// Bit position to determine whether alarm LED has to be ON
        /// </summary>
        internal const int CAN_ALARM_LED_ON_BIT = 0x2;

        /// <summary>
        /// Bit position to determine whether alarm LED has to be flashing
        /// </summary>
        internal const int CAN_ALARM_LED_FLASHING_BIT = 0x1;
        #endregion

        #region Shutdown Controller 

        /// <summary>
        /// Tier4F null mode values
        /// </summary>
        internal const int CAN_TIER4F_NULL_MODE_VALUES = 0x0;
        
        /// <summary>
        /// CANAPU command to set Bodyguard to standby mode
        /// </summary>
        internal const int CAN_CMD_SHUTDOWN = 0x3FE;

        #endregion

        /// <summary>
        /// The NACK reason codes reuse small values across two sets, the CAN command set and the
        /// programming set. A code is read against the set of the reply it came in.
        /// </summary>
        internal const int CAN_NACK_BAD_CMD = 0x01;
        internal const int NACK_INVALID_STATE = 0x1;
        internal const int CAN_NACK_NO_IMPL = 0x02;
        internal const int NACK_INVALID_PROG_STATE = 0x2;
        internal const int CAN_NACK_BAD_ADDR = 0x03;
        internal const int NACK_BAD_DATA = 0x3;
        internal const int NACK_ADDRESS_ERROR = 0x04;
        internal const int CAN_SENT_TO_NON_MASTER = 0x4;
        internal const int NACK_UNKNOWN_MSG = 0x5;
        internal const int NACK_ERASE_ERROR = 0x6;
        internal const int NACK_PROG_ERROR = 0x7;
        /// <summary>
        /// Reply status bytes. 0xAC is an acknowledgement, 0xDA acknowledges data, and 0xEE is a
        /// refusal. The reason code follows a refusal.
        /// </summary>
        internal const int CAN_ACK = 0xAC;
        internal const int ACK_RESP = 0xAC ;
        internal const int CAN_DATA_ACK = 0xDA ;
        internal const int CAN_NACK = 0xEE ;
        internal const int NACK_GENERAL = 0xEE;
        
        #endregion
        #region Error code

        /// <summary>
        /// Masks the two LED status bits, matching CAN_ALARM_LED_STATUS_BITS.
        /// </summary>
        internal const int LED_STATUS_MASK = 0x03;
        #endregion

        #region System Fault Flags

        /// <summary>
        /// Single-bit fault flags, meant to be combined with OR in one status word. Bits 0x400 to
        /// 0x4000 are not assigned here.
        /// </summary>
        internal const uint AD_SLOPE_OFFSET_FAIL_FLAG = 0x01;		//Slope and offset calibration failure
        internal const uint AD_MID_RANGE_RDG_FAIL_FLAG = 0x02;		//Mid range A/D conversion failure
        internal const uint POST_FAIL_FLAG = 0x04;					//Power On Self Test failed
        internal const uint RUNTIME_TEST_FAIL_FLAG = 0x08;			//Runtime test fail
        internal const uint STPR_SPLY_OUT_HI_VLT_FLAG = 0x10;		//Stepper power supply output over voltage
        internal const uint STPR_SPLY_OUT_LOW_VLT_FLAG = 0x20;		//Stepper power supply output under voltage
        internal const uint STPR_SPLY_OVERCURR_SHTDN_FLAG = 0x40;	//Stepper power supply over current shut-down
        internal const uint STPR_SPLY_IN_LO_VLT_WRNG_FLAG = 0x80;	//Stepper power supply input under voltage warning flag
        internal const uint STPR_SPLY_IN_LO_VLT_FLAG = 0x100;		//Stepper power supply input under voltage flag
        internal const uint STPR_SPLY_IN_HI_VLT_FLAG = 0x200;		//Stepper power supply input over voltage
        internal const uint EXT_PS_ENA_MON_FLAG = 0x8000;			//EXT_PS_ENA output line monitor

        #endregion

        #region Messages 
        /// <summary>
        /// Texts passed back to the caller as result messages.
        /// </summary>
        internal const string MSG_NO_CAN_HARDWARE_CONNECTED     = "No USB-CAN adapter connected";
        internal const string MSG_DESTINATION_PATH_NOT_EMPTY    = "Destination folder cannot be empty";
        internal const string MSG_EXTRACTION_CANCELLED          = "Extraction cancelled";
        internal const string MSG_EXTRACTION_STARTED            = "Extraction started";
        internal const string MSG_EXTRACTION_COMPLETED          = "Extraction Completed";
        /// <summary>
        /// This entry holds its own key rather than readable text.
        /// </summary>
        internal const string MSG_EXTRACTION_NO_DATA            = "MSG_EXTRACTION_NO_DATA";
        internal const string MSG_WRITE_TRAILER_ID_FAILED       = "Write TrailerID failed";
        internal const string MSG_WRITE_UNIT_SERIAL_NUM_FAILED  = "Write Unit Serial Number failed";
        internal const string MSG_WRITE_UNIT_MODEL_FAILED       = "Write Unit Model Number failed";
        internal const string MSG_WRITE_UNIT_INFO_SUCCESS       = "Write Unit Info successful";
        #endregion

    }
}
