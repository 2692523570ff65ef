/*
 * Contract for opening a web address outside the program.
 */
namespace VELNOLOR.Contracts.Services
{
    public interface ISystemService
    {
        void OpenInWebBrowser(string url);
    }
}
