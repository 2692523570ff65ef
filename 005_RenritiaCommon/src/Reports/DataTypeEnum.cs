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
        SensorDataRecord
    };
}
