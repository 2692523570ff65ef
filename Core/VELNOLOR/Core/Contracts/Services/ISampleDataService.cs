/*
 * Asynchronously supplies sample orders, each with its detail lines, for master-detail display.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Contracts.Services
{
    public interface ISampleDataService
    {
        Task<IEnumerable<SampleOrder>> GetMasterDetailDataAsync();
    }
}
