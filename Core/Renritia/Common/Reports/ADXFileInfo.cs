/*
 * Holds the header values of one .ADX file as a fixed record: the constructor takes all eight
 * values at once, and each get-only property returns what it was given.
 */
using System;

namespace Renritia.Common.Reports
{
    /// <summary>
    /// The text header of an .ADX file: file identity and extraction details.
    /// </summary>
    public class ADXFileInfo
    {
        /// <summary>
        /// Copies each argument into its property without checks, so null or empty strings stay as
        /// passed, and nothing can change them afterward.
        /// </summary>
        public ADXFileInfo(string fileName, DateTime extractionDate, string extractionMethod, string softwareRevision,
            string microSerialNumber, string trailerID, string unitSerialNumber, string modelNumber)
        {
            FileName = fileName;
            ExtractionDate = extractionDate;
            ExtractionMethod = extractionMethod;
            SoftwareRevision = softwareRevision;
            MicroSerialNumber = microSerialNumber;
            TrailerID = trailerID;
            UnitSerialNumber = unitSerialNumber;
            ModelNumber = modelNumber;
        }

        public string FileName { get; }

        public DateTime ExtractionDate { get; }

        public string ExtractionMethod { get; }

        public string SoftwareRevision { get; }

        public string MicroSerialNumber { get; }

        /// <summary>
        /// The "Tractor ID" header line.
        /// </summary>
        public string TrailerID { get; }

        public string UnitSerialNumber { get; }

        public string ModelNumber { get; }
    }
}
