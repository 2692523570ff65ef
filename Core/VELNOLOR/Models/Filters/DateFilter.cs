using System;

namespace VELNOLOR.Models.Filters
{
    public enum DateFilterType
    {
        DateRange
    }

    /// <summary>
    /// The time range a report view shows; both ends are inclusive.
    /// </summary>
    public class DateFilter
    {
        public DateTime FromDate { get; private set; }

        public DateTime ToDate { get; private set; }

        public DateFilterType FilterType { get; private set; }

        public void SetDateFilter(DateTime fromDate, DateTime toDate, DateFilterType filterType)
        {
            FromDate = fromDate;
            ToDate = toDate;
            FilterType = filterType;
        }
    }
}
