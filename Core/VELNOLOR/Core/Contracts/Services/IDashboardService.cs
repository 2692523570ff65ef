/*
 * Async queries for recently downloaded and recently configured files. Each returns FileDetail
 * records and takes a nullable date filter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Contracts.Services
{
    public interface IDashboardService
    {
        Task<IEnumerable<FileDetail>> GetRecentDownloadsAsync(DateTime? filterDate);
        Task<IEnumerable<FileDetail>> GetRecentConfigurationsAsync(DateTime? filterDate);
    }
}
