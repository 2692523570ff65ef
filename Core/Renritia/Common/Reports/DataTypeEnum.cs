namespace Renritia.Common.Reports
{
    /// <summary>
    /// Members are numbered implicitly from 0, so their order fixes each kind's numeric value.
    /// </summary>
    public enum DataTypeEnum
    {
        Event,
        EventDataRecord,
        Sensor,
        SensorDataRecord,
        USBInfo,
        Config,

        // The same kinds under the names the other parts use.
        Events = Event, EventsData = Event, TextData = Event, DataHeader = Event,
        SensorData = Sensor, DI = Sensor, Data = Sensor, DATA = Sensor
    };
}
