using System.Windows;
using System.Windows.Controls;

namespace VELNOLOR.Styles
{
    /// <summary>
    /// The one dialog window of the reports (acronym list, export prompt, configuration at a
    /// record): ShowDialog shows a control as its content until CloseDialog or the user closes
    /// it. A closed window cannot be shown again, so Instance then gives a new one.
    /// </summary>
    public class DialogWindow : Window
    {
        private static DialogWindow _instance;

        public static DialogWindow Instance => _instance ?? (_instance = new DialogWindow());

        private DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Closed += (sender, e) =>
            {
                Content = null;
                if (_instance == this)
                {
                    _instance = null;
                }
            };
        }

        public void SetWindowStyle(WindowStyle windowStyle)
        {
            WindowStyle = windowStyle;
        }

        public bool? ShowDialog(UserControl content)
        {
            Content = content;
            return ShowDialog();
        }

        public void CloseDialog()
        {
            Close();
        }
    }
}
