using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Renritia.CANManager;
using Renritia.Common;
using VELNOLOR.Core.Defaults;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Services
{
    /// <summary>
    /// The controller facade of the controller pages: a thin layer over the CAN wrapper opened for
    /// the device of the CAN channel last asked for.
    /// </summary>
    public class ControllerService
    {
        private static ControllerService _instance;
        private VELNOLORControllerWrapper _wrapper;

        /// <summary>
        /// Sets Members.CANChannel ("KVASER" or "PCAN_USB"), which UNICAN reads to pick its
        /// adapter, and opens the wrapper for that channel's device (reused while it stays the same).
        /// </summary>
        public static ControllerService GetInstance(string canChannel)
        {
            Members.CANChannel = canChannel;
            _instance = _instance ?? new ControllerService();
            _instance._wrapper = VELNOLORControllerWrapper.Instance(Utility.GetSelectedDevice(canChannel));
            return _instance;
        }

        public void UnInitialize() => _wrapper.UnInitialize();

        public bool IsConnectedToController() => _wrapper.GetSyncMessageBroadcast();

        /// <summary>
        /// Model, serials and versions read from the controller, null when it does not answer. The
        /// setup view also gets the module serial numbers.
        /// </summary>
        public ModelInfo GetModelInfoFromController(bool isSetupView)
        {
            if (!IsConnectedToController())
            {
                return null;
            }
            int mappingId = _wrapper.ReadModelNumber();
            ModelInfo model = DefaultVELNOLORModelsInfo.GetDefaultModels().FirstOrDefault(m => m.MappingID == mappingId);
            var modelInfo = new ModelInfo
            {
                MappingID = mappingId,
                UnitModelNumber = model?.UnitModelNumber ?? string.Empty,
                CurrentFile = model?.CurrentFile,
                UnitSerialNumber = _wrapper.ReadUnitSerialNumber(),
                TractorSerialNumber = _wrapper.ReadTractorSerialNumber(),
                SoftwareVersion = _wrapper.ReadSoftwareVersion()
            };
            _wrapper.ReadModulesSoftwareVersion(out string ccuMain, out string ccuIO, out string velnolorIO, out DateTime controllerDateTime, out bool isNewCCUBoard);
            modelInfo.CCUMainSWVersion = ccuMain;
            modelInfo.CCUIOSWVersion = ccuIO;
            modelInfo.APUIOSWVersion = velnolorIO;
            modelInfo.ControllerDateTime = controllerDateTime;
            modelInfo.ISNEWCCUBOARD = isNewCCUBoard;
            if (isSetupView)
            {
                modelInfo.VELNOLORModuleSerialNumber = _wrapper.ReadVELNOLORModuleSerialNumber();
                modelInfo.CCUModuleSerialNumber = _wrapper.ReadCCUModuleSerialNumber();
            }
            Utilities.currentModelNumber = modelInfo.UnitModelNumber;
            return modelInfo;
        }

        /// <summary>
        /// Writes what the setup page marked as changed: a MappingID of 0 or more, and serial
        /// numbers that are set.
        /// </summary>
        public void SetModelInfoToController(ModelInfo modelInfo)
        {
            if (modelInfo.MappingID >= 0)
            {
                _wrapper.WriteModelNumber(modelInfo.MappingID);
            }
            if (modelInfo.UnitSerialNumber != null)
            {
                _wrapper.WriteUnitSerialNumber(modelInfo.UnitSerialNumber);
            }
            if (modelInfo.TractorSerialNumber != null)
            {
                _wrapper.WriteTractorSerialNumber(modelInfo.TractorSerialNumber);
            }
        }

        public double ReadSetPoint(bool isTempInCelsius) => _wrapper.ReadSetPoint(isTempInCelsius);

        public byte WriteSetpoint(double setPoint) => _wrapper.WriteSetPoint(setPoint);

        public double ReadCabAmbient(bool isTempInCelsius) => _wrapper.ReadCabinAmbient(isTempInCelsius);

        public Tuple<string, string, string> ReadRunStopSwitchOrderedFan() => _wrapper.ReadRunStopSwitchOrderedFan();

        public string ReadFanSpeed() => _wrapper.ReadFanSpeed();

        public string ReadEngineHours() => _wrapper.ReadEngineHours();

        public RunMode ReadRunMode() => _wrapper.ReadRunMode();

        public bool ReadFFHInstalled() => _wrapper.ReadFFHInstalled();

        public void WriteFFHInstalled(bool isInstalled) => _wrapper.WriteFFHInstalled(isInstalled);

        public bool ReadTractorEngineBlockInstalled() => _wrapper.ReadTractorEngineBlockInstalled();

        public void WriteTractorEngineBlockInstalled(bool isInstalled) => _wrapper.WriteTractorEngineBlockInstalled(isInstalled);

        /// <summary>
        /// The hour meters with their controller values, in minutes, also split into hours and
        /// minutes.
        /// </summary>
        public ObservableCollection<Parameter> ReadHourMeters()
        {
            var hourMeters = new ObservableCollection<Parameter>(DefaultVELNOLORModelsInfo.GetHourMeterParameters());
            foreach (Parameter hourMeter in hourMeters)
            {
                string value = _wrapper.ReadHourMeterValue(hourMeter.Name);
                if (int.TryParse(value, out int minutes))
                {
                    hourMeter.Value = value;
                    hourMeter.HourValue = (minutes / 60).ToString();
                    hourMeter.MinuteValue = (minutes % 60).ToString();
                }
            }
            return hourMeters;
        }

        public void SetHourMeters(ObservableCollection<Parameter> hourMeters)
        {
            foreach (Parameter hourMeter in hourMeters)
            {
                _wrapper.SetHourMeterValue(hourMeter.Name, hourMeter.Value);
            }
        }

        /// <summary>
        /// Fills in the Value of each parameter the controller answers for.
        /// </summary>
        public void GetConfig_FunctionalParamValuesFromController(IList<Parameter> parameters)
        {
            Fill(parameters, _wrapper.ReadConfig_FunctionalParameters(parameters.Select(p => p.Name).ToList()));
        }

        public void SetConfig_FunctionalParamValuesToController(Dictionary<string, string> parameters) => _wrapper.WriteConfig_FunctionalParameters(parameters);

        /// <summary>
        /// Fills in the Value of each monitor parameter the controller answers for.
        /// </summary>
        public void GetAnalog_DigitalParamValuesFromController(IEnumerable<Parameter> parameters)
        {
            List<Parameter> list = parameters.ToList();
            Fill(list, _wrapper.ReadAnalog_DigitaParameters(list.Select(p => p.Name).ToList()));
        }

        private static void Fill(IEnumerable<Parameter> parameters, Dictionary<string, string> values)
        {
            foreach (Parameter parameter in parameters)
            {
                if (values.TryGetValue(parameter.Name, out string value))
                {
                    parameter.Value = value;
                }
            }
        }
    }
}
