using VELNOLOR.Properties;

namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// VELNOLOR - About us page view model
    /// </summary>
    public class AboutUsViewModel: _VELNOLORBaseViewModel
    {
        /// <summary>
        /// The page title comes from the resource file rather than a literal.
        /// </summary>
        public AboutUsViewModel()
            : base(Resources.AboutUsPageTitle)
        {
        }
    }

}
