/*
 * Gets the program's version from the version resource of its assembly file.
 */
using System;
using System.Diagnostics;
using System.Reflection;

using VELNOLOR.Contracts.Services;

namespace VELNOLOR.Services
{
    public class ApplicationInfoService : IApplicationInfoService
    {
        /// <summary>
        /// The file version of the program's assembly.
        /// </summary>
        public Version GetVersion()
        {
            string assemblyLocation = Assembly.GetExecutingAssembly().Location;
            var version = FileVersionInfo.GetVersionInfo(assemblyLocation).FileVersion;
            // The Version constructor throws if the file version is missing or is not two to four
            // dot-separated numbers.
            return new Version(version);
        }
    }
}
