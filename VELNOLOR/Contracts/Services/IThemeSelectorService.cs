/*
 * Contract for storing, reading and applying the chosen application theme.
 */
using VELNOLOR.Models;

namespace VELNOLOR.Contracts.Services
{
    public interface IThemeSelectorService
    {
        void InitializeTheme();

        void SetTheme(AppTheme theme);

        AppTheme GetCurrentTheme();
    }
}
