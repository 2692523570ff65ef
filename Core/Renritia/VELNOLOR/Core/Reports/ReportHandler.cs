/*
 * Gives callers one entry point for report data from a single file. It creates either the ADX or
 * the AAX parser according to the constructor flag and exposes that parser's results. The
 * properties use null-conditional access, so those belonging to the parser that was not created
 * return null. The Get methods run a parse only when no rows are cached yet.
 */
using System.Collections.Generic;
using Renritia.Common.Reports;

namespace Renritia.VELNOLOR.Core.Reports
{
    public class ReportHandler
    {
        public string CurrentFilePath { get; private set; }

        public ADXFileInfo CurrentADXFileInfo => mADXFileDataParser?.CurrentADXFileInfo;

        public List<System.DateTime> AllDateTimesList => mADXFileDataParser?.AllDateTimesList;

        public List<ReportDataModel> ParsedADXRecords => mADXFileDataParser?.ParsedADXRecords;

        public List<ReportDataModel> ParsedAAXRecords => mAAXFileDataParser?.ParsedAAXRecords;

        public List<byte> EnabledEventIds => mADXFileDataParser?.EnabledEvents;

        public List<byte> EnabledSensorIds => mADXFileDataParser?.EnabledSensors;

        public List<short> AlarmsApplicableForTheReport => mADXFileDataParser?.AlarmsApplicableForTheReport;

        private ADXFileDataParser mADXFileDataParser;
        private AAXFileDataParser mAAXFileDataParser;

        /// <summary>
        /// Only one of the two parsers is created per instance, and its stream loads the file
        /// immediately.
        /// </summary>
        public ReportHandler(string filePath, bool isAdxFile)
        {
            CurrentFilePath = filePath;
            if (isAdxFile)
            {
                if (mADXFileDataParser != null)
                {
                    mADXFileDataParser.Dispose();
                    mADXFileDataParser = null;
                }
                mADXFileDataParser = new ADXFileDataParser(filePath);
            }
            else
            {
                if (mAAXFileDataParser != null)
                {
                    mAAXFileDataParser.Dispose();
                    mAAXFileDataParser = null;
                }
                mAAXFileDataParser = new AAXFileDataParser(filePath);
            }
        }

        /// <summary>
        /// Disposes only the ADX parser; for an AAX handler this does nothing.
        /// </summary>
        public void Dispose()
        {
            mADXFileDataParser?.Dispose();
        }

        /// <summary>
        /// Valid only for an instance built with isAdxFile true; otherwise the parser field is null
        /// and this throws NullReferenceException.
        /// </summary>
        public ADXFileInfo GetADXFileInfo()
        {
            return mADXFileDataParser.GetADXFileInfo();
        }

        public List<ReportDataModel> GetADXFileParsedData()
        {
            // A non-empty earlier result is reused without reparsing; a null or empty one causes
            // another parse.
            if (ParsedADXRecords?.Count > 0)
            {
                return ParsedADXRecords;
            }
            return mADXFileDataParser.GetADXFileParsedData();
        }

        public List<ReportDataModel> GetAAXFileParsedData()
        {
            if (ParsedAAXRecords?.Count > 0)
            {
                return ParsedAAXRecords;
            }

            return mAAXFileDataParser.GetAAXFileParsedData();
        }
    }
}
