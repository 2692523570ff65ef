/*
 * One demo-mode status sample, read from a file queue and copied into the controller status
 * display.
 */
namespace VELNOLOR.ViewModels
{
    public class DemoStatusSettings
    {
        public double CabinAmbient { get; set; }
        public double SetPoint { get; set; }

        public int FanSpeed { get; set; }

        public string ControlMode { get; set; }

        public string Text { get; set; }
    }
}
