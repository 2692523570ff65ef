/*
 * Theme choices; by declaration order Default is 0, Light 1, Dark 2.
 */
namespace VELNOLOR.Models
{
    public enum AppTheme
    {
        Default,
        Light,
        Dark
    }
}
