/*
 * Holds one plotted temperature sample with its time, event text and unit type; TrackBallInfo
 * joins Acronym and value, e.g. "T1: 21.5".
 */
using System;

namespace VELNOLOR.ViewModels
{
	#region Classes
	public class GraphViewData
	{
		public int Id { get; set; }
		public double TempValue { get; set; }
		public DateTime Time { get; set; }
        public string EventInfo { get; set; }

		public string Acronym { get; set; }
		public string TrackBallInfo { get
		{
			return Acronym + ": " + TempValue.ToString();
		} }

		public Renritia.Common.ParameterUnitType ParameterUnitType { get; set; }
	}
	#endregion Classes
}
