/*
 * Decodes a packed list of sensor readings into one SensorData row per recognised sensor. The
 * record is read in three-byte groups: a sensor id, then a two-byte value that
 * ADXUtilities.Get2ByteFloat converts. The id is matched against VELNOLORSensors.Sensors by Index
 * to get the field name and unit. Values at or beyond ±1024 are shown as out-of-range text, while
 * SensorValue keeps the number.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event254
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();

            var velnolorSensorsInfo = VELNOLORSensors.Sensors;
            RecordDataParam VELNOLORSensorRecord;

            byte sensorId;
            byte[] sensorData;
            float sensorValue;
            ReportDataModel dataModel = null;
            string valueContent = string.Empty;

            // Only whole groups are read, and trailing bytes are ignored. For example, an 8-byte
            // record gives groups at offsets 0 and 3 and drops the last two bytes.
            for (int i = 0; i + 3 <= rawDataRecord.RecordData.Length; i = i + 3)
            {
                sensorId = rawDataRecord.RecordData[i];
                sensorData = new byte[2] { rawDataRecord.RecordData[i + 1], rawDataRecord.RecordData[i + 2] };
                // Ids that are not in VELNOLORSensors.Sensors, or that are marked SkipParam, produce no
                // row.
                VELNOLORSensorRecord = velnolorSensorsInfo.Find(x => x.Index == sensorId);


                if (VELNOLORSensorRecord != null && VELNOLORSensorRecord.SkipParam == false)
                {
                    sensorValue = ADXUtilities.Get2ByteFloat(sensorData);
                    dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, VELNOLORSensorRecord.ParameterUnitType);
                  
                    // The sensor's Index is copied to ID. When several entries share an index,
                    // Find returns the first one.
                    dataModel.ID = VELNOLORSensorRecord.Index;
                    dataModel.RecordCategory = DataTypeEnum.SensorData;
                    dataModel.DataContent = VELNOLORSensorRecord.FieldName;
                    dataModel.SensorValue = sensorValue;

                    ////Input out of range
                    if (sensorValue >= 1024.0f)
                    {
                        valueContent = "Out of Range High";
                    }
                    else if (sensorValue <= -1024.0f)
                    {
                        valueContent = "Out of Range Low";
                    }
                    else
                    {
                        valueContent = string.Format(Utilities.culture, "{0:0.0}", sensorValue);
                    }
                    dataModel.ValueContent = valueContent;
                    dataCollector.Add(dataModel);
                }
            }
            return dataCollector;
        }
    }
}
