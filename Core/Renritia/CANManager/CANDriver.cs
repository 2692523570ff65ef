using System;
using System.Collections.Generic;
using Renritia.Common;

namespace Renritia.CANManager
{
    #region CAN driver
    /// <summary>
    /// Front end used by the tool. It owns one UNICAN channel and builds the extraction and upgrade
    /// helpers on demand. Only one instance is kept for each process.
    /// </summary>
    public class CANDriver
    {
        /// <summary>
        /// Download folder, under the program's folder setting
        /// </summary>
        private static string _downloadFolderPath => System.IO.Path.Combine(Members.AppDataFolder, "Download");

        /// <summary>
        /// Program (software package) folder, under the program's folder setting
        /// </summary>
        private static string _programFolderPath => System.IO.Path.Combine(Members.AppDataFolder, "Program");

        /// <summary>
        /// notifies the current progress while downloading
        /// </summary>
        public static event NotifyDownloadProgressHandler   NotifyDownloadProgressEvent;

        /// <summary>
        /// Selected can hardware
        /// </summary>
        private UNICAN.DeviceType      _selectedDevice;

        /// <summary>
        /// downloadable folder Accessor
        /// </summary>
        public static string DownloadedFolderPath
        {
            get
            {
                return _downloadFolderPath;
            }
        }

        /// <summary>
        /// downloadable folder Accessor
        /// </summary>
        public static string ProgramFolderPath
        {
            get
            {
                return _programFolderPath;
            }
        }

        /// <summary>
        /// device selected in comboBox
        /// </summary>
        public UNICAN.DeviceType  SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
            }
        }

        private List<UNICAN.ChannelType> _deviceList;
        /// <summary>
        /// device List accessor
        /// </summary>
        public List<UNICAN.ChannelType> DeviceList
        {
            get
            {
                // Refreshes the list from the adapter each time it is read. If no adapter object
                // exists, it returns the list from the last read, which can be null.
                if(_oUNICAN != null)
                {
                    _deviceList = _oUNICAN.ChannelList;
                }
                return _deviceList;
            }
        }

        /// <summary>
        /// to read the currently selected region
        /// </summary>
        public string Region
        {
            get;
            set;
        }

        private UNICAN _oUNICAN;
        private CANExtract _oCANDataExtract;
        private CANSWUpgrade _oCANUpgrade;

        /// <summary>
        /// Raise event to notify current progress while downloading
        /// </summary>
        /// <param name="bytesTransfered"></param>
        /// <param name="totalBytes"></param>
        internal static void RaiseNotifyDownloadProgressEvent(int bytesTransfered, int totalBytes)
        {
            // The handler is read twice here. A subscriber removed on another thread between the
            // check and the call could cause a null invoke.
            if(NotifyDownloadProgressEvent!= null)
            {
                NotifyDownloadProgressEvent(bytesTransfered, totalBytes);
            }
        }

        #region Delegate
        public delegate void NotifyDownloadProgressHandler(int bytesTransfered, int totalBytes);

        public Action<int>     NotifySize;
        public Action<int, string>     NotifyUpgradeProgress;
        public Action<bool, bool, string, string> NotifyUpgradeComplete;
        public Action<string>  NotifyOutputMessage;
        #endregion

        private static CANDriver _driverInstance     =   null;


        /// <summary>
        /// Private so that instances are created only through GetInstance. The channel comes from
        /// the shared wrapper for the chosen device.
        /// </summary>
        private CANDriver(UNICAN.DeviceType selectedDevice)
        {            
            _oUNICAN                                 =   VELNOLORControllerWrapper.Instance(selectedDevice).CurrentUNICANInstance;
            _selectedDevice                          =  selectedDevice;

        }

        public static System.Action<bool> NotifyDownloadComplete;

        /// <summary>
        /// To get CANDriver Current Instance
        /// </summary>
        /// <returns></returns>
        public static CANDriver GetCurrentInstance()
        {
            // Returns null until GetInstance has been called at least once.
            return _driverInstance;
        }

        /// <summary>
        /// Check if upgrade is in progress
        /// </summary>
        /// <returns></returns>
        public bool CheckIsUpgradeInprogress()
        {
            if(_oCANUpgrade == null)
            {
                return false;
            }
            return _oCANUpgrade.IsUpgradeInProgress;
        }

        /// <summary>
        /// Create CAN Driver class object
        /// </summary>
        /// <param name="selectedDevice"></param>
        /// <returns></returns>
        public static CANDriver GetInstance(UNICAN.DeviceType selectedDevice)
        {
            // The first call picks the device. Later calls with a different device replace only
            // SelectedDevice, while _oUNICAN stays the channel opened first.
            if ( _driverInstance == null)
            {
                _driverInstance         = new CANDriver(selectedDevice);
            }
            else if(_driverInstance.SelectedDevice != selectedDevice)
            {
                _driverInstance.SelectedDevice = VELNOLORControllerWrapper.Instance(selectedDevice).SelectedDevice;
            }
            return _driverInstance;
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~CANDriver()
        {
           
            // Runs on the finalizer thread at a time nobody controls. Closing the channel here can
            // race with a driver still in use elsewhere.
            UnInitialize();
        }

        /// <summary>
        /// Un initializing 
        /// </summary>
        private void    UnInitialize()
        {
            try
            {
                // A failed close is only logged, so finalization never throws.
                if (_oUNICAN != null)
                {
                    _oUNICAN.Close();
                }
            }
            catch (Exception exc)
            {
                CANLogger.WriteLog(exc.ToString());
            }
        }
        
        /// <summary>
        /// To download alarm history, maintenance usage, eventlog or packager
        /// </summary>
        /// <param name="downloadType"></param>
        /// <param name="resultMessage"></param>
        public void Download(CANEnums.DATA_EXTRACTION_REQUEST downloadType, out string resultMessage)
        {
            resultMessage = "";
            try
            {
                // Extraction is not attempted without an initialized CAN link. Instead the caller
                // gets both a message and the completion callback marked as cancelled.
                if(VELNOLORControllerWrapper.CurrentInstance.IsCANInitialized)
                {
                    // A new extractor is made for each download, so cancelling affects only the
                    // latest one.
                    _oCANDataExtract                = new CANExtract(_oUNICAN);
                    _oCANDataExtract.DownloadType   = downloadType;                    
                    _oCANDataExtract.Extract();
                }
                else
                {
                    resultMessage = CANConstants.MSG_NO_CAN_HARDWARE_CONNECTED;
                    NotifyUpgradeComplete?.Invoke(false, false, CANConstants.MSG_EXTRACTION_CANCELLED, string.Empty);
                }
            }
            catch(Exception exc)
            {
                // Exceptions are logged and not passed on; the caller gets the error text and
                // the completion callback marked as cancelled.
                CANLogger.WriteLog(exc.ToString());
                resultMessage = exc.Message;
                NotifyUpgradeComplete?.Invoke(false, false, CANConstants.MSG_EXTRACTION_CANCELLED, string.Empty);
            }
        }

        /// <summary>
        /// cancels the Download process
        /// </summary>
        public void CancelDownload()
        {
            try
            {
                if(_oCANDataExtract!= null)
                {
                    _oCANDataExtract.CancelExtraction();
                }
            }
            catch (Exception exc)
            {
                CANLogger.WriteLog(exc.ToString());
            }
        }

        /// <summary>
        /// Retrieves Monitor Alarm Details
        /// </summary>
        /// <param name="activeAlarms"></param>
        /// <param name="inactiveAlarms"></param>
        public void ReadMonitorAlarms(
            out List<AlarmInfo> activeAlarms, 
            out List<AlarmInfo> inactiveAlarms, 
            bool isReadWithTime = false)
        {
            // Both lists start out null. If reading throws, the caller receives null rather than
            // empty lists.
            activeAlarms = null;
            inactiveAlarms = null;
            try
            {
                if(isReadWithTime)
                {
                    CANConfig.ReadMonitorAlarmsWithTime(_oUNICAN, out activeAlarms, out inactiveAlarms);
                }
                else
                {
                    CANConfig.ReadMonitorAlarms(_oUNICAN, out activeAlarms, out inactiveAlarms);
                }                

            }
            catch (Exception exc)
            {
                CANLogger.WriteLog(exc.ToString());
            }
        }


        /// <summary>
        /// resets the monitor alarms in UI
        /// </summary>
        public bool ResetMonitorAlarms(CANEnums.RENRITIA_ALARM_TYPE alarmType)
        {
            try
            {
                return CANConfig.ResetAlarms(alarmType,_oUNICAN);
            }
            catch(Exception exc)
            {
                CANLogger.WriteLog(exc.ToString());
            }
            // Reached only when the reset threw, so a logged failure also returns false.
            return false;
        }


        /// <summary>
        /// writes the value to rtcTime
        /// </summary>
        /// <param name="rtcTime"></param>
        /// <returns></returns>
        public bool WriteRealTimeClock(DateTime rtcTime)
        {
            bool isTimeWritten = false;
            try
            {
                isTimeWritten          = CANCommon.WriteRealTimeClock(rtcTime,_oUNICAN);
            }
            catch(Exception exc)
            {
                CANLogger.WriteLog(exc.ToString());
            }
            return isTimeWritten;
        }

        public bool IsUnitPowerOn(out bool switchStatusMsgReceived)
        {
            // Both outputs default to false. A thrown error therefore looks the same as a unit
            // that is off and did not answer.
            bool isON = false;
            switchStatusMsgReceived = false;
            try
            {
                isON = CANCommon.IsUnitPowerON(_oUNICAN, out switchStatusMsgReceived);
            }
            catch(Exception exc)
            {
                CANLogger.WriteLog(exc.ToString());
            }

            return isON;
        }

        /// <summary>
        /// Checks whether the BEX structure has been followed or not
        /// </summary>
        /// <param name="swVersion"></param>
        /// <returns></returns>
        public bool CheckBEXStructure(string programDirectory, out VersionNumber swVersion, 
            out VersionNumber velnolorIOVersion, out VersionNumber ccuIOVersion)
        {
            bool isSuccess              = false;
            try
            {
                // The upgrade helper is kept between calls, so the directory is updated rather
                // than the helper being rebuilt.
                if (_oCANUpgrade == null)
                {
                    _oCANUpgrade        = new CANSWUpgrade(programDirectory,_oUNICAN);
                }
                else
                {
                    _oCANUpgrade.ProgramDirectory = programDirectory;
                }
                isSuccess = _oCANUpgrade.CheckBEXStructure(out swVersion, out velnolorIOVersion, out ccuIOVersion);
            }
            catch(Exception exc)
            {
                // "throw exc" resets the stack trace of the original exception.
                throw exc;
            }

            return isSuccess;
        }

        /// <summary>
        /// starts the upgradation, also logs the CAN messages if needed
        /// </summary>
        /// <param name="logCANMessages"></param>
        public void UpgradeSoftware(string programDirectory, bool logCANMessages)
        {
            try
            {
                // If the helper already exists, its directory is updated to programDirectory.
                if(_oCANUpgrade == null)
                {
                    _oCANUpgrade    = new CANSWUpgrade(programDirectory, _oUNICAN);
                }
                else
                {
                    _oCANUpgrade.ProgramDirectory = programDirectory;
                }
                _oCANUpgrade.CANMessageLoggingEnabled = logCANMessages;
                _oCANUpgrade.UpgradeSoftware();
            }
            catch(Exception exc)
            {
                throw exc;
            }
        }       

        /// <summary>
        /// To set Software as to install for reverting back
        /// </summary>
        /// <param name="swVersion"></param>
        public void SetSoftwaretoInstall(string swVersion)
        {
            // Requires a prior call to CheckBEXStructure or UpgradeSoftware. Otherwise
            // _oCANUpgrade is null.
            _oCANUpgrade.SetSoftwaretoInstall(swVersion);
        }

        public VersionNumber GetInstalledSoftwareVersion()
        {
            // Returns null if no upgrade helper has been created yet.
            return _oCANUpgrade?.ReadSoftwareVersion();
        }


    }
    #endregion//Driver
}
