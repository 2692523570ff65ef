namespace VELNOLOR.Models.Filters
{
    /// <summary>
    /// A recorder sensor channel as the report filters show it. Number is the channel (the
    /// ReportDataModel ID of its readings); SensorType is "Temperature", "Pressure", "Voltage",
    /// "Frequency" or "Other"; Red, Green and Blue are its graph colour.
    /// </summary>
    public class SensorInfoXML
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public string Acronym { get; set; }

        public string SensorType { get; set; }

        public byte Red { get; set; }

        public byte Green { get; set; }

        public byte Blue { get; set; }

        public bool Selected { get; set; } = true;
    }

    /// <summary>
    /// A recorder event as the report filters show it; ID is the event's field id.
    /// </summary>
    public class EventInfoXML
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Acronym { get; set; }

        public bool Selected { get; set; } = true;
    }
}
