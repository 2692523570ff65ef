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
    /// or after that day are listed. A missing folder lists nothing.
    /// </summary>
    public class DashboardService : IDashboardService
    {
        public static string DownloadFolder => Path.Combine(Members.AppDataFolder, "Download");
        public static string ConfigurationsFolder => Path.Combine(Members.AppDataFolder, "Settings");

        public Task<IEnumerable<FileDetail>> GetRecentDownloadsAsync(DateTime? filterDate)
            => Task.Run(() => ListFiles(DownloadFolder, "*.adx", FileType.ADX, filterDate));

        public Task<IEnumerable<FileDetail>> GetRecentConfigurationsAsync(DateTime? filterDate)
            => Task.Run(() => ListFiles(ConfigurationsFolder, "*.cfg", FileType.CFG, filterDate));

        private static IEnumerable<FileDetail> ListFiles(string folder, string pattern, FileType fileType, DateTime? filterDate)
        {
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<FileDetail>();
            }

            return new DirectoryInfo(folder).GetFiles(pattern)
                .Where(file => filterDate == null || file.LastWriteTime >= filterDate.Value.Date)
                .OrderByDescending(file => file.LastWriteTime)
                .Select(file => new FileDetail { FileName = file.Name, FileType = fileType, Date = file.LastWriteTime })
                .ToList();
        }
    }
}
