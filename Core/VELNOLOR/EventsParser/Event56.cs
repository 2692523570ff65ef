using System.Collections.Generic;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;
using Renritia.Common;
using System.Linq;

namespace VELNOLOR.EventsParser
{
    /// <summary>
    /// This event indicates the configurations have been changed/ loaded from a saved location.
    /// It has no other meta data.
    /// </summary>
    class Event56
    {
        /// <summary>
        /// Reads no bytes from RecordData. It always returns a single entry holding the event 56
        /// description.
        /// </summary>
        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> lstParsedData = new List<ReportDataModel>();
            ReportDataModel reportDataModel = ADXUtilities.GetReportModelInstance(rawDataRecord, ParameterUnitType.Undef);
            reportDataModel.RecordCategory = DataTypeEnum.TextData;
            reportDataModel.DataContent = ReportEvents.GetVELNOLOREventsList[56];
            lstParsedData.Add(reportDataModel);

            return lstParsedData;
        }
    }
}
