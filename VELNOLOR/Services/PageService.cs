/*
 * Turns a view model name into its page type using string rules, then takes that page from the
 * container. Both methods throw instead of returning null.
 */
using System;
using System.Windows.Controls;

using VELNOLOR.Contracts.Services;

namespace VELNOLOR.Services
{
    /// <summary>
    /// Finds the page of a view model by name ("VELNOLOR.ViewModels.XViewModel" has the page
    /// "VELNOLOR.Views.XPage") and takes the page, with its view model, from the DI container,
    /// where App registers both.
    /// </summary>
    public class PageService : IPageService
    {
        private const string ViewModelsNamespace = "VELNOLOR.ViewModels.";
        private const string ViewModelSuffix = "ViewModel";
        private const string ViewsNamespace = "VELNOLOR.Views.";
        private const string PageSuffix = "Page";

        private readonly IServiceProvider _serviceProvider;

        public PageService(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public Type GetPageType(string key)
        {
            Type pageType = null;
            if (key != null && key.StartsWith(ViewModelsNamespace) && key.EndsWith(ViewModelSuffix))
            {
                // Example: "VELNOLOR.ViewModels.DashboardViewModel" has 38 characters;
                // Substring(20, 38-20-9) gives "Dashboard", so the type looked up is
                // "VELNOLOR.Views.DashboardPage".
                string name = key.Substring(ViewModelsNamespace.Length, key.Length - ViewModelsNamespace.Length - ViewModelSuffix.Length);
                pageType = typeof(PageService).Assembly.GetType(ViewsNamespace + name + PageSuffix);
            }

            // A null key, a name that breaks the pattern, or a found type that is not a Page all
            // end here with an ArgumentException.
            if (pageType == null || !typeof(Page).IsAssignableFrom(pageType))
            {
                throw new ArgumentException($"Page not found: {key}.");
            }

            return pageType;
        }

        public Page GetPage(string key)
        {
            var pageType = GetPageType(key);
            // GetPageType's exceptions pass through; a type it finds that the container cannot
            // supply raises InvalidOperationException instead.
            return _serviceProvider.GetService(pageType) as Page
                ?? throw new InvalidOperationException($"Page not registered: {pageType.FullName}.");
        }
    }
}
