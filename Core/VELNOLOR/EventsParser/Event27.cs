/*
 * Returns an empty list for every record, so this event adds nothing to the report.
 */
using System.Collections.Generic;
using Renritia.Common;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    public class Event27
    {
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            return new List<ReportDataModel>();

        }
    }
}
