using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.CANManager.Interfaces;
using System.Linq;

namespace Renritia.CANManager
{
    /// <summary>
    /// Class for working with CAN (Kvaser and Peak)
    /// </summary>
    /// 
    public class UNICAN
    {
        #region Enum

        /// <summary>
        /// Baudrate selection values
        /// </summary>
        /// 
        public enum BaudRate
        {
            /// CAN_BAUD_10K Constants
            CAN_BAUD_10K = 0,
            /// CAN_BAUD_50K Constants
            CAN_BAUD_50K,
            /// CAN_BAUD_83K Constants
            CAN_BAUD_83K,
            /// CAN_BAUD_100K Constants
            CAN_BAUD_100K,
            /// CAN_BAUD_125K Constants
            CAN_BAUD_125K,
            /// CAN_BAUD_250K Constants
            CAN_BAUD_250K,
            /// CAN_BAUD_500K Constants
            CAN_BAUD_500K,
            /// CAN_BAUD_1000K Constants
            CAN_BAUD_1000K
        };

        /// <summary>
        /// Device selection constants
        /// </summary>
        /// 
        public enum DeviceType
        {
            /// <summary>
            /// Any matching device
            /// </summary>
            ANY = 0,
            /// <summary>
            /// Kvaser device
            /// </summary>
            KVASER = 1,
            /// <summary>
            /// PCAN device
            /// </summary>
            PCAN = 2
        };

        #endregion

        #region Struct

        /// <summary>
        /// Structure to hold a CAN message
        /// </summary>
        /// 
        public struct CANMsg
        {
            /// CAN ID
            public int ID;
            /// Message length
            public int Length;
            /// Data payload
            public Byte[] Data;
        }

        /// <summary>
        /// Structure to hold a CAN channel (a physical device)
        /// </summary>
        /// 
        public struct ChannelType
        {
            /// Device name
            public string DeviceName;
            /// Device type (DeviceType.Kvaser, DeviceType.PCAN, etc)
            public DeviceType DeviceType;
            /// Handle to physical device
            public int ChannelHandle;
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// The adapter is chosen once, from Members.CANChannel and whether its driver DLL is found.
        /// If neither matches, _activeCANDevice stays null, and Initialize, sending, receiving and
        /// MessageWaiting all do nothing or return false.
        /// </summary>
        public UNICAN()
        {
            _channelList = new System.Collections.Generic.List<ChannelType>();
            // -1 means no channel is selected. Initialize selects the first channel it finds, and
            // PreferDevice can select another.
            _selectedChannel = -1;

            if (Members.CANChannel == "KVASER" && Members.IsCANDriverDllFound("KVASER"))
                _activeCANDevice = new KVASER();
            else if (Members.CANChannel == "PCAN_USB" && Members.IsCANDriverDllFound("PCAN_USB"))
                _activeCANDevice = new PEAK();
        }
        #endregion

        #region DESTRUCTOR
        /**************************
         * Destructor
         */
        ~UNICAN()
        {
            // Runs on the finalizer thread. Close swallows per-channel errors, so nothing escapes
            // from here.
            Close();
        }

        #endregion

        #region PROPERTIES
        /// <summary>
        /// A list of found CAN channels (physical devices)
        /// </summary>
        public List<ChannelType> ChannelList
        {
            get { return _channelList; }
            set { _channelList = value; }
        }
        #endregion

        #region PRIVATE FIELDS

        /// Active CAN device API
        ICAN _activeCANDevice;

        /// A list of found channels
        List<ChannelType> _channelList;

        /// Index of the selected channel
        int _selectedChannel;

        /// whether channel have been configured
        bool mbConfigured = false;

        #endregion

        #region FUNCTIONS

        /// <summary>
        /// Open the channel and go bus on.
        /// If there are more than one CAN channel
        /// this will be the first one of them. If you
        /// need another channel, you must select it
        /// using SelectDevice
        /// </summary>
        /// <param name="baudRate"></param>
        /// <returns></returns>
        /// 
        public bool Initialize(BaudRate baudRate)
        {
            // Rebuilds the list from a single adapter call, so afterwards it holds at most one
            // channel. A channel with a null or empty name counts as not found. Returns true only
            // if a channel was added.
            bool deviceFound = false;

            if (_channelList != null)
            {
                _channelList.Clear();
            }

            ChannelType chType;

            if (_activeCANDevice != null
                && _activeCANDevice.Initialize(baudRate, out chType)
                && !string.IsNullOrEmpty(chType.DeviceName))
            {
                _channelList.Add(chType);
                _selectedChannel = 0;
            }

            //Channel found?
            if (_channelList != null)
            {
                deviceFound = (_channelList.Count > 0) ? true : false;
            }

            return deviceFound;
        }

        /// <summary>
        /// Close all channels
        /// </summary>
        public void Close()
        {
            // Each close has its own try, so one failing handle does not stop the rest. The list
            // itself is left as it is.
            int i;
            for (i = 0; i < _channelList.Count; ++i)
            {
                try
                {
                    if (_activeCANDevice != null)
                    {
                        _activeCANDevice.Close(_channelList[i].ChannelHandle);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Select a found channel
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        /// 
        private bool SelectDevice(DeviceType device)
        {
            // ANY takes the first channel; a specific type takes the first channel of that type.
            // With no match, the earlier selection and mbConfigured stay unchanged.
            bool deviceFound = false;
            try
            {
                if (device == DeviceType.ANY)
                {
                    if (_channelList.Count > 0)
                    {
                        _selectedChannel = 0;
                        mbConfigured = true;
                        deviceFound = true;
                    }
                }
                else
                {
                    for (int i = 0; i < _channelList.Count; ++i)
                    {
                        if (_channelList[i].DeviceType == device)
                        {
                            _selectedChannel = i;
                            mbConfigured = true;
                            deviceFound = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return deviceFound;
        }

        /// <summary>
        /// Try to select a certain type of device.
        /// You may add your own options here, in order of preference
        /// When we select a PCAN channle, it will use the easiest option,
        /// i.e. PCAN_USB
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        /// 
        public bool PreferDevice(ref DeviceType device)
        {
            // ANY prefers Kvaser over PCAN. On success, device is rewritten to the type actually
            // selected; on failure it is left as passed.
            bool deviceFound = false;
            switch (device)
            {
                case DeviceType.ANY:
                    {
                        if (SelectDevice(DeviceType.KVASER))
                        {
                            deviceFound = true;
                            device = DeviceType.KVASER;
                        }
                        else if (SelectDevice(DeviceType.PCAN))
                        {
                            deviceFound = true;
                            device = DeviceType.PCAN;
                        }
                    }
                    break;
                case DeviceType.PCAN:
                    {
                        if (SelectDevice(DeviceType.PCAN))
                        {
                            deviceFound = true;
                            device = DeviceType.PCAN;
                        }
                    }
                    break;
                case DeviceType.KVASER:
                    {
                        if (SelectDevice(DeviceType.KVASER))
                        {
                            deviceFound = true;
                            device = DeviceType.KVASER;
                        }
                    }
                    break;
            }

            return deviceFound;
        }

        /// <summary>
        /// Send a CAN message
        /// </summary>
        /// <param name="canMsg"></param>
        public void SendCANMsg(CANMsg canMsg)
        {
            try
            {
                // Uses the selected channel. With an empty list or no adapter, the
                // message is silently dropped.
                if (_channelList != null && _channelList.Count > 0 && _activeCANDevice != null)
                {
                    _activeCANDevice.SendCANMsg(canMsg, _channelList[_selectedChannel].ChannelHandle);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Try to receive a message
        /// </summary>
        /// <param name="canMsg"></param>
        /// <returns></returns>
        /// 
        public bool RecvCANMsg(ref CANMsg canMsg)
        {
            bool isMsgRecevied = false;
            try
            {
                if (_activeCANDevice != null && _channelList.Count > 0)
                {
                    isMsgRecevied = _activeCANDevice.RecvCANMsg(ref canMsg, _channelList[_selectedChannel].ChannelHandle);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isMsgRecevied;
        }

        /// <summary>
        /// Receive a specific message
        /// </summary>
        /// <param name="specificCANID"></param>
        /// <param name="canMsg"></param>
        /// 
        public bool RecvSpecificCANMsg(uint specificCANID, ref CANMsg canMsg)
        {
            // Makes one read attempt only. A frame with another ID is still taken off the queue
            // and lost. The int ID is compared with the uint target by widening both to long, so a
            // negative ID never matches.
            bool isMsgRecevied = false;
            try
            {
                CANMsg tempCanMsg = new CANMsg();
                tempCanMsg.ID = 0;
                tempCanMsg.Length = 0;
                tempCanMsg.Data = new byte[8];
                if (RecvCANMsg(ref tempCanMsg) && tempCanMsg.ID == specificCANID)
                {
                    canMsg = tempCanMsg;
                    isMsgRecevied = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return isMsgRecevied;
        }

        /// <summary>
        /// Receive a specific message with timeout
        /// </summary>
        /// <param name="specificCANID"></param>
        /// <param name="canMsg"></param>
        /// <param name="timeout"></param>
        /// 
        public bool RecvSpecificCANMsg(uint specificCANID, ref CANMsg canMsg, double timeout)
        {
            bool isSpecificMsgRecevied = false;
            try
            {
                CANMsg tempCanMsg = new CANMsg();
                tempCanMsg.ID = 0;
                tempCanMsg.Length = 0;
                tempCanMsg.Data = new byte[8];
                // timeout is in milliseconds. The loop polls without sleeping, so it keeps a core
                // busy until a match or the deadline. A timeout of zero or less returns false
                // without reading. Frames with other IDs read meanwhile are discarded.
                DateTime endTime = DateTime.Now.AddMilliseconds(timeout);
                while (endTime > DateTime.Now && !isSpecificMsgRecevied)
                {
                    if (RecvCANMsg(ref tempCanMsg) && tempCanMsg.ID == specificCANID)
                    {
                        canMsg = tempCanMsg;
                        isSpecificMsgRecevied = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isSpecificMsgRecevied;
        }

        /// <summary>
        /// Receive a specific message, first byte is not the command
        /// </summary>
        /// <param name="specificCANID">CAN ID</param>
        /// <param name="canMsg">Returned CAN message</param>
        /// <param name="timeout">In ms, function will return after this timeout</param>
        /// <param name="startFrame">This can frame should start with this value</param>
        /// <returns></returns>
        /// 
        public bool RecvSpecificCANMsg(uint specificCANID, ref CANMsg canMsg, double timeout, byte startFrame)
        {
            bool isSpecificMsgRecevied = false;
            try
            {
                {
                    CANMsg tempCanMsg = new CANMsg();
                    tempCanMsg.ID = 0;
                    tempCanMsg.Length = 0;
                    tempCanMsg.Data = new byte[8];
                    DateTime endTime = DateTime.Now.AddMilliseconds(timeout);
                    while (endTime > DateTime.Now && !isSpecificMsgRecevied)
                    {
                        // Data.Length is checked first, so an empty payload never reaches Data[0].
                        // Non-matching frames read during the wait are discarded.
                        if (RecvCANMsg(ref tempCanMsg) && tempCanMsg.ID == specificCANID && tempCanMsg.Data.Length > 0 && startFrame == tempCanMsg.Data[0])
                        {
                            canMsg = tempCanMsg;
                            isSpecificMsgRecevied = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isSpecificMsgRecevied;
        }

        /// <summary>
        /// Receive a specific message up to X amount of messages, first byte (or multiple?) is not the command
        /// </summary>
        /// <param name="specificCANID">CAN ID</param>
        /// <param name="canMsg">Returned CAN message</param>
        /// <param name="timeout">In ms, function will return after this timeout</param>
        /// <param name="startFrames">This can frame should start with these values</param>
        /// <param name="responseMinLength">The response should have at least this many bytes</param>
        /// <returns></returns>
        /// 
        public bool RecvSpecificCANMsg(uint specificCANID, ref CANMsg canMsg, double timeout, byte[] startFrames, int responseMinLength)
        {
            bool isSpecificMsgRecevied = false;
            try
            {
                {
                    CANMsg tempCanMsg = new CANMsg();
                    tempCanMsg.ID = 0;
                    tempCanMsg.Length = 0;
                    tempCanMsg.Data = new byte[8];
                    DateTime endTime = DateTime.Now.AddMilliseconds(timeout);
                    while (endTime > DateTime.Now && !isSpecificMsgRecevied)
                    {
                        // The payload must be strictly longer than the prefix and at least
                        // responseMinLength long. With startFrames {0x10, 0x02} and
                        // responseMinLength 0, the 2-byte frame 10 02 is rejected and the 3-byte
                        // frame 10 02 05 is accepted.
                        if (RecvCANMsg(ref tempCanMsg) && tempCanMsg.ID == specificCANID && tempCanMsg.Data.Length >= responseMinLength && tempCanMsg.Data.Length > startFrames.Length && startFrames.SequenceEqual(tempCanMsg.Data.Take(startFrames.Length)))
                        {
                            canMsg = tempCanMsg;
                            isSpecificMsgRecevied = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isSpecificMsgRecevied;
        }

        /// <summary>
        /// Receive a specific message up to X amount of messages, first byte (or multiple?) is not the command
        /// </summary>
        /// <param name="specificCANID">CAN ID</param>
        /// <param name="timeout">In ms, function will return after this timeout</param>
        /// <param name="startFrames">This can frame should start with these values</param>
        /// <param name="noOfMsgs">How many messages do we expect in timeout time? If zero of less assume 1</param>
        /// <param name="responseMinLength">The response should have at least this many bytes</param>
        /// <returns>List of CAN messages, only if at least 1 is found</returns>
        /// 
        public List<CANMsg> RecvSpecificCANMsg(uint specificCANID, Byte[] startFrames, double timeout, int noOfMsgs, Byte responseMinLength = 8)
        {
            // Collects up to noOfMsgs matching frames and returns as soon as that many arrive. On
            // timeout it returns what it has, possibly an empty list. Unlike the ref overload
            // above, a payload no longer than the prefix is accepted. With the default
            // responseMinLength of 8, shorter frames are skipped.
            if (noOfMsgs <= 0)
                noOfMsgs = 1;

            List<CANMsg> canMessages = new List<CANMsg>(noOfMsgs);
            bool respReceived = false;

            try
            {
                // tempCanMsg is a struct copied into the list on Add, and each adapter read
                // assigns a fresh Data array, so stored frames do not share buffers.
                CANMsg tempCanMsg = new CANMsg();
                tempCanMsg.ID = 0;
                tempCanMsg.Length = 0;
                tempCanMsg.Data = new byte[8];
                DateTime endTime = DateTime.Now.AddMilliseconds(timeout);
                while (endTime > DateTime.Now && !respReceived)
                {
                    if (RecvCANMsg(ref tempCanMsg) && tempCanMsg.ID == specificCANID && tempCanMsg.Data.Length >= responseMinLength && startFrames.SequenceEqual(tempCanMsg.Data.Take(startFrames.Length)))
                    {
                        canMessages.Add(tempCanMsg);
                        noOfMsgs--;
                        if (noOfMsgs <= 0)
                            respReceived = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return canMessages;
        }

        /// <summary>
        /// Receive a specific message up to X amount of messages
        /// </summary>
        /// <param name="specificCANID">CAN ID</param>
        /// <param name="timeout">In ms, function will return after this timeout</param>
        /// <param name="noOfMsgs">How many messages do we expect in timeout time? If zero of less assume 1</param>
        /// <param name="responseMinLength">The response should have at least this many bytes</param>
        /// <returns>List of CAN messages, only if at least 1 is found</returns>
        /// 
        public List<CANMsg> RecvSpecificCANMsg(uint specificCANID, double timeout, int noOfMsgs, Byte responseMinLength = 8)
        {
            // Same collection rule as the overload above, filtering only on ID and payload length.
            if (noOfMsgs <= 0)
                noOfMsgs = 1;

            List<CANMsg> canMessages = new List<CANMsg>(noOfMsgs);
            bool respReceived = false;

            try
            {
                CANMsg tempCanMsg = new CANMsg();
                tempCanMsg.ID = 0;
                tempCanMsg.Length = 0;
                tempCanMsg.Data = new byte[8];
                DateTime endTime = DateTime.Now.AddMilliseconds(timeout);
                while (endTime > DateTime.Now && !respReceived)
                {
                    if (RecvCANMsg(ref tempCanMsg) && tempCanMsg.ID == specificCANID && tempCanMsg.Data.Length >= responseMinLength)
                    {
                        canMessages.Add(tempCanMsg);
                        noOfMsgs--;
                        if (noOfMsgs <= 0)
                            respReceived = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return canMessages;
        }

        /// <summary>
        /// Receive a specific message, either with ignoring priority field, or not
        /// </summary>
        /// <param name="specificCANID"></param>
        /// <param name="canMsg"></param>
        /// <param name="timeout"></param>
        /// <param name="ignorePriority"></param>
        /// <returns></returns>
        /// 
        public bool RecvSpecificCANMsg(uint specificCANID, ref CANMsg canMsg, double timeout, bool ignorePriority)
        {
            bool isSpecificMsgRecevied = false;
            try
            {
                CANMsg tempCanMsg = new CANMsg();
                tempCanMsg.ID = 0;
                tempCanMsg.Length = 0;
                tempCanMsg.Data = new byte[8];
                DateTime endTime = DateTime.Now.AddMilliseconds(timeout);
                while (endTime > DateTime.Now && !isSpecificMsgRecevied)
                {
                    // Only the low 24 bits of the ID are compared, so bits 24 and up are ignored.
                    // For example, 0x18FEF100 and 0x0CFEF100 both reduce to 0xFEF100 and match.
                    if (RecvCANMsg(ref tempCanMsg) && (tempCanMsg.ID & 0xffffff) == (specificCANID & 0xffffff))
                    {
                        canMsg = tempCanMsg;
                        isSpecificMsgRecevied = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isSpecificMsgRecevied;
        }
        /// <summary>
        /// Generic receive of CAN id with mask
        /// </summary>
        /// <param name="specificCANID"></param>
        /// <param name="canMsg"></param>
        /// <param name="timeout"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public bool RecvSpecificCANMsg(uint specificCANID, ref CANMsg canMsg, double timeout, int mask)
        {
            bool isSpecificMsgRecevied = false;
            try
            {
                CANMsg tempCanMsg = new CANMsg();
                tempCanMsg.ID = 0;
                tempCanMsg.Length = 0;
                tempCanMsg.Data = new byte[8];
                DateTime endTime = DateTime.Now.AddMilliseconds(timeout);
                while (endTime > DateTime.Now && !isSpecificMsgRecevied)
                {
                    // Only bits set in mask take part. With mask 0xFF00, IDs 0x1234 and 0x12FF
                    // both give 0x1200 and match. A mask of 0 matches any frame.
                    if (RecvCANMsg(ref tempCanMsg) && (tempCanMsg.ID & mask) == (specificCANID & mask))
                    {
                        canMsg = tempCanMsg;
                        isSpecificMsgRecevied = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return isSpecificMsgRecevied;
        }
        private void LogMessage(CANMsg message, bool send)
        {
        }

        /// <summary>
        /// Check for new message
        /// </summary>
        /// <returns></returns>
        /// 
        public bool MessageWaiting()
        {
            bool messageWaiting = false;
            // Returns false until a device has been selected, which also keeps the -1 index from
            // being used.
            if (!mbConfigured) return false;
            if (_activeCANDevice != null && _channelList != null && _channelList.Count > 0)
            {
                messageWaiting = _activeCANDevice.MessageWaiting(_channelList[_selectedChannel].ChannelHandle);
            }
            return messageWaiting;
        }
        #endregion
    }
}
