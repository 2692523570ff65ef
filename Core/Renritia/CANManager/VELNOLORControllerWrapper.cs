/*
 * Drives a climate-control unit over a CAN bus through one UNICAN object held by a per-device
 * singleton. Instance builds the wrapper, which initializes UNICAN at CAN_BAUD_500K and selects
 * the device before any read or write is made. Public read and write methods build small byte
 * payloads and send them on fixed request IDs; for reads, they wait for a reply on a paired
 * response ID through ExecuteCommand, ExecuteResponseCommand or one of the two
 * GetResponseWithCompleteFrame overloads. Serial numbers travel in numbered segments and are
 * reassembled from several replies, and complete ones are kept in CacheManager so later reads skip
 * the bus. Broadcast values are not requested; the code waits for a message with a known ID, and
 * most polled reads retry three times before falling back to an empty string, zero, a sentinel or
 * MinValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CANManager;
using Renritia.Common;

namespace Renritia.CANManager
{
    /// <summary>
    /// The constructor is private, so Instance is the only way to obtain a wrapper in this code,
    /// and every method talks through the single UNICAN object held in _oUNICAN.
    /// </summary>
    public class VELNOLORControllerWrapper
    {
        #region Parameters

        /// <summary>
        /// Result of the last Initialize: true only when both UNICAN.Initialize and PreferDevice
        /// succeeded. UnInitialize does not change it.
        /// </summary>
        private bool _isCANInitialized = false;
        /// <summary>
        /// Created once per wrapper in the constructor. The CAN helpers are static, so this object
        /// is passed to them as a parameter instead of being read from the field.
        /// </summary>
        private UNICAN _oUNICAN = null;
        /// <summary>
        /// Shared singleton that Instance replaces whenever a different device type is requested;
        /// references callers already hold keep pointing at the earlier wrapper and its own UNICAN
        /// object.
        /// </summary>
        private static VELNOLORControllerWrapper _velnolorControllerWrapper = null;
        /// <summary>
        /// Request keys that ReadAnalog_DigitaParameters answers from broadcast messages or the
        /// run/stop frame instead of a parameter lookup; the comparison there is exact and
        /// case-sensitive.
        /// </summary>
        private const string AMBIENT_TEMP = "AMBIENT_TEMP";
        private const string AMBIENT_TEMP_MPU = "AMBIENT_TEMP_MPU";
        /// <summary>
        /// CAB_TEMP is also passed to GetParameterData by ReadCabinAmbient.
        /// </summary>
        private const string CAB_TEMP = "CAB_TEMP";
        private const string CABIN_TEMP_CAH = "CABIN_TEMP_CAH";
        /// <summary>
        /// RUN_STOP_SWITCH and START_STOP_SWITCH both report Item2 of the run/stop tuple.
        /// </summary>
        private const string RUN_STOP_SWITCH = "RUN_STOP_SWITCH";
        private const string CAH_AIR_HEATER = "CAH_AIR_HEATER";
        private const string ORDERED_FAN_SPEED = "ORDERED_FAN_SPEED";
        private const string START_STOP_SWITCH = "START_STOP_SWITCH";

        /// <summary>
        /// The read and write methods never test this flag, so a failed setup shows up only as
        /// timeouts and fallback results.
        /// </summary>
        public bool IsCANInitialized
        {
            get => _isCANInitialized;
        }
        /// <summary>
        /// Set by Initialize and compared by Instance. Assigning it from outside does not
        /// reinitialize the adapter, but it does decide whether the next Instance call builds a new
        /// wrapper.
        /// </summary>
        public UNICAN.DeviceType SelectedDevice
        { get; set; }
        
        #endregion


        #region Constructors

        /// <summary>
        /// The UNICAN object must exist before Initialize runs, because Initialize first closes it
        /// and then initializes it.
        /// </summary>
        private VELNOLORControllerWrapper(UNICAN.DeviceType selectedDevice)
        {
            _oUNICAN = new UNICAN();
            Initialize(selectedDevice);
        }
        /// <summary>
        /// Returns the existing wrapper when it was built for the same device type; otherwise
        /// builds a new one and runs the full initialize sequence. Example: Instance(A) twice
        /// returns one object, Instance(B) replaces it, and a later Instance(A) initializes again.
        /// </summary>
        public static VELNOLORControllerWrapper Instance(UNICAN.DeviceType selectedDevice)
        {
            if (_velnolorControllerWrapper == null || _velnolorControllerWrapper.SelectedDevice != selectedDevice)
            {
                _velnolorControllerWrapper = new VELNOLORControllerWrapper(selectedDevice);
            }

            return _velnolorControllerWrapper;
        }

        internal UNICAN CurrentUNICANInstance
        {
            get => _oUNICAN;
        }

        /// <summary>
        /// Null until Instance has been called once; afterwards it is whichever wrapper Instance
        /// built last.
        /// </summary>
        internal static VELNOLORControllerWrapper CurrentInstance
        {
            get => _velnolorControllerWrapper;
        }

        #endregion


        #region Write Methods
        /// <summary>
        /// Initializes the specified selected device.
        /// </summary>
        /// <param name="selectedDevice">The selected device.</param>
        private void Initialize(UNICAN.DeviceType selectedDevice)
        {
            // Recorded before any hardware call, so Instance sees the requested device even when
            // initialization fails, and a repeated call with the same device does not try again.
            SelectedDevice = selectedDevice;
            // PreferDevice takes the channel by ref and may change it, so a copy is passed and the
            // value after the call is the one logged.
            UNICAN.DeviceType selectedChannel = selectedDevice;
            // Closes any earlier session on this UNICAN object before initializing it again.
            UnInitialize();

            // A false result skips device selection and leaves IsCANInitialized false.
            _isCANInitialized = _oUNICAN.Initialize(UNICAN.BaudRate.CAN_BAUD_500K);
            CANLogger.WriteLog(string.Format("CanDriver Initialize - IsCANInitialized - {0}", _isCANInitialized));

            if (_isCANInitialized)
            {
                // Overwrites the flag, so the wrapper counts as initialized only when the device
                // is also selected.
                _isCANInitialized = _oUNICAN.PreferDevice(ref selectedChannel);

                CANLogger.WriteLog(string.Format("CanDriver Initialize - IsCANInitialized - {0} - SelectDevice {1}", _isCANInitialized, selectedChannel));
            }
        }

        /// <summary>
        /// UnInitialize
        /// </summary>
        public void UnInitialize()
        {
            // An exception from Close is logged rather than rethrown.
            try
            {
                if (_oUNICAN != null)
                    _oUNICAN.Close();
            }
            catch (Exception ex)
            {
                CANLogger.WriteLog(ex.ToString());
            }
        }     

        /// <summary>
        /// Writes the unit serial number.
        /// </summary>
        /// <param name="UnitSerialNumber">The unit serial number.</param>
        /// <returns></returns>
        public bool WriteUnitSerialNumber(string unitSerialNumber)
        {
            byte[] canData = null;
            byte[] serialNumberBinary = null;

            // Bytes 0 and 1 of the template survive as the frame header after the resize; bytes 2
            // to 7 are filled in below.
            canData = CANMessageData.Write_Unit_Serial_Number;
            // Indexes 0 to 10 of the result are read below, so it must hold at least 11 bytes.
            serialNumberBinary = Utility.ValidateString(unitSerialNumber, 11, 11);
            Array.Resize(ref canData, 8);
            // Byte 2 numbers the segment (1, 2, 3) and bytes 3 to 7 carry serial bytes. An 11-byte
            // serial goes out as 5 + 5 + 1, the layout ReadUnitSerialNumber reassembles by the
            // same segment byte.
            canData[2] = 1;
            canData[3] = serialNumberBinary[0];
            canData[4] = serialNumberBinary[1];
            canData[5] = serialNumberBinary[2];
            canData[6] = serialNumberBinary[3];
            canData[7] = serialNumberBinary[4];

            // Sent without listening for a reply; with isReadCommand false the response ID is not
            // used.
            ExecuteCommand(_oUNICAN, 0x1F204150, 0x1E108150, canData, false);

            // A 20 ms blocking pause separates consecutive segment frames, which are built in the
            // same array.
            System.Threading.Thread.Sleep(20);

            canData[2] = 2;
            canData[3] = serialNumberBinary[5];
            canData[4] = serialNumberBinary[6];
            canData[5] = serialNumberBinary[7];
            canData[6] = serialNumberBinary[8];
            canData[7] = serialNumberBinary[9];

            ExecuteCommand(_oUNICAN, 0x1F204150, 0x1E108150, canData, false);
            System.Threading.Thread.Sleep(20);

            // Shrinking to 4 bytes keeps the header, the segment number and one data byte, so the
            // last frame carries only serial byte 10.
            Array.Resize(ref canData, 4);
            canData[2] = 3;
            canData[3] = serialNumberBinary[10];
            ExecuteCommand(_oUNICAN, 0x1F204150, 0x1E108150, canData, false);
            // Clearing the cache makes the next ReadUnitSerialNumber go to the bus, because that
            // method returns the cached value only when it is not empty or whitespace.
            CacheManager.INSTANCE.SetData(CacheManagerKeys.UNIT_SERIAL_NUMBER, string.Empty);
            // Returns true whether or not the controller accepted the frames, because no reply is
            // read.
            return true;
        }
        /// <summary>
        /// Writes the tractor serial number.
        /// </summary>
        /// <param name="TractorSerialNumber">The tractor serial number.</param>
        /// <returns></returns>
        public bool WriteTractorSerialNumber(string tractorSerialNumber)
        {
            byte[] canData = null;
            byte[] serialNumberBinary = null;

            canData = CANMessageData.Write_Tractor_Serial_Number;
            serialNumberBinary = Utility.ValidateString(tractorSerialNumber, 11, 11);
            Array.Resize(ref canData, 8);
            // Uses the same segment layout as the unit serial, but only segments 1 and 2 are sent,
            // so serial bytes 0 to 9 reach the controller. ReadTractorSerialNumber likewise
            // expects two segments.
            canData[2] = 1;
            canData[3] = serialNumberBinary[0];
            canData[4] = serialNumberBinary[1];
            canData[5] = serialNumberBinary[2];
            canData[6] = serialNumberBinary[3];
            canData[7] = serialNumberBinary[4];

            ExecuteCommand(_oUNICAN, 0x1F204150, 0x1E108150, canData, false);

            System.Threading.Thread.Sleep(20);

            canData[2] = 2;
            canData[3] = serialNumberBinary[5];
            canData[4] = serialNumberBinary[6];
            canData[5] = serialNumberBinary[7];
            canData[6] = serialNumberBinary[8];
            canData[7] = serialNumberBinary[9];

            ExecuteCommand(_oUNICAN, 0x1F204150, 0x1E108150, canData, false);

            // Cleared so the next ReadTractorSerialNumber reads from the bus instead of the cache.
            CacheManager.INSTANCE.SetData(CacheManagerKeys.TRACTOR_SERIAL_NUMBER, string.Empty);
            return true;
        }

        /// <summary>
        /// Writes the configuration functional parameters.
        /// </summary>
        /// <param name="paramsList">The parameters list.</param>
        public void WriteConfig_FunctionalParameters(Dictionary<string, string> paramsList)
        {
            // Each entry gets its own frame followed by a 50 ms pause, including entries with no
            // template. An exception from a value conversion ends the loop and leaves later
            // entries unsent.
            foreach (KeyValuePair<string, string> param in paramsList)
            {
                byte[] canData = null;
                // Keys are matched case-insensitively through ToUpper. Three keys use fixed write
                // templates; every other key is looked up with GetParameterData(key, true, true),
                // and a null result skips the entry.
                if (param.Key.ToUpper() == "BLOCK_HEATER_INSTALLED")
                {
                    canData = CANMessageData.Write_Block_Heater_Installed;
                }
                else if (param.Key.ToUpper() == "FFH_INSTALLED")
                {
                    canData = CANMessageData.Write_FFH_Installed;
                }
                else if (param.Key.ToUpper() == "LOGGING_INTERVAL")
                {
                    canData = CANMessageData.Write_Logging_Interval;
                }
                else
                    canData = CANMessageData.GetParameterData(param.Key, true, true);

                if (canData != null)
                {
                    // The logging interval uses a 2-byte frame: template byte 0, then the value as
                    // a single byte, which must be 0 to 255.
                    if (param.Key.ToUpper() == "LOGGING_INTERVAL")
                    {
                        Array.Resize(ref canData, 2);
                        canData[1] = Convert.ToByte(param.Value);
                    }
                    else
                    {
                        // For other parameters, the byte at Data_Type_Selector_Index picks the
                        // encoding. 0x00 and 0x02 mean one value byte at index 4, giving a 5-byte
                        // frame; any other value means a 4-byte float at indexes 4 to 7.
                        if (canData[CANMessageData.Data_Type_Selector_Index] == 0x00 || canData[CANMessageData.Data_Type_Selector_Index] == 0x02)
                        {
                            Array.Resize(ref canData, 5);
                            // Convert.ToByte throws for text that is not a whole number from 0 to
                            // 255.
                            canData[4] = Convert.ToByte(param.Value);
                        }
                        else
                        {
                            Array.Resize(ref canData, 8);
                            // BitConverter uses host byte order; on a little-endian host "12.5"
                            // becomes 00 00 48 41 in bytes 4 to 7. Convert.ToSingle parses with
                            // the current culture.
                            Array.Copy(BitConverter.GetBytes(Convert.ToSingle(param.Value)), 0, canData, 4, 4);

                        }
                    }
                    // The logging interval goes to 0x1FA0FD11 in the default read mode, so the
                    // call waits up to 200 ms for a message on ID 0 and discards it. Other
                    // parameters go to 0x1F204150 without waiting.
                    if (param.Key.ToUpper() == "LOGGING_INTERVAL")
                        ExecuteCommand(_oUNICAN, 0x1FA0FD11, 0, canData);
                    else
                        ExecuteCommand(_oUNICAN, 0x1F204150, 0, canData, false);
                }
                System.Threading.Thread.Sleep(50);
            }
        }

        #endregion

        #region Read Methods

        /// <summary>
        /// Waits for the sync message broadcast.
        /// </summary>
        /// <returns></returns>
        public bool GetSyncMessageBroadcast()
        {
            bool isWaiting = true;
            int zeroMessageCount = 0;

            while (isWaiting)
            {
                // Each pass waits up to 2000 ms for a message on 0x01408000.
                // ExecuteResponseCommand gives null on timeout, on an exception or for a payload
                // of 2 bytes or fewer, and null ends the wait with false.
                byte[] canData = ExecuteResponseCommand(_oUNICAN, 0x01408000, 2000);
                if (canData != null)
                {
                    // An all-zero payload does not count as connected. Zero messages 1 to 3 raise
                    // the counter to 3 and loop again; a fourth finds 3 > 2 and returns false.
                    if (!canData.Any(x => x != 0))
                    {
                        if (zeroMessageCount > 2)
                        {
                            CANLogger.WriteLog("Sync Message Received with All Zeros - CANChannel - " + Members.CANChannel);
                            return false;
                        }
                        zeroMessageCount++;
                        isWaiting = true;
                        Task.Delay(300);
                    }
                    else
                    {
                        // Any payload with a non-zero byte counts as a live controller, and the
                        // method returns true at once.
                        isWaiting = false;
                        CANLogger.WriteLog("Sync Message Received - Connected - CANChannel - " + Members.CANChannel);
                        return true;
                    }
                }
                else
                {
                    isWaiting = false;
                    CANLogger.WriteLog("Sync Message Not Received - Not Connected - CANChannel - " + Members.CANChannel);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the real time clock.
        /// </summary>
        /// <returns></returns>
        private DateTime ReadRealTimeClock()
        {
            DateTime dateTime = DateTime.MinValue;
            // Listens on the same broadcast ID that GetSyncMessageBroadcast waits for, with a 1000
            // ms timeout.
            byte[] canData = ExecuteResponseCommand(_oUNICAN, 0x01408000, 1000);
            if (canData != null && canData.Length > 1)
            {
                // Bytes 0 to 3 hold seconds since 1 January 2009 in host byte order; 86400 gives 2
                // January 2009 00:00. With no message the result stays DateTime.MinValue.
                uint secondsSince2009 = BitConverter.ToUInt32(canData, 0);
                DateTime epoch2009 = new DateTime(2009, 1, 1, 0, 0, 0);
                dateTime = epoch2009.AddSeconds(secondsSince2009);

            }
            return dateTime;
        }

        /// <summary>
        /// Reads the set point.
        /// </summary>
        /// <param name="isTempInCelsius">if set to <c>true</c> [is temporary in celsius].</param>
        /// <returns></returns>
        public double ReadSetPoint(bool isTempInCelsius)
        {
            double tempValue = 0;
            byte[] canData = CANMessageData.Read_SetPoint;

            // Up to three attempts; the loop leaves early on the first reply.
            int retryCount = 3;


            while (retryCount > 0)
            {


                // The reply must be at least 8 bytes within 300 ms. This read uses the request and
                // response IDs from CANConstants rather than 0x1F204150.
                byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, CANConstants.REQUEST_MSG_ID_120, CANConstants.RESPONSE_MSG_ID_120, canData, 8, 300);
                if (frameData != null)
                {
                    // Bytes 4 and 5 are a signed value in hundredths of a degree Celsius. 2150
                    // gives 21.5, and -125 gives -1.25, which Math.Round's default to-even rule
                    // turns into -1.2.
                    short value = BitConverter.ToInt16(frameData, 4);
                    if (isTempInCelsius)
                    {
                        tempValue = Math.Round((value / 100.0), 1);
                        break;
                    }
                    else
                    {
                        // The Celsius value is rounded to one decimal first, then converted and
                        // rounded to a whole degree: 21.5 gives 70.7, returned as 71.
                        tempValue = CelsiusToFahrenheit(Math.Round((value / 100.0), 1));
                        break;
                    }
                }

                retryCount--;
                Task.Delay(30);
            }
            // Returns 0 when all attempts fail, the same value as a real reading of 0.0 °C.
            return tempValue;
        }

        /// <summary>
        /// Writes the set point.
        /// </summary>
        /// <param name="setPoint">The set point.</param>
        /// <returns></returns>
        public byte WriteSetPoint(double setPoint)
        {
            try
            {
                // A 3-byte frame: byte 0 is 3, and bytes 1 and 2 hold the set point times 100 as
                // an Int16 in host byte order.
                byte[] canData = new byte[3];
                byte[] inputData = new byte[1] { 3 };

                canData[0] = 3;

                byte[] temp = new byte[2];
                // The cast drops the fraction toward zero. 21.5 gives 2150 (0x0866), sent as 66 08
                // on a little-endian host; 21.567 gives 2156.
                Array.Copy(BitConverter.GetBytes((Int16)(setPoint * 100.0)), temp, 2);
                canData[1] = temp[0];
                canData[2] = temp[1];

                // Sent to 0x1FA0FD11, the ID the logging-interval write also uses, without waiting
                // for a reply.
                ExecuteCommand(_oUNICAN, 0x1FA0FD11, 0, canData, false);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Always returns 0, because no reply from the controller is read.
            return 0;
        }

        /// <summary>
        /// Reads the cabin ambient.
        /// </summary>
        /// <param name="isTempInCelsius">if set to <c>true</c> [is temporary in celsius].</param>
        /// <returns></returns>
        public double ReadCabinAmbient(bool isTempInCelsius)
        {
            double tempValue = 0;
            // Uses the single-argument parameter lookup for CAB_TEMP, the same form as the generic
            // branch of ReadAnalog_DigitaParameters.
            byte[] canData = CANMessageData.GetParameterData(CAB_TEMP);

            int retryCount = 3;
            while (retryCount > 0)
            {
                byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 8, 500);

                if (frameData != null)
                {
                    // A reply counts only when it has at least 8 bytes and echoes the request's
                    // first byte; otherwise the attempt is spent.
                    if (frameData.Length >= 8 && frameData[0] == canData[0])
                    {
                        // Bytes 4 to 7 are a float in degrees Celsius, rounded to a whole degree
                        // before any conversion. 22.6 becomes 23, which is 73.4 °F and is returned
                        // as 73.
                        float value = BitConverter.ToSingle(frameData, 4);
                        if (isTempInCelsius)
                        {
                            tempValue = (Math.Round((value)));
                            break;
                        }
                        else
                        {
                            tempValue = CelsiusToFahrenheit(Math.Round((value)));
                            break;
                        }
                    }
                }

                retryCount--;
                Task.Delay(30);
            }
            // Returns 0 when no attempt succeeds.
            return tempValue;
        }

        /// <summary>
        /// Reads the VELNOLOR module serial number.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ReadVELNOLORModuleSerialNumber()
        {
            // A non-blank cached value is returned without touching the bus. Only a complete
            // serial is ever stored.
            var cachedNumber = CacheManager.INSTANCE.GetData(CacheManagerKeys.VELNOLOR_MODULE_SERIAL_NUMBER);
            if (!string.IsNullOrWhiteSpace(cachedNumber))
            {
                return cachedNumber;
            }

            // The one-byte request 5 goes to 0x0331F7F4, and three replies are requested on
            // 0x02BDC7F4. With no start frames given, the receive overload without start-frame
            // matching is used, with a minimum length of 5.
            byte[] canData = new byte[] { 5 };

            int retryCount = 0;
            bool dataReceived_1 = false;
            bool dataReceived_2 = false;
            bool dataReceived_3 = false;
            string data_1 = string.Empty;
            string data_2 = string.Empty;
            string data_3 = string.Empty;
            while (retryCount < 3)
            {
                List<byte[]> frames = GetResponseWithCompleteFrame(_oUNICAN, 0x0331F7F4, 0x02BDC7F4, canData, null, 3, 5);
                // A null list from a timeout or exception is treated as no frames.
                foreach (var frame in frames ?? new List<byte[]>())
                {
                    if (frame != null)
                    {
                        // Byte 0 tags the piece. Tags 0 and 1 need an 8-byte frame and carry five
                        // bytes each from index 3; tag 0x82 needs only 5 bytes and carries two
                        // bytes from index 3.
                        if (frame.Length >= 8)
                        {
                            if (frame[0] == 0)
                            {
                                data_1 = Utility.BytesToString(frame, 3, 5).Trim();
                                dataReceived_1 = true;
                            }
                            if (frame[0] == 1)
                            {
                                data_2 = Utility.BytesToString(frame, 3, 5).Trim();
                                dataReceived_2 = true;
                            }
                        }
                        if (frame.Length >= 5)
                        {
                            if (frame[0] == 0x82)
                            {
                                data_3 = Utility.BytesToString(frame, 3, 2).Trim();
                                dataReceived_3 = true;
                            }
                        }
                    }
                }
                // Pieces and their flags persist across attempts, so pieces that arrive on
                // different tries still complete the serial.
                if (dataReceived_1 == true && dataReceived_2 == true && dataReceived_3 == true)
                    break;
                else
                {
                    retryCount++;
                    Task.Delay(100);
                }
            }

            // The result is at most 12 characters (5 + 5 + 2) after trimming. A partial serial is
            // returned but not cached, so the next call asks again.
            cachedNumber = data_1 + data_2 + data_3;
            if (dataReceived_1 && dataReceived_2 && dataReceived_3)
            {
                CacheManager.INSTANCE.SetData(CacheManagerKeys.VELNOLOR_MODULE_SERIAL_NUMBER, cachedNumber);
            }
            return cachedNumber;
        }

        /// <summary>
        /// Reads the CCU module serial number.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ReadCCUModuleSerialNumber()
        {
            // Cached under its own key, separate from the VELNOLOR module serial.
            var cachedNumber = CacheManager.INSTANCE.GetData(CacheManagerKeys.CCU_MODULE_SERIAL_NUMBER);
            if (!string.IsNullOrWhiteSpace(cachedNumber))
            {
                return cachedNumber;
            }
            byte[] canData = new byte[] { 5 };

            int retryCount2 = 0;
            bool dataReceived_1 = false;
            bool dataReceived_2 = false;
            bool dataReceived_3 = false;
            string data_1 = string.Empty;
            string data_2 = string.Empty;
            string data_3 = string.Empty;
            while (retryCount2 < 3)
            {
                // Same layout and retry rules as the VELNOLOR module serial, sent to a different
                // request/response ID pair.
                List<byte[]> frames = GetResponseWithCompleteFrame(_oUNICAN, 0x0308F7F4, 0x02BD23F4, canData, null, 3, 5);
                foreach (var frame in frames ?? new List<byte[]>())
                {
                    if (frame != null)
                    {
                        if (frame.Length >= 8)
                        {
                            if (frame[0] == 0)
                            {
                                data_1 = Utility.BytesToString(frame, 3, 5).Trim();
                                dataReceived_1 = true;
                            }
                            if (frame[0] == 1)
                            {
                                data_2 = Utility.BytesToString(frame, 3, 5).Trim();
                                dataReceived_2 = true;
                            }
                        }
                        if (frame.Length >= 5)
                        {
                            if (frame[0] == 0x82)
                            {
                                data_3 = Utility.BytesToString(frame, 3, 2).Trim();
                                dataReceived_3 = true;
                            }
                        }
                    }
                }
                if (dataReceived_1 == true && dataReceived_2 == true && dataReceived_3 == true)
                    break;
                else
                {
                    retryCount2++;
                    Task.Delay(100);
                }
            }

            // As with the VELNOLOR module, a partial result is returned but only a complete one is
            // cached.
            cachedNumber = data_1 + data_2 + data_3;
            if (dataReceived_1 && dataReceived_2 && dataReceived_3)
            {
                CacheManager.INSTANCE.SetData(CacheManagerKeys.CCU_MODULE_SERIAL_NUMBER, cachedNumber);
            }

            return cachedNumber;
        }

        /// <summary>
        /// Writes the model information.
        /// </summary>
        /// <param name="isCCUIO">if set to <c>true</c> [is CCUIO].</param>
        public void WriteVELNOLORModelSerialNumber(bool isCCUIO, bool fanspeed = true)
        {
            // isCCUIO is never read. The only effect is one 5-byte frame, sent when fanspeed is
            // true; nothing is sent otherwise.
            if (fanspeed)
            {
                byte[] canDataSM_FanSpeed = new byte[5] { 00, 06, 01, 0x01, 0x02 };
                // With isReadCommand false, ExecuteCommand does not listen, so the 1000 ms timeout
                // has no effect.
                ExecuteCommand(_oUNICAN, 0x1F204150, 0, canDataSM_FanSpeed, false, 1000);
            }
        }

        /// <summary>
        /// Reads the model number.
        /// </summary>
        /// <returns></returns>
        public int ReadModelNumber()
        {
            // -9999 is logged and returned when no reply arrives within 350 ms; there is no retry.
            int mappingId = -9999;

            byte[] canData = CANMessageData.Read_Model;
            byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 8, 350);

            if (frameData != null)
            {
                // Byte 2 of the reply is taken as the mapping id, so the value is 0 to 255.
                mappingId = frameData[2];
            }
            CANLogger.WriteLog("Received Model Number - " + mappingId);

            return mappingId;
        }

        /// <summary>
        /// Writes the model number.
        /// </summary>
        /// <param name="modelMappingId">The model mapping identifier.</param>
        /// <returns></returns>
        public int WriteModelNumber(int modelMappingId)
        {
            // Byte 2 carries the id and byte 3 the id plus 128, cut to a byte. For 255 the fixed
            // 0x7F is that same value, since (byte)(255 + 128) is 383 - 256 = 127.
            if (modelMappingId == 255)
            {
                byte[] canData = new byte[4];

                canData[0] = CANMessageData.Write_Model[0];
                canData[1] = CANMessageData.Write_Model[1];
                canData[2] = 255;
                canData[3] = 0x7F;

                // A read command: the call waits up to 350 ms on 0x1E108150.
                var frameData = ExecuteCommand(_oUNICAN, 0x1F204150, 0x1E108150, canData, true, 350);

                if (frameData != null && frameData.Length >= 8)
                {
                    // The reply's byte 2 is taken only when its first two bytes echo the request
                    // header. With no matching reply the input id is returned unchanged, the same
                    // value a matching echo would give.
                    if (frameData[0] == canData[0] && frameData[1] == canData[1])
                    {
                        modelMappingId = frameData[2];
                    }
                }
            }
            else
            {
                byte[] canData = new byte[4];

                canData[0] = CANMessageData.Write_Model[0];
                canData[1] = CANMessageData.Write_Model[1];
                // Ids above 255 are cut to their low byte: 300 is sent as 44, with 172 in byte 3.
                canData[2] = (byte)modelMappingId;

                // Example: id 3 gives byte 3 = 131 (0x83).
                canData[3] = (byte)(modelMappingId + 128);

                var frameData = ExecuteCommand(_oUNICAN, 0x1F204150, 0x1E108150, canData, true, 350);

                if (frameData != null && frameData.Length >= 8)
                {
                    if (frameData[0] == canData[0] && frameData[1] == canData[1])
                    {
                        modelMappingId = frameData[2];
                    }
                }
            }
            return modelMappingId;
        }

        /// <summary>
        /// Reads the unit serial number.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ReadUnitSerialNumber()
        {
            var cachedUnitSerialNumber = CacheManager.INSTANCE.GetData(CacheManagerKeys.UNIT_SERIAL_NUMBER);
            if (!string.IsNullOrWhiteSpace(cachedUnitSerialNumber))
            {
                return cachedUnitSerialNumber;
            }

            // The request bytes double as the start frames, so the start-frame receive overload
            // gathers three replies with a minimum length of 8.
            byte[] canData = CANMessageData.Read_Unit_Serial_Number;
            int retryCount2 = 0;
            bool dataReceived_1 = false;
            bool dataReceived_2 = false;
            bool dataReceived_3 = false;
            string data_1 = string.Empty;
            string data_2 = string.Empty;
            string data_3 = string.Empty;

            while (retryCount2 < 3)
            {
                List<byte[]> frames = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, canData, 3, 8);
                foreach (var frame in frames ?? new List<byte[]>())
                {
                    if (frame != null)
                    {
                        if (frame.Length >= 8)
                        {
                            // Byte 2 is the segment number written by WriteUnitSerialNumber.
                            // Segments 1 and 2 give five bytes each from index 3, and segment 3
                            // gives one, for an 11-character serial.
                            if (frame[2] == 1)
                            {
                                data_1 = Utility.BytesToString(frame, 3, 5).Trim();
                                dataReceived_1 = true;
                            }
                            if (frame[2] == 2)
                            {
                                data_2 = Utility.BytesToString(frame, 3, 5).Trim();
                                dataReceived_2 = true;
                            }
                        }
                        if (frame.Length >= 4)
                        {
                            if (frame[2] == 3)
                            {
                                data_3 = Utility.BytesToString(frame, 3, 1).Trim();
                                dataReceived_3 = true;
                            }
                        }
                    }
                }
                if (dataReceived_1 == true && dataReceived_2 == true && dataReceived_3 == true)
                    break;
                else
                {
                    retryCount2++;
                    Task.Delay(100);
                }
            }

            // A partial result is returned, but only a complete one is cached.
            cachedUnitSerialNumber = data_1 + data_2 + data_3;
            if (dataReceived_1 && dataReceived_2 && dataReceived_3)
            {
                CacheManager.INSTANCE.SetData(CacheManagerKeys.UNIT_SERIAL_NUMBER, cachedUnitSerialNumber);
            }

            return cachedUnitSerialNumber;
        }

        /// <summary>
        /// Reads the tractor serial number.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ReadTractorSerialNumber()
        {
            string result = string.Empty;
            var cachedTractorSerialNumber = CacheManager.INSTANCE.GetData(CacheManagerKeys.TRACTOR_SERIAL_NUMBER);
            if (!string.IsNullOrWhiteSpace(cachedTractorSerialNumber))
            {
                return cachedTractorSerialNumber;
            }

            byte[] canData = CANMessageData.Read_Tractor_Serial_Number;
            int retryCount2 = 0;
            bool dataReceived_1 = false;
            bool dataReceived_2 = false;
            string data_1 = string.Empty;
            string data_2 = string.Empty;


            while (retryCount2 < 3)
            {
                // Same start-frame request as the unit serial, but only two replies are requested.
                List<byte[]> frames = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, canData, 2, 8);
                foreach (var frame in frames ?? new List<byte[]>())
                {
                    // Segments 1 and 2 each give five bytes from index 3, so the serial is at most
                    // 10 characters.
                    if (frame != null && frame.Length >= 8)
                    {
                        if (frame[2] == 1)
                        {
                            data_1 = Utility.BytesToString(frame, 3, 5).Trim();
                            dataReceived_1 = true;
                        }
                        if (frame[2] == 2)
                        {
                            data_2 = Utility.BytesToString(frame, 3, 5).Trim();
                            dataReceived_2 = true;
                        }
                    }
                }
                if (dataReceived_1 == true && dataReceived_2 == true)
                    break;
                else
                {
                    retryCount2++;
                    Task.Delay(100);
                }
            }
            result = data_1 + data_2;
            if (dataReceived_1 && dataReceived_2)
            {
                CacheManager.INSTANCE.SetData(CacheManagerKeys.TRACTOR_SERIAL_NUMBER, result);
            }
            return result;
        }

        /// <summary>
        /// Reads the software version.
        /// </summary>
        /// <returns></returns>
        public string ReadSoftwareVersion()
        {
            string version = string.Empty;

            byte[] canData = CANMessageData.Read_SW_Version;

            int retryCount = 3;

            while (retryCount > 0)
            {
                byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 8, 350);

                if (frameData != null)
                {
                    // Bytes 1 to 3 are passed to GetVersion as major, minor and build.
                    version = GetVersion(frameData[1], frameData[2], frameData[3]);
                }
                // GetVersion always returns at least 8 characters (three two-digit fields and two
                // dots), so any reply ends the loop. The test fails only while version is still
                // empty.
                if (!string.IsNullOrWhiteSpace(version) && version.Length >= 8)
                {
                    break;
                }

                retryCount--;
                Task.Delay(30);
            }

            // Returns an empty string after three failed 350 ms attempts.
            return version;
        }

        /// <summary>
        /// Reads the modules software version.
        /// </summary>
        /// <param name="ccu_main_version">The CCU main version.</param>
        /// <param name="ccu_io_version">The CCU io version.</param>
        /// <param name="velnolor_io_version">The VELNOLOR io version.</param>
        /// <param name="controllerDateTime">The controller date time.</param>
        /// <param name="isNewCCUBoard">if set to <c>true</c> [is new CCU board].</param>
        public void ReadModulesSoftwareVersion(out string ccu_main_version, out string ccu_io_version, out string velnolor_io_version, out DateTime controllerDateTime, out bool isNewCCUBoard, bool readonlyCCUMain = false)
        {
            // The same request is sent to three modules in turn. Each reply starts with 0xAC, and
            // byte 1 identifies the module: 0x08 for CCU main, 0x0A for CCU IO and 0x0B for VELNOLOR
            // IO.
            byte[] canData = CANMessageData.Read_Module_SW_Version;
            // Every out parameter gets a default first, so each exit path leaves defined values.
            ccu_main_version = string.Empty;
            ccu_io_version = string.Empty;
            velnolor_io_version = string.Empty;
            isNewCCUBoard = false;

            int retryCount = 3;

            while (retryCount > 0)
            {
                byte[] frameData = ExecuteCommand(_oUNICAN, 0x1120E802, 0x123A8002, canData, true, 350);

                // A reply shorter than 5 bytes, not starting with CAN_ACK or tagged for another
                // module is treated as a failed attempt.
                if (frameData != null && frameData.Length >= 5 && frameData[0] == CANConstants.CAN_ACK && frameData[1] == 0x08)
                {
                    ccu_main_version = GetVersion(frameData[2], frameData[3], frameData[4]);
                    break;
                }

                retryCount--;
                Task.Delay(30);
            }

            // With readonlyCCUMain, only the CCU main version is read. The remaining out values
            // still have to be assigned before returning, so they are set to empty and MinValue.
            if (readonlyCCUMain)
            {
                ccu_io_version = "";
                velnolor_io_version = "";
                controllerDateTime = DateTime.MinValue;
                return;
            }


            retryCount = 3;

            while (retryCount > 0)
            {
                byte[] frameData = ExecuteCommand(_oUNICAN, 0x1108E802, 0x10BA2002, canData, true, 350);

                if (frameData != null && frameData.Length >= 5 && frameData[0] == CANConstants.CAN_ACK && frameData[1] == 0x0A)
                {
                    ccu_io_version = GetVersion(frameData[2], frameData[3], frameData[4]);
                    // Byte 6 equal to 2 sets isNewCCUBoard; a 5- or 6-byte reply leaves it false.
                    if (frameData.Length >= 7 && frameData[6] == 2)
                        isNewCCUBoard = true;
                    else
                        isNewCCUBoard = false;
                    break;
                }

                retryCount--;
                Task.Delay(30);
            }

            retryCount = 3;

            while (retryCount > 0)
            {
                byte[] frameData = ExecuteCommand(_oUNICAN, 0x1131E802, 0x10BAC402, canData, true, 350);

                if (frameData != null && frameData.Length >= 5 && frameData[0] == CANConstants.CAN_ACK && frameData[1] == 0x0B)
                {
                    velnolor_io_version = GetVersion(frameData[2], frameData[3], frameData[4]);
                    break;
                }

                retryCount--;
                Task.Delay(30);
            }

            // The clock is read last, and only on the full path; it adds up to 1000 ms more when
            // no broadcast arrives.
            controllerDateTime = ReadRealTimeClock();
        }

        /// <summary>
        /// Reads the configuration functional parameters.
        /// </summary>
        /// <param name="paramsList">The parameters list.</param>
        /// <returns>Dictionary&lt;System.String, System.String&gt;.</returns>
        public Dictionary<string, string> ReadConfig_FunctionalParameters(List<string> paramRequestList)
        {
            var paramsReceived = new Dictionary<string, string>();

            // Parameters without lookup data, and those that never reply, are left out, so the
            // result may hold fewer keys than requested.
            foreach (string param in paramRequestList)
            {
                // Uses GetParameterData(param, true); the write path calls the lookup with a third
                // true argument.
                var canData = CANMessageData.GetParameterData(param, true);

                if (canData != null)
                {
                    for (int retryCount = 0; retryCount < 3; retryCount++)
                    {
                        byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 8, 300);
                        if (frameData != null)
                        {
                            // Selector 0x01 or 0x05 means a float in bytes 4 to 7, formatted by
                            // ToString in the current culture; any other selector means one value
                            // byte at index 4.
                            if (frameData[CANMessageData.Data_Type_Selector_Index] == 0x01 ||
                                frameData[CANMessageData.Data_Type_Selector_Index] == 0x05)
                            {
                                // A name repeated in the request list makes Dictionary.Add throw
                                // ArgumentException on its second reply.
                                paramsReceived.Add(param, BitConverter.ToSingle(frameData, 4).ToString());
                            }
                            else
                            {
                                paramsReceived.Add(param, (frameData[4].ToString()));
                            }
                            Task.Delay(30);
                            break;
                        }

                        Task.Delay(30);
                    }
                }
            }

            return paramsReceived;
        }

        /// <summary>
        /// Reads the FFH installed.
        /// </summary>
        /// <returns></returns>
        public bool ReadFFHInstalled()
        {
            int retryCount = 3;
            var canData = CANMessageData.GetParameterData("FFH_INSTALLED", true);
            bool isFFHInstalled = false;

            while (retryCount > 0)
            {
                // The reply needs at least 5 bytes; any non-zero byte 4 means installed.
                var frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 5, 350);
                if (frameData != null)
                {
                    isFFHInstalled = Convert.ToBoolean(frameData[4]);
                    break;
                }

                retryCount--;
                Task.Delay(30);
            }

            // Also returns false when no reply arrives in three tries.
            return isFFHInstalled;
        }

        /// <summary>
        /// Writes the FFH installed.
        /// </summary>
        /// <param name="isInstalled">if set to <c>true</c> [is installed].</param>
        public void WriteFFHInstalled(bool isInstalled)
        {
            byte[] canData = CANMessageData.Write_FFH_Installed;

            // The flag goes in byte 4 as 1 or 0, the position ReadFFHInstalled reads.
            Array.Resize(ref canData, 5);
            canData[4] = Convert.ToByte(isInstalled);

            // No reply is awaited.
            ExecuteCommand(_oUNICAN, 0x1F204150, 0, canData, false);
        }

        /// <summary>
        /// Reads the tractor engine block installed.
        /// </summary>
        /// <returns></returns>
        public bool ReadTractorEngineBlockInstalled()
        {
            int retryCount = 3;
            var canData = CANMessageData.GetParameterData("BLOCK_HEATER_INSTALLED", true);
            bool isBlockHeaterInstalled = false;

            while (retryCount > 0)
            {
                // Same 5-byte minimum and byte-4 test as ReadFFHInstalled, with the block heater
                // parameter.
                var frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 5, 350);
                if (frameData != null)
                {
                    isBlockHeaterInstalled = Convert.ToBoolean(frameData[4]);
                    break;
                }

                retryCount--;
                Task.Delay(30);
            }

            return isBlockHeaterInstalled;
        }

        /// <summary>
        /// Writes the tractor engine block installed.
        /// </summary>
        /// <param name="isInstalled">if set to <c>true</c> [is installed].</param>
        public void WriteTractorEngineBlockInstalled(bool isInstalled)
        {
            byte[] canData = CANMessageData.Write_Block_Heater_Installed;

            Array.Resize(ref canData, 5);
            // Byte 4 holds 1 or 0; the frame is sent without waiting for a reply.
            canData[4] = Convert.ToByte(isInstalled);

            ExecuteCommand(_oUNICAN, 0x1F204150, 0, canData, false);
        }

        /// <summary>
        /// Reads the analog digita parameters.
        /// </summary>
        /// <param name="paramRequestList">The parameter request list.</param>
        /// <returns>Dictionary&lt;System.String, System.String&gt;.</returns>
        public Dictionary<string, string> ReadAnalog_DigitaParameters(List<string> paramRequestList)
        {
            var paramsReceived = new Dictionary<string, string>();

            // The run/stop frame is read at most once per call. Its tuple is reused for
            // ORDERED_FAN_SPEED, RUN_STOP_SWITCH and START_STOP_SWITCH, so all three values come
            // from the same message.
            bool isRunSensorRead = false;
            Tuple<string, string, string> runSensorValues = null;

            foreach (string param in paramRequestList)
            {
                // Both ambient keys map to one broadcast read, and both cabin keys to another.
                // Each read can wait up to 1100 ms and gives an empty string on timeout.
                if (param == AMBIENT_TEMP || param == AMBIENT_TEMP_MPU)
                {
                    string ambient = ReadAmbientTemp();
                    paramsReceived.Add(param, ambient);
                }
                else if (param == CAB_TEMP || param == CABIN_TEMP_CAH)
                {
                    string cabinTemp = ReadCabinTemp();
                    paramsReceived.Add(param, cabinTemp);
                }
                else if (param == ORDERED_FAN_SPEED)
                {
                    if (!isRunSensorRead)
                    {
                        runSensorValues = ReadRunStopSwitchOrderedFan();
                        isRunSensorRead = true;
                    }
                    // Item1 is the fan speed; Item3, the control mode, is not returned by this
                    // method.
                    paramsReceived.Add(param, runSensorValues.Item1);
                }
                else if (param == RUN_STOP_SWITCH)
                {
                    if (!isRunSensorRead)
                    {
                        runSensorValues = ReadRunStopSwitchOrderedFan();
                        isRunSensorRead = true;
                    }
                    paramsReceived.Add(param, runSensorValues.Item2);
                }
                else if (param == START_STOP_SWITCH)
                {
                    if (!isRunSensorRead)
                    {
                        runSensorValues = ReadRunStopSwitchOrderedFan();
                        isRunSensorRead = true;
                    }
                    // Reports the same run/stop value as RUN_STOP_SWITCH.
                    paramsReceived.Add(param, runSensorValues.Item2);
                }
                else if (param == CAH_AIR_HEATER)
                {
                    string cabinHTR = ReadCabinAirHeaterStatus();
                    paramsReceived.Add(param, cabinHTR);
                }
                else
                {
                    // Other names are polled with the single-argument lookup. Selector 0x02 or
                    // 0x03 means a float at bytes 4 to 7; anything else means one byte at index 4.
                    var canData = CANMessageData.GetParameterData(param);
                    if (canData != null)
                    {
                        for (int retryCount = 0; retryCount < 3; retryCount++)
                        {
                            byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 8, 300);
                            if (frameData != null)
                            {
                                if (frameData[CANMessageData.Data_Type_Selector_Index] == 0x02 ||
                                    frameData[CANMessageData.Data_Type_Selector_Index] == 0x03)
                                {
                                    // A duplicate name throws on Add, as in
                                    // ReadConfig_FunctionalParameters.
                                    paramsReceived.Add(param, BitConverter.ToSingle(frameData, 4).ToString());
                                }
                                else
                                {
                                    paramsReceived.Add(param, (frameData[4].ToString()));
                                }
                                Task.Delay(30);
                                break;
                            }

                            Task.Delay(30);
                        }
                    }
                }
            }

            return paramsReceived;
        }

        #region Broadcast Parameters

        /// <summary>
        /// Reads the ambient temperature.
        /// </summary>
        /// <returns></returns>
        private string ReadAmbientTemp()
        {
            string ambientTemp = string.Empty;

            UNICAN.CANMsg frameData = new UNICAN.CANMsg();
            // Waits up to 1100 ms for a message on 0x04202300. The last argument, 0x07, is what
            // separates this read from ReadCabinTemp, which listens on the same ID with 0x08.
            if (_oUNICAN.RecvSpecificCANMsg(0x04202300, ref frameData, 1100, (byte)0x07))
            {
                // Bytes 2 to 5 are a float, formatted with two decimals and the current culture's
                // group separators: 21.456 gives "21.46".
                if (frameData.Data.Length >= 6)
                    ambientTemp = System.BitConverter.ToSingle(frameData.Data, 2).ToString("n2");
            }
            return ambientTemp;
        }

        /// <summary>
        /// Reads the cabin temperature.
        /// </summary>
        /// <returns></returns>
        private string ReadCabinTemp()
        {
            string cabinTemp = string.Empty;

            UNICAN.CANMsg frameData = new UNICAN.CANMsg();
            if (_oUNICAN.RecvSpecificCANMsg(0x04202300, ref frameData, 1100, (byte)0x08))
            {
                // Same layout and formatting as the ambient reading.
                if (frameData.Data.Length >= 6)
                    cabinTemp = System.BitConverter.ToSingle(frameData.Data, 2).ToString("n2");
            }
            return cabinTemp;
        }

        /// <summary>
        /// Reads the cabin air heater status.
        /// </summary>
        /// <returns></returns>
        private string ReadCabinAirHeaterStatus()
        {
            string cabinHTR = string.Empty;

            UNICAN.CANMsg frameData = new UNICAN.CANMsg();
            // Broadcast on 0x01088101. The frame must be at least 8 bytes, and any non-zero byte 4
            // reads as "On".
            if (_oUNICAN.RecvSpecificCANMsg(0x01088101, ref frameData, 1100))
            {
                if (frameData.Data.Length >= 8)
                    cabinHTR = frameData.Data[4] != 0 ? "On" : "Off";
            }

            return cabinHTR;
        }

        #endregion

        #region Switch and Fan Parameters

        /// <summary>
        /// Reads the run stop switch ordered fan.
        /// </summary>
        /// <returns></returns>
        public Tuple<string, string, string> ReadRunStopSwitchOrderedFan()
        {
            UNICAN.CANMsg frameData = new UNICAN.CANMsg();

            // Waits up to 1500 ms. Each field is filled only if the frame reaches its byte, so a
            // short frame fills the earlier items and leaves the rest empty.
            bool isReceived = _oUNICAN.RecvSpecificCANMsg(0x0BB080DE, ref frameData, 1500);

            string orderedFanSpeed = string.Empty;
            string runStopSwitch = string.Empty;
            string controlMode = string.Empty;
            if (isReceived && frameData.Data.Length >= 2)
            {
                // Byte 1 is the fan speed as a decimal string; 0x03 gives "3".
                orderedFanSpeed = frameData.Data[1].ToString();
                // Only 0x01 in byte 2 reads as "On"; every other value is "Off".
                if (frameData.Data.Length >= 3)
                {
                    //RunStop Switch
                    runStopSwitch = (frameData.Data[2] == 0x01) ? "On" : "Off";
                    if (frameData.Data.Length >= 4)
                    {
                        int ctrlMode = Convert.ToInt32(frameData.Data[3]);
                        // A byte 3 below 5 is cast to CAN_CONTROL_MODE. A value that matches none
                        // of the five cases, or any value of 5 or more, leaves the mode empty.
                        if (ctrlMode < 5)
                        {
                            switch ((CANEnums.CAN_CONTROL_MODE)ctrlMode)
                            {
                                case CANEnums.CAN_CONTROL_MODE.TEMP_MODE_OFF:
                                    controlMode = "Off";
                                    break;
                                case CANEnums.CAN_CONTROL_MODE.TEMP_MODE_HEAT:
                                    controlMode = "Heating";
                                    break;
                                case CANEnums.CAN_CONTROL_MODE.TEMP_MODE_FAN_ONLY:
                                    controlMode = "Fan";
                                    break;
                                case CANEnums.CAN_CONTROL_MODE.TEMP_MODE_COOL:
                                    controlMode = "Cooling";
                                    break;
                                case CANEnums.CAN_CONTROL_MODE.TEMP_MODE_NULL_OR_IDLE:
                                    controlMode = "Idle Mode";
                                    break;
                            }
                        }
                    }
                }
            }


            return new Tuple<string, string, string>(orderedFanSpeed, runStopSwitch, controlMode);
        }

        /// <summary>
        /// Reads the speed of the fan.
        /// </summary>
        /// <returns></returns>
        public string ReadFanSpeed()
        {
            // Shares the 00 06 header with the frame WriteVELNOLORModelSerialNumber sends. The
            // reply must be at least 7 bytes, and byte 4 is returned as a decimal string, or an
            // empty string after three failed tries.
            byte[] canData = new byte[] { 0x00, 0x06, 0x00, 0x02 };

            int retryCount = 3;
            while (retryCount > 0)
            {
                byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204150, 0x1E108150, canData, 7, 300);
                if (frameData != null)
                {
                    return frameData[4].ToString();
                }

                retryCount--;
                Task.Delay(30);
            }

            return "";
        }

        #endregion

        #region Engine Hours and Run Mode

        /// <summary>
        /// Reads the engine hours.
        /// </summary>
        /// <returns></returns>
        public string ReadEngineHours()
        {
            // Same request bytes that ReadHourMeterValue sends for ENGINE_HOURS, but on 0x1F204120
            // paired with 0x1E108120.
            byte[] canData = new byte[] { 0x09, 0x00, 0x00 };

            int retryCount = 3;
            while (retryCount > 0)
            {
                byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, 0x1F204120, 0x1E108120, canData, 7, 300);
                if (frameData != null)
                {
                    // Bytes 3 to 5 are combined by Utility.BytesToInteger and divided by 60; a raw
                    // 7260 is returned as "121".
                    return ((Utility.BytesToInteger(frameData, 3, 3)) / 60).ToString();
                }

                retryCount--;
                Task.Delay(30);
            }

            return "";
        }

        /// <summary>
        /// Reads the run mode.
        /// </summary>
        /// <returns></returns>
        public RunMode ReadRunMode()
        {
            var runModeValue = RunMode.Undefined;
            UNICAN.CANMsg frameData = new UNICAN.CANMsg();
            // Needs a broadcast of at least 8 bytes within 1100 ms; otherwise the result is
            // RunMode.Undefined.
            if (_oUNICAN.RecvSpecificCANMsg(0x0BB080DC, ref frameData, 1100) && frameData.Data.Length >= 8)
            {
                RunMode runMode;
                // Byte 5 is parsed from its decimal text. Enum.TryParse accepts any number, so a
                // byte with no named RunMode member still yields that numeric value.
                if (Enum.TryParse(frameData.Data[5].ToString(), out runMode))
                    runModeValue = runMode;
            }
            return runModeValue;
        }

        #endregion
        
        

        #endregion

        #region CAN Driver Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="uniCAN">The uniCAN.</param>
        /// <param name="requestID">The request identifier.</param>
        /// <param name="responseID">The response identifier.</param>
        /// <param name="data">The data.</param>
        /// <param name="isReadCommand">if set to <c>true</c> [is read command].</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        private static byte[] ExecuteCommand(UNICAN uniCAN, int requestID, int responseID, byte[] data, bool isReadCommand = true, double timeout = 200)
        {
            // Null covers writes, timeouts, replies of 2 bytes or fewer, and exceptions, which go
            // to HandleException instead of being thrown.
            byte[] canData = null;
            try
            {
                // Length comes from the payload, so the size of the caller's array decides the
                // frame length.
                UNICAN.CANMsg canObj = new UNICAN.CANMsg { ID = requestID, Length = data.Length, Data = data };
                uniCAN.SendCANMsg(canObj);
                if (isReadCommand)
                {
                    canData = ExecuteResponseCommand(uniCAN, responseID, timeout);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return canData;
        }

        /// <summary>
        /// Executes the response command.
        /// </summary>
        /// <param name="uniCAN">The uniCAN.</param>
        /// <param name="responseID">The response identifier.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        private static byte[] ExecuteResponseCommand(UNICAN uniCAN, int responseID, double timeout = 200)
        {
            byte[] canData = null;
            try
            {
                UNICAN.CANMsg received_canObj = new UNICAN.CANMsg();
                // Listens only for the given ID, and treats a payload of 2 bytes or fewer like no
                // reply.
                if (uniCAN.RecvSpecificCANMsg((uint)responseID, ref received_canObj, timeout) && received_canObj.Data.Length > 2)
                {
                    canData = received_canObj.Data;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return canData;
        }

        /// <summary>
        /// Sends the launch all command.
        /// </summary>
        private void SendLaunchAllCommand()
        {
            // A frame with ID 0x117EEA08 and no data bytes; no reply is awaited.
            UNICAN.CANMsg launchAllDataReadNTP = new UNICAN.CANMsg
            {
                ID = 0x117EEA08,
                Length = 0,
                Data = new byte[0]
            };

            _oUNICAN.SendCANMsg(launchAllDataReadNTP);
        }

        #endregion


        /// <summary>
        /// Gets the response with complete frame.
        /// </summary>
        /// <param name="uniCAN">The uniCAN.</param>
        /// <param name="requestID">The request identifier.</param>
        /// <param name="responseID">The response identifier.</param>
        /// <param name="data">The data.</param>
        /// <param name="responseMinLength">Minimum length of the response.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        private static byte[] GetResponseWithCompleteFrame(UNICAN uniCAN, int requestID, int responseID, byte[] data, int responseMinLength = 8, double timeout = 200)
        {
            byte[] canData = null;
            try
            {
                // Unlike ExecuteCommand, this passes the request payload and a minimum reply
                // length to the receive call along with the response ID, and it applies no 2-byte
                // floor of its own.
                UNICAN.CANMsg requestMsg = new UNICAN.CANMsg { ID = requestID, Length = data.Length, Data = data };
                uniCAN.SendCANMsg(requestMsg);

                UNICAN.CANMsg canObj = new UNICAN.CANMsg();
                if (uniCAN.RecvSpecificCANMsg((uint)responseID, ref canObj, timeout, requestMsg.Data, responseMinLength))
                {
                    // Null on timeout or exception; callers count both as a failed attempt.
                    canData = canObj.Data;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return canData;
        }

        /// <summary>
        /// Sends one request and asks the receive call for noOfMsgs replies on one ID, for values
        /// split across several frames. timeOut defaults to 350 ms.
        /// </summary>
        private static List<byte[]> GetResponseWithCompleteFrame(UNICAN uniCAN, int requestID, int responseID, byte[] data, byte[] startFrames, int noOfMsgs, byte responseMinLength = 8, int timeOut = 350)
        {
            List<byte[]> frameData = null;
            try
            {
                UNICAN.CANMsg requestMsg = new UNICAN.CANMsg { ID = requestID, Length = data.Length, Data = data };
                uniCAN.SendCANMsg(requestMsg);

                List<UNICAN.CANMsg> canObjList;
                // Non-empty start frames select the receive overload that takes them; null or
                // empty selects the one without.
                if (startFrames != null && startFrames.Length > 0)
                    canObjList = uniCAN.RecvSpecificCANMsg((uint)responseID, startFrames, timeOut, noOfMsgs, responseMinLength);
                else
                    canObjList = uniCAN.RecvSpecificCANMsg((uint)responseID, timeOut, noOfMsgs, responseMinLength);

                if (canObjList != null)
                {
                    // Only the payloads are copied. A null list from the receive call, or an
                    // exception, leaves the result null, which callers replace with an empty list.
                    frameData = new List<byte[]>(canObjList.Count);
                    foreach (var canObj in canObjList)
                    {
                        frameData.Add(canObj.Data);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            return frameData;
        }

        #region Calculation Methods

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <param name="major">The major.</param>
        /// <param name="minor">The minor.</param>
        /// <param name="build">The build.</param>
        /// <returns></returns>
        private static string GetVersion(byte major, byte minor, byte build)
        {
            // Each field is padded to at least two digits: 1, 4, 12 gives "01.04.12"; a value of
            // 100 or more prints three digits.
            return string.Format("{0}.{1}.{2}", string.Format("{0:00}", major), string.Format("{0:00}", minor), string.Format("{0:00}", build));
        }

        /// <summary>
        /// Celsiuses to fahrenheit.
        /// </summary>
        /// <param name="celsius">The celsius.</param>
        /// <param name="digits">The digits.</param>
        /// <returns></returns>
        private static double CelsiusToFahrenheit(double celsius, int digits = 0)
        {
            // digits defaults to 0, so callers get whole degrees; 25 °C gives 77.
            return Math.Round((((celsius) * (9.0 / 5.0)) + 32), digits);
        }

        /// <summary>
        /// Fahrenheits to celsius.
        /// </summary>
        /// <param name="fahrenheit">The fahrenheit.</param>
        /// <returns></returns>
        private static double FahrenheitToCelsius(double fahrenheit)
        {
            // Rounded to two decimals: 70 °F gives 21.11.
            return Math.Round((((fahrenheit) - 32) * 5.0 / 9.0), 2);
        }

        #endregion

        private static void HandleException(Exception ex)
        {
        }

        #region Hour Meters

        /// <summary>
        /// Reads the hour meter value.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <returns></returns>
        public string ReadHourMeterValue(string parameterName)
        {
            // Byte 0 is 0x09, byte 1 is 0x00 on reads, and byte 2 selects the counter.
            byte[] canData = new byte[3] { 0x09, 0x00, 0x00 };

            // Names are matched case-sensitively. An unknown name leaves the selector at 0x00, the
            // ENGINE_HOURS value.
            switch (parameterName)
            {
                case "ENGINE_HOURS":
                    canData[2] = 0x00;
                    break;
                case "ELECTRIC_SHORE_POWER_HOURS":
                    canData[2] = 0x01;
                    break;
                case "SWITCH_ON_HOURS":
                    canData[2] = 0x02;
                    break;
                case "STARTER_CYCLES":
                    canData[2] = 0x08;
                    break;
                case "COMPRESSOR_HOURS":
                    canData[2] = 0x09;
                    break;
                case "MAINTENANCE_HOURS":
                    canData[2] = 0x0A;
                    break;
            }

            int retryCount = 3;
            while (retryCount > 0)
            {
                // Three attempts, each waiting 300 ms for a reply of at least 7 bytes on the
                // CANConstants response ID.
                byte[] frameData = GetResponseWithCompleteFrame(_oUNICAN, CANConstants.REQUEST_MSG_ID_120, CANConstants.RESPONSE_MSG_ID_120, canData, 7, 300);
                if (frameData != null)
                {
                    // Unlike ReadEngineHours, the value from bytes 3 to 5 is returned as is,
                    // without dividing by 60.
                    return Utility.BytesToInteger(frameData, 3, 3).ToString();
                }

                retryCount--;
                Task.Delay(30);
            }

            return "";
        }

        /// <summary>
        /// Sets the hour meter value.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="ParamVal">The parameter value.</param>
        public void SetHourMeterValue(string parameterName, string ParamVal)
        {
            UNICAN.CANMsg can_writeHourMeter = new UNICAN.CANMsg();
            // Uses the same request ID constant that ReadHourMeterValue sends on.
            can_writeHourMeter.ID = CANConstants.REQUEST_MSG_ID_120;
            can_writeHourMeter.Data = new byte[8];
            can_writeHourMeter.Length = 8;

            // Byte 1 is 0x01 here, where the read sends 0x00.
            can_writeHourMeter.Data[0] = 0x09;
            can_writeHourMeter.Data[1] = 0x01;

            // Same name-to-selector table as ReadHourMeterValue; an unknown name writes selector
            // 0x00.
            switch (parameterName)
            {
                case "ENGINE_HOURS":
                    can_writeHourMeter.Data[2] = 0x00;
                    break;
                case "ELECTRIC_SHORE_POWER_HOURS":
                    can_writeHourMeter.Data[2] = 0x01;
                    break;
                case "SWITCH_ON_HOURS":
                    can_writeHourMeter.Data[2] = 0x02;
                    break;
                case "STARTER_CYCLES":
                    can_writeHourMeter.Data[2] = 0x08;
                    break;
                case "COMPRESSOR_HOURS":
                    can_writeHourMeter.Data[2] = 0x09;
                    break;
                case "MAINTENANCE_HOURS":
                    can_writeHourMeter.Data[2] = 0x0A;
                    break;
            }
            // The value fills bytes 3 to 6 as an Int32 in host byte order, and byte 7 stays 0;
            // "1500" becomes DC 05 00 00 on a little-endian host. Convert.ToInt32 throws on
            // non-numeric text before anything is sent.
            Array.Copy(BitConverter.GetBytes(Convert.ToInt32(ParamVal)), 0, can_writeHourMeter.Data, 3, 4);

            // No reply is awaited, so nothing here confirms that the counter changed.
            _oUNICAN.SendCANMsg(can_writeHourMeter);
        }

        #endregion
    }
}
