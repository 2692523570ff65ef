namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// The Home page tiles (MainViewModel.NavigateCommnad).
    /// </summary>
    public enum ActionType
    {
        Status,
        Monitor,
        Setup,
        Configurations,
        OpenDownloads,
        Reports,
        USBOperations,
        About,
        Dashboard,
        ComponentTest,
        Diagnosis
    }

    /// <summary>
    /// Settings page choice, held as Utilities.glblnAppInDemoMode.
    /// </summary>
    public enum ApplicationMode
    {
        Normal,
        Demo
    }

    /// <summary>
    /// Which check box column of the monitor lists was changed.
    /// </summary>
    public enum MonitorCheckBoxType
    {
        Record,
        Custom
    }

    /// <summary>
    /// Day navigation of the reports.
    /// </summary>
    public enum NavigateEnum
    {
        First,
        Prev,
        Next,
        Last
    }

    /// <summary>
    /// Tab index of the graph view, in the order of GraphViewControl's tabs.
    /// </summary>
    public enum GraphViewTabsEnum
    {
        All,
        Temperature,
        Voltage,
        Pressure
    }

    /// <summary>
    /// Tab index of the text view, in the order of TextViewControl's tabs.
    /// </summary>
    public enum TextViewTabsEnum
    {
        SensorsAndEvents,
        EventsData,
        SensorsData,
        SensorsEventsTabular
    }

    /// <summary>
    /// Source of the time written to the controller clock.
    /// </summary>
    public enum SetDateTimeType
    {
        PCDateTime,
        UserDateTime
    }

    /// <summary>
    /// Win32 ShowWindow nCmdShow value used to bring back a minimized window.
    /// </summary>
    public enum ShowWindowEnum
    {
        Restore = 9
    }
}
