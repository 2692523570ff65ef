using System.Diagnostics;

using VELNOLOR.Contracts.Services;

namespace VELNOLOR.Services
{
    public class SystemService : ISystemService
    {
        public void OpenInWebBrowser(string url)
        {
            // The shell opens the URL with the default browser.
            var info = new ProcessStartInfo(url)
            {
                UseShellExecute = true
            };
            Process.Start(info);
        }
    }
}
