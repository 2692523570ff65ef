/*
 * Plain data record for one graph point: a time span, a date, pressure and temperature readings,
 * and a named parameter with numeric and text values.
 */
using System;

namespace VELNOLOR.ViewModels
{
    public class GraphData
    {
        /// <summary>
        /// Stored separately from Date, and nothing here keeps the two consistent.
        /// </summary>
        public TimeSpan TimeSpan { get; set; }
        public DateTime Date { get; set; }
        public double PressureValue { get; set; } //Pressure Values
        public double TempValue { get; set; } //Temperature Values
        public string ParamName { get; set; } //ParameterName
        public double ParamValue { get; set; } //ParameterValue
        public string ParamText { get; set; } //ParameterText
    }
}
