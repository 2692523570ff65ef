// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider: the stand-in libraries need no
// licence, so the key the program registers is taken and nothing is checked or made from it.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
