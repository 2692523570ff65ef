/*
 * Header view model holding a version label, version text and whether they are shown. The
 * constructor fixes the label text, takes the version from Utilities.WelveViaVersion, and makes
 * the version visible only when Utilities.CurrentPage contains "About". Visibility is decided
 * once, at construction, so a later page change does not update an existing instance. Changes to
 * the properties raise notifications through the base Set helper.
 */
using VELNOLOR.ViewModels;
using System;
using System.Windows;
using System.Windows.Threading;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Helpers;
using VELNOLOR.Properties;
using VELNOLOR.Services;
using VELNOLOR.SimpleChildWindow;

using Renritia.Common;
using Renritia.CANManager.Interfaces;

namespace VELNOLOR.ViewModels
{
    public class VELNOLORHeaderViewModel : _VELNOLORBaseViewModel
    {
        #region Fields

        private readonly IApplicationInfoService _applicationInfoService;
        private string _versionDescription;
        private string _version;
        private Visibility _versionVisibility;

        #endregion Fields

        public VELNOLORHeaderViewModel()
            :base("")
        {
            _applicationInfoService = new ApplicationInfoService();

            _versionDescription = "Engineering Version";
            _version = Utilities.WelveViaVersion;

            // Contains is an ordinal, case-sensitive match, so the page name must include "About"
            // with exactly that casing.
            if (Utilities.CurrentPage.Contains("About"))
            {
                VersionVisibility = Visibility.Visible;
            }
            else
            {
                VersionVisibility = Visibility.Collapsed;
            }

        }

        #region Properties

        public string VersionDescription
        {
            get
            {
                return _versionDescription;
            }
            set
            {
                Set(ref _versionDescription, value);
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                Set(ref _version, value);
            }
        }

        public Visibility VersionVisibility
        {
            get
            {
                return _versionVisibility;
            }
            set
            {
                Set(ref _versionVisibility, value);
            }
        }
        #endregion Properties
    }
}
