using System;

namespace Renritia.CANManager
{
    /// <summary>
    /// Unit-wide requests of CANDriver: set the controller clock and read the unit's run/stop
    /// switch. Both work on the broadcasts the wrapper reads (0x01408000 sync, 0x0BB080DE switches).
    /// </summary>
    internal static class CANCommon
    {
        /// <summary>
        /// Sends [0F, seconds since 2009-01-01 as LE32] on the general request ID, then waits up to
        /// 1 s for a sync broadcast whose clock (bytes 0-3) is within 2 s of the time written.
        /// </summary>
        internal static bool WriteRealTimeClock(DateTime rtcTime, UNICAN oUNICAN)
        {
            uint seconds = (uint)(rtcTime - new DateTime(2009, 1, 1, 0, 0, 0)).TotalSeconds;
            UNICAN.CANMsg oSendingCANMsg = new UNICAN.CANMsg { ID = CANConstants.REQUEST_MSG_ID_120, Length = 5, Data = new byte[5] };
            oSendingCANMsg.Data[0] = CANConstants.CAN_CMD_SET_DATE_AND_TIME;
            Array.Copy(BitConverter.GetBytes(seconds), 0, oSendingCANMsg.Data, 1, 4);
            oUNICAN.SendCANMsg(oSendingCANMsg);

            UNICAN.CANMsg oSyncCANMsg = new UNICAN.CANMsg();
            DateTime endTime = DateTime.Now.AddMilliseconds(1000);
            while (endTime > DateTime.Now)
            {
                if (oUNICAN.RecvSpecificCANMsg(0x01408000, ref oSyncCANMsg, (endTime - DateTime.Now).TotalMilliseconds)
                    && oSyncCANMsg.Data.Length >= 4 && Math.Abs(BitConverter.ToUInt32(oSyncCANMsg.Data, 0) - (long)seconds) <= 2)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Waits up to 1.5 s for the switch broadcast. The unit is on when byte 2 (run/stop switch)
        /// is 0x01; switchStatusMsgReceived tells whether the broadcast came at all.
        /// </summary>
        internal static bool IsUnitPowerON(UNICAN oUNICAN, out bool switchStatusMsgReceived)
        {
            UNICAN.CANMsg oSwitchCANMsg = new UNICAN.CANMsg();
            switchStatusMsgReceived = oUNICAN.RecvSpecificCANMsg(0x0BB080DE, ref oSwitchCANMsg, 1500) && oSwitchCANMsg.Data.Length >= 3;
            return switchStatusMsgReceived && oSwitchCANMsg.Data[2] == 0x01;
        }
    }
}
