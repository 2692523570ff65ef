namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// Text report tabs, in tab order.
    /// </summary>
    public enum TextViewTabsEnum
    {
        SensorsAndEvents,
        EventsData,
        SensorsData,
        SensorsEventsTabular
    }

    /// <summary>
    /// Graph report tabs, in tab order (GraphViewControl casts the tab index to it).
    /// </summary>
    public enum GraphViewTabsEnum
    {
        All,
        Temperature,
        Voltage,
        Pressure
    }

    /// <summary>
    /// Day navigation steps of the report page.
    /// </summary>
    public enum NavigateEnum
    {
        First,
        Prev,
        Next,
        Last
    }
}
