/*
 * Navigation happens in two halves. NavigateTo and GoBack start it and tell the view model being
 * left. OnNavigated runs after the frame finishes: it clears history if asked, records the current
 * page and tells the view model reached. Initialize must run before any other member, because they
 * all use _frame. The clear flag passes between the halves in the frame's Tag, and the parameter
 * passes in the navigation's extra data.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Contracts.ViewModels;

using Renritia.Common;

namespace VELNOLOR.Services
{
    /// <summary>
    /// Navigates the shell's frame by view model full name. The page comes from IPageService;
    /// the view model left gets OnNavigatedFrom, the one reached gets OnNavigatedTo with the
    /// parameter, and Navigated is raised with its full name.
    /// </summary>
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Compared with the current view model's full name to set IsInSetupPage, so renaming that
        /// class leaves IsInSetupPage always false.
        /// </summary>
        private const string SetupViewModelName = "VELNOLOR.ViewModels.VELNOLORControllerSetupViewModel";

        private readonly IPageService _pageService;
        private Frame _frame;
        /// <summary>
        /// Parameter of the last successful navigation, used by NavigateTo to skip repeating the
        /// same page with the same parameter.
        /// </summary>
        private object _lastParameterUsed;

        public event EventHandler<string> Navigated;

        public bool CanGoBack => _frame.CanGoBack;

        public bool IsInSetupPage { get; private set; }

        public NavigationService(IPageService pageService)
        {
            _pageService = pageService;
        }

        public void Initialize(Frame shellFrame)
        {
            // Only the first frame is kept, so the Navigated handler is never attached twice.
            if (_frame == null)
            {
                _frame = shellFrame;
                _frame.Navigated += OnNavigated;
            }
        }

        public void GoBack()
        {
            if (_frame.CanGoBack)
            {
                // Read before going back, because afterwards the frame holds the page reached.
                var vmBeforeNavigation = GetDataContext(_frame);
                _frame.GoBack();
                if (vmBeforeNavigation is INavigationAware navigationAware)
                {
                    navigationAware.OnNavigatedFrom();
                }
            }
        }

        /// <summary>
        /// Navigating to the page already shown does nothing unless the parameter is new.
        /// </summary>
        public bool NavigateTo(string pageKey, object parameter = null, bool clearNavigation = false)
        {
            var pageType = _pageService.GetPageType(pageKey);

            // Example: asking for the shown Reports page with null does nothing and returns false,
            // while a different file path compared by Equals navigates again.
            if (_frame.Content?.GetType() != pageType || (parameter != null && !parameter.Equals(_lastParameterUsed)))
            {
                // Set before the page is built: controls of the new page read it in their constructors.
                Utilities.CurrentPage = pageKey;
                // OnNavigated reads this flag later, after the frame finishes navigating.
                _frame.Tag = clearNavigation;
                var vmBeforeNavigation = GetDataContext(_frame);
                // The parameter travels as ExtraData and reaches OnNavigatedTo in OnNavigated.
                var navigated = _frame.Navigate(_pageService.GetPage(pageKey), parameter);
                if (navigated)
                {
                    // Recorded only on success, so a failed attempt can be retried with the same
                    // parameter.
                    _lastParameterUsed = parameter;
                    if (vmBeforeNavigation is INavigationAware navigationAware)
                    {
                        navigationAware.OnNavigatedFrom();
                    }
                }

                return navigated;
            }

            return false;
        }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            if (sender is Frame frame)
            {
                if (frame.Tag is bool clearNavigation && clearNavigation)
                {
                    // Emptying the back stack makes CanGoBack false, so GoBack cannot return to
                    // earlier pages.
                    while (frame.CanGoBack)
                    {
                        frame.RemoveBackEntry();
                    }
                }

                var dataContext = GetDataContext(frame);
                var viewModelName = dataContext?.GetType().FullName;
                // A page without a view model keeps the pageKey set in NavigateTo as
                // Utilities.CurrentPage.
                if (viewModelName != null)
                {
                    Utilities.CurrentPage = viewModelName;
                }
                IsInSetupPage = viewModelName == SetupViewModelName;

                if (dataContext is INavigationAware navigationAware)
                {
                    navigationAware.OnNavigatedTo(e.ExtraData);
                }

                // Raised after OnNavigatedTo; the name is null when the page has no view model.
                Navigated?.Invoke(sender, viewModelName);
            }
        }

        private static object GetDataContext(Frame frame)
            => (frame.Content as System.Windows.FrameworkElement)?.DataContext;
    }
}
