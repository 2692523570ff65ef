using System;
using System.Windows.Controls;

namespace VELNOLOR.Contracts.Services
{
    public interface INavigationService
    {
        /// <summary>
        /// Raised after each navigation with the full name of the target view model.
        /// </summary>
        event EventHandler<string> Navigated;

        bool CanGoBack { get; }

        /// <summary>
        /// True while the controller setup page is the current page.
        /// </summary>
        bool IsInSetupPage { get; }

        void Initialize(Frame shellFrame);

        bool NavigateTo(string pageKey, object parameter = null, bool clearNavigation = false);

        void GoBack();
    }
}
