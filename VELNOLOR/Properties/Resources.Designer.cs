namespace VELNOLOR.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx (page titles, menu labels, button captions).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("VELNOLOR.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string AppDisplayName => ResourceManager.GetString("AppDisplayName", Culture);

        public static string AboutUsPageTitle => ResourceManager.GetString("AboutUsPageTitle", Culture);

        public static string ConfigurationsPageTitle_Online => ResourceManager.GetString("ConfigurationsPageTitle_Online", Culture);

        public static string DashboardPageTitle => ResourceManager.GetString("DashboardPageTitle", Culture);

        public static string DataDownloadPageTitle => ResourceManager.GetString("DataDownloadPageTitle", Culture);

        public static string DetailsPageTitle => ResourceManager.GetString("DetailsPageTitle", Culture);

        public static string MainPageTitle => ResourceManager.GetString("MainPageTitle", Culture);

        public static string MasterDetailPageTitle => ResourceManager.GetString("MasterDetailPageTitle", Culture);

        public static string MonitorPageTitle => ResourceManager.GetString("MonitorPageTitle", Culture);

        public static string Reports_Title => ResourceManager.GetString("Reports_Title", Culture);

        public static string SettingsPageTitle => ResourceManager.GetString("SettingsPageTitle", Culture);

        public static string USBOperation_Title => ResourceManager.GetString("USBOperation_Title", Culture);

        public static string VELNOLORControllerSetupPageTitle => ResourceManager.GetString("VELNOLORControllerSetupPageTitle", Culture);

        public static string VELNOLORControllerStatusPageTitle => ResourceManager.GetString("VELNOLORControllerStatusPageTitle", Culture);

        public static string ShellAboutUsPage => ResourceManager.GetString("ShellAboutUsPage", Culture);

        public static string ShellConfigurationsPage => ResourceManager.GetString("ShellConfigurationsPage", Culture);

        public static string ShellMainPage => ResourceManager.GetString("ShellMainPage", Culture);

        public static string ShellMonitorPage => ResourceManager.GetString("ShellMonitorPage", Culture);

        public static string ShellSettingsPage => ResourceManager.GetString("ShellSettingsPage", Culture);

        public static string ShellVELNOLORControllerSetupPage => ResourceManager.GetString("ShellVELNOLORControllerSetupPage", Culture);

        public static string ShellVELNOLORControllerStatusPage => ResourceManager.GetString("ShellVELNOLORControllerStatusPage", Culture);

        public static string Button_Graph_Start => ResourceManager.GetString("Button_Graph_Start", Culture);

        public static string Button_Graph_Stop => ResourceManager.GetString("Button_Graph_Stop", Culture);

        public static string Button_Open => ResourceManager.GetString("Button_Open", Culture);

        public static string Button_Record_Pause => ResourceManager.GetString("Button_Record_Pause", Culture);

        public static string Button_Record_Resume => ResourceManager.GetString("Button_Record_Resume", Culture);

        public static string Button_Record_Start => ResourceManager.GetString("Button_Record_Start", Culture);

        public static string Button_Record_Stop => ResourceManager.GetString("Button_Record_Stop", Culture);

        public static string Button_Save => ResourceManager.GetString("Button_Save", Culture);
    }
}
