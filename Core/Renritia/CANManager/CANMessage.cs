/*
 * Assembles CAN identifiers from a command, a destination, a message type and optionally a source,
 * using a fresh CANId for each call. Each field is written into a zeroed CANIDBits through its
 * OR-ing setters, and the priority is looked up from the command through CmdToPrioLU. GetInstance
 * hands out one shared instance, and since the class keeps no other state, both CreateCANID
 * overloads depend only on their arguments.
 */
using System;


namespace Renritia.CANManager
{
    public class CANMessage
    {
        private static CANMessage _instance;
        #region getters / setters
        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call.
        /// </summary>
        public static CANMessage GetInstance()
        {
            if (CANMessage._instance == null)
                CANMessage._instance = new CANMessage();

            return CANMessage._instance;
        }
        /// <summary>
        /// The dest argument carries the destination address in its low six bits and a group flag
        /// in bit 6 (0x40); any higher bits are dropped. This overload always writes 0x3A as the
        /// source.
        /// </summary>
        public int CreateCANID(CANEnums.CAN_COMMAND_TYPE command, uint dest, CANEnums.CAN_MESAGE_TYPE msgType)
        {
            CANId CanID = new CANId();

            // The field setters only OR bits in, so the packed value must be zero before any of
            // them runs.
            CanID.Whole = 0;
            CanID.Parts.Type = (int)msgType;
            // Masking to six bits keeps dest out of the Group and Type bits: dest 0x45 stores 5
            // here, and its bit 6 is handled below.
            CanID.Parts.Dest = (int)dest & 0x3F;
            CanID.Parts.Source = 0x3A;
            // The command value is not masked, so any value above 0x3FF would spill into the
            // Source bits.
            CanID.Parts.Command = (int)command;
            // The priority comes from the command, so callers cannot choose it. The enum value is
            // shifted unmasked into bits 26–28.
            CanID.Parts.Priority = (int)this.CmdToPrioLU(command);

            // Bit 6 of dest selects group addressing. In the else branch, writing 0 ORs nothing
            // and leaves bit 22 clear.
            if ((dest & 0x40) == 0x40)
                CanID.Parts.Group = 1;
            else
                CanID.Parts.Group = 0;

            // For dest 0x45, the address part is 0x50000 (Dest 5) + 0x400000 (Group) + 0xE800
            // (source 0x3A) = 0x45E800, ORed with the command, type and priority bits.
            return CanID.Whole;
        }
        /// <summary>
        /// Same layout as the overload above, but the source comes from src and is masked to six
        /// bits, so src 0x7A is stored as 0x3A.
        /// </summary>
        public int CreateCANID(CANEnums.CAN_COMMAND_TYPE command, uint dest, CANEnums.CAN_MESAGE_TYPE msgType, uint src)
        {
            CANId CanID = new CANId();

            CanID.Whole = 0;
            CanID.Parts.Type = (int)msgType;
            CanID.Parts.Dest = (int)dest & 0x3F;
            CanID.Parts.Source = (int)src & 0x3F;
            CanID.Parts.Command = (int)command;
            CanID.Parts.Priority = (int)this.CmdToPrioLU(command);

            if ((dest & 0x40) == 0x40)
                CanID.Parts.Group = 1;
            else
                CanID.Parts.Group = 0;

            return CanID.Whole;
        }
        #endregion

        /// <summary>
        /// Maps a command to one of four priority levels. Commands without a case fall to the
        /// default and get CAN_PRIO_NONE, the same as the explicit no-priority groups, so a newly
        /// added command gets the NONE priority bits until it is listed under another level.
        /// </summary>
        private CANEnums.CAN_PRIORITY_TYPE CmdToPrioLU(CANEnums.CAN_COMMAND_TYPE command)
        {
            CANEnums.CAN_PRIORITY_TYPE result;
            switch (command)
            {
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_SYNC:                    //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_AI_CFG:                  //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_AI_DATA_SEL:             //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_AI_DATA_RESP:            //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_RESET_ALL_BOARDS:
                case CANEnums.CAN_COMMAND_TYPE.CAN_IO_RELIABILITY_MSG:          //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DO_SET:                  //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DI_DATA_RESP:            //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DO_SET_RESP:             //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DO_STATUS_RESP:          //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_STP_STATUS_RESP:         //high
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DO_CFG:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_STEP_CTRL:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_0:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_1:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_2:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_3:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_4:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_5:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_6:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_7:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_8:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_MONITOR_9:
                    result = CANEnums.CAN_PRIORITY_TYPE.CAN_PRIO_HIGH;
                    break;
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_START_EXTRACTION:       //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_DATA_PKT:     //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_DATA_PAUSE:   //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_DATA_RESUME:  //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_DONE:         //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_CANCELED:     //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_STATUS:       //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_RESEND:       //medium
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_IS_RESET:     //medium
                    result = CANEnums.CAN_PRIORITY_TYPE.CAN_PRIO_MED;
                    break;
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_IO_GEN:                  //low
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_INT_EVENT_RST:           //low
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_GENERAL_RESPONSE:        //low
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_GENERAL_REQUEST:         //low
                case CANEnums.CAN_COMMAND_TYPE.CAN_PARAM_READ_WRITE_MSGS:       //low
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_STATUS_REQ:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_STATE_CMD:               //low
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_COMP_SET_OFFSET:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_COMP_WRITE_DATA:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_COMP_PROCESS_REQ:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_COMP_WRITE_REQ:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_COMP_READ_RESP_DATA:
                    result = CANEnums.CAN_PRIORITY_TYPE.CAN_PRIO_LOW;
                    break;
                case CANEnums.CAN_COMMAND_TYPE.CAN_REMOTE_EVENT_MSG:           //no priority
                    result = CANEnums.CAN_PRIORITY_TYPE.CAN_PRIO_NONE;
                    break;
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_ERR:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_FORCE_BOOTLOAD:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_START_DOWNLOAD:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_ADDR:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DOWNLOAD_DATA:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_END_DOWNLOAD:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_DOWNLOAD:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VERIFY_STATUS:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_DC_DEBUG:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TASK_PERF_MON:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_EXTRACTION_TEST:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TEST_OVERFLOW:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_VECTOR_TO_APP:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_TEST_PRETRIP:
                case CANEnums.CAN_COMMAND_TYPE.CAN_PRETRIP_CTRL_MSG:
                case CANEnums.CAN_COMMAND_TYPE.CAN_LABVIEW_MON_MSG:
                case CANEnums.CAN_COMMAND_TYPE.CAN_DISPLAY_WAKEUP_MSG:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_SYSTEMS_ENGINEERING_COMM:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_SYSTEMS_ENGINEERING_BYTES:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_SYSTEMS_ENGINEERING_FLOATS:
                case CANEnums.CAN_COMMAND_TYPE.CAN_REL_TST_CMD:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_ALARM_REQ:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_READ_AD:
                case CANEnums.CAN_COMMAND_TYPE.CAN_CMD_READ_RTC_TIMEDATE:
                    result = CANEnums.CAN_PRIORITY_TYPE.CAN_PRIO_NONE;
                    break;
                default:
                    result = CANEnums.CAN_PRIORITY_TYPE.CAN_PRIO_NONE;
                    break;
            }
            return result;
        }
        private byte GetByte(uint MsgId, byte ByteNum)
        {
            byte result;

            result = 0;

            return result;
        }

    }
}
