/*
 * Contract for the main window that hosts the navigation frame.
 */
using System.Windows.Controls;

namespace VELNOLOR.Contracts.Views
{
    public interface IShellWindow
    {
        Frame GetNavigationFrame();

        void ShowWindow();

        void CloseWindow();
    }
}
