/*
 * Implements the ICAN adapter on top of the Kvaser CANlib API. Initialize resets the library,
 * scans every reported channel, and for each real card opens it, flushes its transmit buffer, sets
 * the bitrate and goes bus on. The channel handle it returns inside ChannelType is what
 * SendCANMsg, RecvCANMsg, MessageWaiting and Close expect afterwards. Problems go to CANLogger,
 * and also to the driver's NotifyOutputMessage callback when auditing is enabled. Every frame is
 * written as an extended-identifier frame.
 */
using Kvaser.CanLib;
using System;
using Renritia.Common;
using Renritia.CANManager.Interfaces;

namespace Renritia.CANManager
{
    public class KVASER : ICAN
    {
        #region CODE
        /// <summary>
        /// Maps the shared BaudRate enum to a CANlib bitrate constant; an integer cast to BaudRate
        /// that matches none of the eight members keeps the 500K default set on the next line.
        /// </summary>
        public int LookupBaudRate(UNICAN.BaudRate baudRate)
        {
            int kvaBaudRate = Canlib.canBITRATE_500K;

            switch (baudRate)
            {
                case UNICAN.BaudRate.CAN_BAUD_10K:
                    kvaBaudRate = Canlib.canBITRATE_10K;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_50K:
                    kvaBaudRate = Canlib.canBITRATE_50K;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_83K:
                    kvaBaudRate = Canlib.canBITRATE_83K;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_100K:
                    kvaBaudRate = Canlib.canBITRATE_100K;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_125K:
                    kvaBaudRate = Canlib.canBITRATE_125K;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_250K:
                    kvaBaudRate = Canlib.canBITRATE_250K;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_500K:
                    kvaBaudRate = Canlib.canBITRATE_500K;
                    break;
                case UNICAN.BaudRate.CAN_BAUD_1000K:
                    kvaBaudRate = Canlib.canBITRATE_1M;
                    break;
            }
            return kvaBaudRate;
        }

        public bool Initialize(UNICAN.BaudRate baudRate, out UNICAN.ChannelType lsChannel)
        {
            bool initializationSucceded = false;
            lsChannel = new UNICAN.ChannelType();
            try
            {
                // Unloading before initializing makes each Initialize call start from a freshly
                // initialized CANlib.
                Canlib.canUnloadLibrary();
                Canlib.canInitializeLibrary();

                int chanCount;
                // The count covers every channel CANlib reports; the card-type test inside the
                // loop decides which of them are used.
                Canlib.canStatus stat = Canlib.canGetNumberOfChannels(out chanCount);
                CANLogger.WriteLog($"UNICAN Initialize - Kavaser chanCount - {chanCount}");

                for (int i = 0; i < chanCount; i++)
                {
                    object hardwareType;
                    Canlib.canGetChannelData(i, Canlib.canCHANNELDATA_CARD_TYPE, out hardwareType);
                    // If the card type does not parse as an integer, hardwareTypeValue stays 0.
                    int.TryParse(hardwareType.ToString(), out int hardwareTypeValue);
                    CANLogger.WriteLog($"Unican Initialize - Kavaser hardwareType - {hardwareTypeValue}");

                    // Known CAN cards
                    if ((hardwareTypeValue > Canlib.canHWTYPE_VIRTUAL))
                    {
                        // cardName can stay null after the name query, and in that case the
                        // channel is reported as "KVASER" further down.
                        object cardName = null;

                        // Name of the channel/CAN card
                        Canlib.canGetChannelData(i, Canlib.canCHANNELDATA_CHANNEL_NAME, out cardName);

                        // The callback message needs both a name and auditing on, while the log
                        // line after it is written either way.
                        if (cardName != null && Utilities.blnIsAuditEnabled)
                        {
                            CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Hardware Connected: {cardName}");
                        }
                        CANLogger.WriteLog($"Hardware Connected: {cardName}");

                        // Open the channel
                        int chanHandle = Canlib.canOpenChannel(i, Canlib.canOPEN_ACCEPT_VIRTUAL);
                        // canOpenChannel gives a negative status code on failure; that channel is
                        // then skipped and the scan moves on to the next index.
                        if (chanHandle < 0)
                        {
                            if (Utilities.blnIsAuditEnabled)
                            {
                                CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Error opening channel [{chanHandle}]");
                            }
                            CANLogger.WriteLog($"Error opening channel [{chanHandle}]");
                        }
                        else
                        {
                            // Assume the same bit rate for all channels
                            object buffer = null;
                            // A flush error is reported but does not stop setup; the channel still
                            // gets its bus parameters and goes bus on.
                            stat = Canlib.canIoCtl(chanHandle, Canlib.canIOCTL_FLUSH_TX_BUFFER, ref buffer);
                            if (stat != Canlib.canStatus.canOK)
                            {
                                // Report error
                                if (Utilities.blnIsAuditEnabled)
                                {
                                    CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Error flushing buffers");
                                }
                                CANLogger.WriteLog($"Error flushing buffers");
                            }

                            // Set the bus parameters
                            stat = Canlib.canSetBusParams(chanHandle, LookupBaudRate(baudRate), 0, 0, 0, 0, 0);
                            // A rejected bitrate is also only reported; canBusOn is still
                            // attempted, and its result alone decides success.
                            if (stat != Canlib.canStatus.canOK)
                            {
                                // Report error
                                if (Utilities.blnIsAuditEnabled)
                                {
                                    CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Error setting baud rate [{baudRate}]");
                                }
                                CANLogger.WriteLog($"Error setting baud rate [{baudRate}]");
                            }

                            // Go bus on
                            stat = Canlib.canBusOn(chanHandle);

                            // success
                            if (stat == Canlib.canStatus.canOK)
                            {
                                if (Utilities.blnIsAuditEnabled)
                                {
                                    CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"CAN Initialize Successful: {stat}");
                                }
                                // The loop never breaks, so when several channels go bus on,
                                // lsChannel ends up describing the last one and the earlier
                                // handles are not returned.
                                lsChannel.ChannelHandle = chanHandle;
                                lsChannel.DeviceType = UNICAN.DeviceType.KVASER;
                                if (cardName != null)
                                {
                                    lsChannel.DeviceName = cardName.ToString();
                                }
                                else
                                {
                                    lsChannel.DeviceName = "KVASER";
                                }
                                initializationSucceded = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the scan and is only logged; the method then returns whatever
                // success was recorded before it.
                CANLogger.WriteLog($"KVASER Initialization Failed. Message: {ex.Message} \n StackTrace {ex.StackTrace}");
            }

            return initializationSucceded;
        }

        /// <summary>
        /// Takes the channel off the bus before releasing the handle that Initialize returned.
        /// </summary>
        public void Close(int channelHandle)
        {
            try
            {
                Canlib.canBusOff(channelHandle);
                Canlib.canClose(channelHandle);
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
                // canMSG_EXT makes every ID go out as a 29-bit extended identifier, and Length is
                // used as the data length code.
                Canlib.canStatus stat = Canlib.canWrite(channelHandle, canMsg.ID, canMsg.Data, canMsg.Length, Canlib.canMSG_EXT);
                if (stat != Canlib.canStatus.canOK)
                {
                    // A failed write is neither thrown nor logged; its error text only reaches the
                    // callback when auditing is enabled.
                    Canlib.canGetErrorText(stat, out string errorText);
                    if (Utilities.blnIsAuditEnabled)
                    {
                        CANDriver.GetCurrentInstance().NotifyOutputMessage?.Invoke($"Error sending Kvaser message [{stat}] - {errorText} ");
                    }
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
            // canRead writes ID and Length straight into the caller's struct, but the payload
            // first lands in this 8-byte buffer.
            byte[] data = new byte[8];

            try
            {
                Canlib.canStatus stat = Canlib.canRead(channelHandle, out canMsg.ID, data, out canMsg.Length, out int mFlags, out long time);
                // When the read does not return canOK, false is returned and canMsg.Data is not
                // replaced.
                if (stat != Canlib.canStatus.canOK)
                {
                    Canlib.canGetErrorText(stat, out string errorText);
                }
                else
                {
                    // Data is resized to exactly Length bytes, so a 3-byte frame gives a 3-element
                    // array and Data.Length matches the payload size.
                    canMsg.Data = new byte[canMsg.Length];
                    Array.Copy(data, canMsg.Data, canMsg.Length);
                    isMsgReceived = true;
                }
            }
            catch (Exception)
            {
            }
            // Exceptions from the read are swallowed, so a failing read looks the same to callers
            // as an empty queue.
            return isMsgReceived;
        }

        /// <summary>
        /// Check for new messages
        /// </summary>
        /// <param name="channelHandle"></param>
        /// <returns></returns>
        public bool MessageWaiting(int channelHandle)
        {
            // The buffer-level request returns the number of queued frames in buffer; a message
            // counts as waiting only when the call returns canOK and that number is above zero.
            bool isMsgWaiting = false;
            try
            {
                object buffer = null;
                Canlib.canStatus stat = Canlib.canIoCtl(channelHandle, Canlib.canIOCTL_GET_RX_BUFFER_LEVEL, ref buffer);
                isMsgWaiting = (stat == Canlib.canStatus.canOK && buffer != null && Convert.ToInt64(buffer) > 0) ? true : false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isMsgWaiting;
        }
        #endregion

    }
}
