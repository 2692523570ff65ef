using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Renritia.Common;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Services
{
    /// <summary>
    /// Lists the downloaded recorder files (.adx in the Download folder) and the saved configuration
    /// files (.cfg in the Settings folder), newest first. With a filter date, only files written on
    /// or after that day are listed. A missing folder lists nothing. Extensions match in any case
    /// (downloads are written as .ADX).
    /// </summary>
    public class DashboardService : IDashboardService
    {
        public static string DownloadFolder => Path.Combine(Members.AppDataFolder, "Download");
        public static string ConfigurationsFolder => Path.Combine(Members.AppDataFolder, "Settings");

        public Task<IEnumerable<FileDetail>> GetRecentDownloadsAsync(DateTime? filterDate)
        {
            string folder = DownloadFolder;
            return Task.Run(() => ListFiles(folder, "*.adx", FileType.ADX, filterDate));
        }

        public Task<IEnumerable<FileDetail>> GetRecentConfigurationsAsync(DateTime? filterDate)
        {
            string folder = ConfigurationsFolder;
            return Task.Run(() => ListFiles(folder, "*.cfg", FileType.CFG, filterDate));
        }

        private static IEnumerable<FileDetail> ListFiles(string folder, string pattern, FileType fileType, DateTime? filterDate)
        {
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<FileDetail>();
            }

            return new DirectoryInfo(folder).GetFiles(pattern, new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive })
                .Where(file => filterDate == null || file.LastWriteTime >= filterDate.Value.Date)
                .OrderByDescending(file => file.LastWriteTime)
                .Select(file => new FileDetail { FileName = file.Name, FileType = fileType, Date = file.LastWriteTime })
                .ToList();
        }
    }
}
