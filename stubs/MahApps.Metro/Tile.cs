// Stand-in for MahApps.Metro.Controls.Tile (MahApps.Metro): a button shown as a square tile
// (look: Themes/Generic.xaml); Command and CommandParameter run when it is clicked.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class Tile : Button
    {
        static Tile()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Tile), new FrameworkPropertyMetadata(typeof(Tile)));
        }
    }
}
