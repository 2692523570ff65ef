/*
 * Contract that maps a view model name to its page type or instance.
 */
using System;
using System.Windows.Controls;

namespace VELNOLOR.Contracts.Services
{
    public interface IPageService
    {
        Type GetPageType(string key);

        Page GetPage(string key);
    }
}
