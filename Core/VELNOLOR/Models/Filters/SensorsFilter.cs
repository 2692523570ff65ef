using System.Collections.Generic;
using System.Linq;
using Renritia.Common;
using VELNOLOR.EventsParser;

namespace VELNOLOR.Models.Filters
{
    /// <summary>
    /// The report's sensor filter: the recorder's sensor channels (VELNOLORSensors, without the
    /// skipped ones) with their acronyms from the AAX analog input table, graph colours from
    /// ReportFilters.txt and the user's saved selection. Built once, on first use.
    /// </summary>
    public class SensorsFilter
    {
        private const string SelectionFileName = "SensorsFilter.txt";

        private static readonly object mLock = new object();
        private static SensorsFilter mInstance;

        private readonly List<SensorInfoXML> mSensors = new List<SensorInfoXML>();

        /// <summary>
        /// Series hidden from the graphs through their legend, by acronym; not saved.
        /// </summary>
        private readonly HashSet<string> mHiddenSeries = new HashSet<string>();

        public static SensorsFilter INSTANCE
        {
            get
            {
                lock (mLock)
                {
                    return mInstance ?? (mInstance = new SensorsFilter());
                }
            }
        }

        public IEnumerable<SensorInfoXML> SensorsList => mSensors;

        private SensorsFilter()
        {
            var fileSensors = ReportFiltersFile.Read("S").ToDictionary(f => int.Parse(f[1]));
            var saved = ReportFiltersFile.LoadSelections(SelectionFileName);

            foreach (var sensor in VELNOLORSensors.Sensors.Where(s => !s.SkipParam))
            {
                var info = new SensorInfoXML
                {
                    Number = sensor.Index,
                    Name = sensor.FieldName,
                    Acronym = SystemConfigReportData.AAXDataParams.Find(p => p.IODump == IODumpType.AnalogInputType && p.ParamBitEnumValue == sensor.Index)?.Abbrevation,
                    SensorType = GetSensorType(sensor.ParameterUnitType)
                };

                // S;number;red;green;blue[;type for a channel whose table unit is none]
                if (fileSensors.TryGetValue(sensor.Index, out string[] fields))
                {
                    info.Red = byte.Parse(fields[2]);
                    info.Green = byte.Parse(fields[3]);
                    info.Blue = byte.Parse(fields[4]);
                    if (info.SensorType == "Other" && fields.Length > 5)
                        info.SensorType = fields[5];
                }

                if (saved.TryGetValue(info.Number, out bool selected))
                    info.Selected = selected;

                mSensors.Add(info);
            }
        }

        private static string GetSensorType(ParameterUnitType unitType)
        {
            if (unitType == ParameterUnitType.Temperature)
                return "Temperature";
            if (unitType == ParameterUnitType.Pressure)
                return "Pressure";
            if (unitType == ParameterUnitType.Voltage)
                return "Voltage";
            if (unitType == ParameterUnitType.Frequency)
                return "Frequency";
            return "Other";
        }

        public SensorInfoXML GetSensorInfo(int number)
        {
            return mSensors.Find(x => x.Number == number);
        }

        /// <summary>
        /// A reading is matched to its sensor by channel and name, so config rows that share an id
        /// with a channel pass; rows of no sensor are always shown.
        /// </summary>
        public bool IsSensorSelected(string dataContent, int id)
        {
            var sensor = mSensors.Find(x => x.Number == id && x.Name == dataContent);
            return sensor == null || sensor.Selected;
        }

        /// <summary>
        /// Selects or clears the sensor of that name (the filter list shows sensors by name).
        /// </summary>
        public void UpdateSensor(string description, bool isSelected)
        {
            var sensor = mSensors.Find(x => x.Name == description);
            if (sensor != null)
                sensor.Selected = isSelected;
        }

        public void SaveFilterSensors()
        {
            ReportFiltersFile.SaveSelections(SelectionFileName, mSensors.Select(s => new KeyValuePair<int, bool>(s.Number, s.Selected)));
        }

        public bool GetSensorSeriesVisibility(string acronym)
        {
            lock (mHiddenSeries)
            {
                return !mHiddenSeries.Contains(acronym);
            }
        }

        public void SetSensorSeriesVisibility(string acronym, bool isVisible)
        {
            lock (mHiddenSeries)
            {
                if (isVisible)
                    mHiddenSeries.Remove(acronym);
                else
                    mHiddenSeries.Add(acronym);
            }
        }
    }
}
