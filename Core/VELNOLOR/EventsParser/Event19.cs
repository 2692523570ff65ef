/*
 * Reports a recorder clock change as one event row. The first four bytes of the record are read as
 * an unsigned count of seconds, converted to a date by ADXUtilities.ManagedDateTimeConvertor, and
 * appended after the communication source. Records shorter than four bytes give an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    class Event19
    {
        /// <summary>
        /// Parse the data
        /// </summary>
        /// <param name="rawDataRecord"></param>
        /// <returns></returns>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> dataCollector = new List<ReportDataModel>();
            ReportDataModel dataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.None);
            dataModel.RecordCategory = DataTypeEnum.EventsData;
            if (rawDataRecord.RecordData.Length < 4)
            {
                return dataCollector;  //for safe side
            }
            byte[] parsedBytes = new byte[4];
            Array.Copy(rawDataRecord.RecordData, 0, parsedBytes, 0, 4);
            // BitConverter reads the four bytes in the platform's byte order.
            uint secondsSince2009 = BitConverter.ToUInt32(parsedBytes, 0);


            string eventOutput = "Recorder Date/Time Changed";
            string eventOutput2 = string.Empty;
            string commSourceString = string.Empty;
            if(rawDataRecord.CommSource > 0 && SharedReportData.GetCommSources().ContainsKey(rawDataRecord.CommSource))
            {
                commSourceString = " " + SharedReportData.GetCommSources()[rawDataRecord.CommSource];
            }
            string dateTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.UniversalSortableDateTimePattern;
            // If the conversion or formatting throws, the " from ..." part stays empty, but the
            // row is still added with the base text and the source.
            try
            {
                eventOutput2 = " from " + ADXUtilities.ManagedDateTimeConvertor(secondsSince2009).ToString(dateTimePattern);
            }
            catch (Exception)
            {
            }
            // The text is "Recorder Date/Time Changed", then the source suffix if any, then " from
            // " and the formatted time.
            dataModel.DataContent = eventOutput + commSourceString + eventOutput2; 

            dataCollector.Add(dataModel);
            return dataCollector;
        }    
    }
}
