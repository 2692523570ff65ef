/*
 * Turns an event-71 record into a header row plus optional rows for pretrip type (byte 0) and
 * reason (byte 1). Both codes are looked up in static tables that Initialize fills on first use.
 * ParseEvent calls Initialize before any lookup, so the tables always exist. An unknown code or a
 * missing byte simply adds no row, while the header row is returned in every case.
 */
using System;
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.EventsParser
{
    class Event71
    {
        /// <summary>
        /// Shared across all calls and built lazily by Initialize rather than at type load.
        /// </summary>
        private static Dictionary<byte, string> preTripTypes;
        private static Dictionary<byte, string> preTripReason;

        /// <summary>
        /// A table is rebuilt only when it is null or empty, so later calls reuse it. The reason
        /// table has no entry for 0, so a reason byte of 0 adds no row.
        /// </summary>
        private static void Initialize()
        {
            if (preTripTypes == null || preTripTypes.Count <= 0)
            {
                preTripTypes = new Dictionary<byte, string>(4)
                {
                    { 0,"Short Pretrip" },
                    { 1,"Long Pretrip" },
                    { 2,"STANDARD PRETRIP WITH EES" },
                    { 3,"EES ONLY PRETRIP" },
                };
            }

            if (preTripReason == null || preTripReason.Count <= 0)
            {
                preTripReason = new Dictionary<byte, string>
                {
                    {1,"SHUTDOWN ALARM" } ,
                    {2,"SYSTEM OFF" },
                    {3,"DEFROST" },
                    {4,"START IN PROGRESS" },
                    {5,"CONFIG MODE" },
                    {6,"PRETRIP IN PROGRESS" },
                    {7,"PRETRIP NOT SUPPORTED" },
                    {8,"DPF NOT INSTALLED" },
                    {9,"DPF REGEN IN PROCESS" },

                };
            }
        }

        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            Initialize();
            List<ReportDataModel> reportDataModels = new List<ReportDataModel>();
            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
            reportDataModel.RecordCategory = DataTypeEnum.Events;
            reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[71];
            reportDataModels.Add(reportDataModel);

            // With empty data only the header row is returned.
            if (rawDataRecord.RecordData.Length == 0)
            {
                return reportDataModels;
            }

            if (preTripTypes.ContainsKey(rawDataRecord.RecordData[0]))
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                // The decoded text is appended to DataContent and ValueContent is left unset,
                // unlike the label/value split used in Event7.
                reportDataModel.DataContent = "Type of Pretrip: " + preTripTypes[rawDataRecord.RecordData[0]];
                reportDataModels.Add(reportDataModel);
            }

            // The length check must precede the index, because a one-byte record is valid and has
            // no reason byte.
            if (rawDataRecord.RecordData.Length > 1 && preTripReason.ContainsKey(rawDataRecord.RecordData[1]))
            {
                reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undefined);
                reportDataModel.DataContent = "Reason: " + preTripReason[rawDataRecord.RecordData[1]];
                reportDataModels.Add(reportDataModel);
            }

            return reportDataModels;
        }

    }

}
