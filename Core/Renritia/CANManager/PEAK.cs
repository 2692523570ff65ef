/*
 * Implements the ICAN adapter on top of PCAN-Basic. Initialize tries the USB bus handles from
 * PCAN_USBBUS1 to PCAN_USBBUS8, keeps the first one that reports OK and returns that byte handle
 * in ChannelType.ChannelHandle. The other methods take the handle as an int and narrow it back to
 * a byte. Frames are always written as extended frames. Errors are logged, and also sent to the
 * driver callback when auditing is enabled.
 */
using System;
using Peak.Can.Basic;
using Renritia.Common;
using Renritia.CANManager.Interfaces;
namespace Renritia.CANManager
{
    public class PEAK : ICAN
    {
        #region Functions
        #region PCAN_USBBUS
        /// <summary>
        /// Maps BaudRate to the bit-timing value that Initialize passes to PCANBasic as a
        /// TPCANBaudrate; an enum value outside the eight cases keeps the default set on the next
        /// line.
        /// </summary>
        public int LookupBaudRate(UNICAN.BaudRate baudRate)
        {
            int pcanBaudRate = 0x01c;

            switch (baudRate)
            {
                case UNICAN.BaudRate.CAN_BAUD_10K:
                    pcanBaudRate = 0x672F;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_50K:
                    pcanBaudRate = 0x472F;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_83K:
                    pcanBaudRate = 0x852B;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_100K:
                    pcanBaudRate = 0x432F;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_125K:
                    pcanBaudRate = 0x031c;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_250K:
                    pcanBaudRate = 0x011c;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_500K:
                    pcanBaudRate = 0x001c;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_1000K:
                    pcanBaudRate = 0x0014;
                    break;
            }
            return pcanBaudRate;
        }

        private string FormatChannelName(byte handle)
        {
            // The upper four bits of the handle are cast to TPCANDevice, so a handle whose upper
            // nibble is 5 formats as "PCAN_USB"; a nibble with no enum member formats as its
            // number.
            TPCANDevice type = (TPCANDevice)(handle >> 4);
            return string.Format("{0}", type);
        }

        public bool Initialize(UNICAN.BaudRate baudRate, out UNICAN.ChannelType lsChannel)
        {
            bool initializationSucceded = false;
            lsChannel = new UNICAN.ChannelType();
            try
            {
                CANLogger.WriteLog($"PCANBasic.PCAN_USBBUS8: {PCANBasic.PCAN_USBBUS8}");
                //PCAN Initialize
                for (byte i = PCANBasic.PCAN_USBBUS1; i <= PCANBasic.PCAN_USBBUS8; i++)
                {
                    TPCANStatus status;
                    // A channel whose status is already OK (0) is used without initializing it
                    // again; any other status triggers Initialize at the requested rate, and the
                    // result of that call is what gets tested.
                    status = PCANBasic.GetStatus(i);
                    if (status != 0)
                    {
                        status = PCANBasic.Initialize(i, (TPCANBaudrate)LookupBaudRate(baudRate));
                    }

                    CANLogger.WriteLog($"PCANBasic. pcanStat: {status} lnChan {i}");

                    //Initial Success
                    if (status == TPCANStatus.PCAN_ERROR_OK)
                    {
                        // The break below stops at the first channel that reports OK, so at most
                        // one handle is ever returned.
                        lsChannel.ChannelHandle = i;
                        lsChannel.DeviceType = UNICAN.DeviceType.PCAN;
                        lsChannel.DeviceName = FormatChannelName(i);

                        if (!string.IsNullOrEmpty(lsChannel.DeviceName))
                        {
                            lsChannel.DeviceName = "PCAN_USB";
                        }

                        if (Utilities.blnIsAuditEnabled)
                        {
                            CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Hardware Connected: {lsChannel.DeviceName}");
                        }
                        CANLogger.WriteLog($"Hardware Connected: {lsChannel.DeviceName}");
                        initializationSucceded = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the method returns false unless success was
                // already set before the throw.
                CANLogger.WriteLog("PCAN Initialization Failed.\r\n" + ex.ToString());
            }
            return initializationSucceded;
        }

        public void Close(int channelHandle)
        {
            try
            {
                // Releases the channel; Initialize has to run again before this handle can be
                // used.
                PCANBasic.Uninitialize((byte)channelHandle);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void SendCANMsg(UNICAN.CANMsg canMsg, int channelHandle)
        {
            try
            {
                //PCAN message structure
                TPCANMsg canFrame;

                // The int ID is cast to uint, which keeps its bit pattern, and the frame type is
                // always extended.
                canFrame = new TPCANMsg();
                canFrame.ID = (uint)canMsg.ID;
                canFrame.MSGTYPE = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
                canFrame.LEN = Convert.ToByte(canMsg.Length);
                // DATA has to be an 8-byte array to match the fixed-size marshalling, and only the
                // first Length bytes are filled. If Length is above 8 or above canMsg.Data's size,
                // Array.Copy throws; a Length above 255 already makes Convert.ToByte throw.
                canFrame.DATA = new byte[8];
                Array.Copy(canMsg.Data, 0, canFrame.DATA, 0, canMsg.Length);
                // - The CAN frame handle of the CAN hardware, could be PCAN_USBBUS1
                TPCANStatus pcanMessageStatus = PCANBasic.Write(Convert.ToByte(channelHandle), ref canFrame);
                // Write failures are logged, and sent to the callback when auditing is on, but
                // they are not thrown.
                if (pcanMessageStatus != TPCANStatus.PCAN_ERROR_OK)
                {
                    if (Utilities.blnIsAuditEnabled)
                    {
                        CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Error sending PCAN message [{pcanMessageStatus}]");
                    }
                    CANLogger.WriteLog($"Error sending PCAN message [{pcanMessageStatus}]");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool RecvCANMsg(ref UNICAN.CANMsg canMsg, int channelHandle)
        {
            bool isMsgReceived = false;
            try
            {
                TPCANTimestamp machineTime;
                TPCANMsg canFrame;
                // Any status other than OK, including an empty queue, leaves canMsg untouched and
                // returns false.
                TPCANStatus pcanStatus = PCANBasic.Read((byte)channelHandle, out canFrame, out machineTime);
                if (pcanStatus == TPCANStatus.PCAN_ERROR_OK)
                {
                    canMsg.ID = (int)canFrame.ID;
                    canMsg.Length = canFrame.LEN;
                    // The whole marshalled DATA array is copied instead of only LEN bytes, so
                    // Data.Length is the buffer size while Length carries the frame's data length
                    // code.
                    canMsg.Data = new byte[canFrame.DATA.Length];
                    Array.Copy(canFrame.DATA, canMsg.Data, canFrame.DATA.Length);
                    isMsgReceived = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isMsgReceived;
        }

        public bool MessageWaiting(int channelHandle)
        {
            bool isMsgWaiting = false;
            try
            {
                // GetStatus returns flags; a message counts as waiting whenever the
                // receive-queue-empty flag is clear, even if other error flags are set.
                isMsgWaiting = ((PCANBasic.GetStatus(Convert.ToByte(channelHandle)) & TPCANStatus.PCAN_ERROR_QRCVEMPTY) == 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isMsgWaiting;
        }
        #endregion 
        #endregion
    }
}
