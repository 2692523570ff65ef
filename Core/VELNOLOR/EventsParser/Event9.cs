/*
 * Turns a software-revision record into report rows. The first data byte is an entry count, and
 * each entry is a node ID byte followed by architecture, version and build bytes. Each known node
 * ID, looked up in the shared node table, becomes one row named after the node, with the three
 * bytes joined by dots; unknown IDs are stepped over.
 */
using System.Collections.Generic;
using Renritia.Common.Reports;

namespace VELNOLOR.EventsParser
{
    class Event9
    {

        public static List<ReportDataModel> ParseEvent(ADXDataRecordInfo rawDataRecord)
        {
            List<ReportDataModel> reportDataList = new List<ReportDataModel>();

            // Read cursor into RecordData. An empty array yields an empty list.
            byte i = 0;
            if(rawDataRecord.RecordData.Length <= i )
            {
                return reportDataList;
            }
            var eventDataCount = rawDataRecord.RecordData[i];
            i++;
            // A count of 0xFF means no entries and also returns an empty list.
            if (eventDataCount == 0xFF)
            {
                return reportDataList;
            }
            var nodeIdDictionary= SharedReportData.GetNodeIdDictionary();
            // Example: the bytes 01 20 02 05 11 give one entry for node 0x20, producing "CCU Main
            // Software Revision" with the value "2.5.17".
            for (int j = 0; j < eventDataCount; j++)
            {
                // Once the data runs out, the remaining iterations read nothing, so a truncated
                // record yields rows only for its complete entries.
                if (rawDataRecord.RecordData.Length > i)
                {
                    byte softwareNodeID = rawDataRecord.RecordData[i]; i++;

                    if (nodeIdDictionary.ContainsKey(softwareNodeID))
                    {
                        string nodeName = nodeIdDictionary[softwareNodeID];
                        string architecture;
                        string version;
                        string build;
                        if (rawDataRecord.RecordData.Length > i)
                        {
                            architecture = rawDataRecord.RecordData[i].ToString();
                            i++;
                            if (rawDataRecord.RecordData.Length > i)
                            {
                                version = rawDataRecord.RecordData[i].ToString();
                                i++;
                                if (rawDataRecord.RecordData.Length > i)
                                {
                                    build = rawDataRecord.RecordData[i].ToString();
                                    i++;

                                    var reportData = ADXUtilities.GetReportModelInstance(rawDataRecord);
                                    reportData.DataContent = nodeName + " Software Revision";
                                    // Only the first row added is tagged as the header.
                                    if (reportDataList.Count == 0)
                                    {
                                        reportData.RecordCategory = DataTypeEnum.DataHeader;
                                    }
                                    reportData.ValueContent = architecture + "." + version + "." + build;

                                    reportDataList.Add(reportData);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Step over the unknown node's three revision bytes so that the next entry
                        // stays aligned.
                        i += 3;
                    }
                }
            }
            return reportDataList;
        }
    }
}
