namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// Which check box column of a Monitor grid a select-all box sets.
    /// </summary>
    public enum MonitorCheckBoxType
    {
        Record,
        Custom
    }
}
