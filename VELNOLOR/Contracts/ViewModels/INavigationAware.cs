namespace VELNOLOR.Contracts.ViewModels
{
    /// <summary>
    /// A view model that wants to know when its page is navigated to (with the navigation
    /// parameter) and from.
    /// </summary>
    public interface INavigationAware
    {
        void OnNavigatedTo(object parameter);

        void OnNavigatedFrom();
    }
}
