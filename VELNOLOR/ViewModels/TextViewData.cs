/*
 * Mutable data holder with only auto-properties and no logic: string fields, a DataTypeEnum
 * category and a separate DateTime.
 */
using System;
using Renritia.Common.Reports;

namespace VELNOLOR.ViewModels
{
    public class TextViewData
    {
        public string Time { get; set; }

        public string Id { get; set; }

        public string Record { get; set; }

        public string SubRecord { get; set; }

        public string Value { get; set; }

        public string DataContent { get; set; }

        public DataTypeEnum RecordCategory { get; set; }

        /// <summary>
        /// Nothing keeps this in step with the string Time, so callers must set each one
        /// themselves.
        /// </summary>
        public DateTime RecordDateTime { get; set; }
    }
}
