using System;

namespace Renritia.Common.Reports
{
    /// <summary>
    /// One report row decoded from a recorder record: an event line, an event detail or a sensor
    /// sample.
    /// </summary>
    public class ReportDataModel
    {
        /// <summary>
        /// The record's event id (field id), or the sensor id for sensor samples.
        /// </summary>
        public int ID { get; set; }

        public DateTime ActualDateTime { get; set; }

        /// <summary>
        /// ActualDateTime as "HH:mm".
        /// </summary>
        public string TimeStampAsString { get; set; }

        public ParameterUnitType ParameterUnitValueType { get; set; }

        public DataTypeEnum RecordCategory { get; set; }

        /// <summary>
        /// The row's label (event or parameter name).
        /// </summary>
        public string DataContent { get; set; }

        /// <summary>
        /// The row's value as shown.
        /// </summary>
        public string ValueContent { get; set; }

        /// <summary>
        /// The unit shown after the value, e.g. " °C".
        /// </summary>
        public string UnitContent { get; set; }

        /// <summary>
        /// The raw code behind ValueContent.
        /// </summary>
        public string Value { get; set; }

        public double SensorValue { get; set; }

        public IODumpType IODump { get; set; }

        public short AlarmNumber { get; set; }

        public string AlarmID { get; set; }
    }
}
