using System;
using System.Windows;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Models;

namespace VELNOLOR.Services
{
    /// <summary>
    /// Keeps the chosen theme in the application properties, which PersistAndRestoreService saves
    /// on exit and restores at start.
    /// </summary>
    public class ThemeSelectorService : IThemeSelectorService
    {
        private const string ThemeKey = "Theme";

        public void InitializeTheme()
        {
            SetTheme(GetCurrentTheme());
        }

        public void SetTheme(AppTheme theme)
        {
            Application.Current.Properties[ThemeKey] = theme.ToString();
        }

        public AppTheme GetCurrentTheme()
        {
            var themeName = Application.Current.Properties[ThemeKey]?.ToString();
            return Enum.TryParse(themeName, out AppTheme theme) ? theme : AppTheme.Default;
        }
    }
}
