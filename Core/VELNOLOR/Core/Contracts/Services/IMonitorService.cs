/*
 * Extends the model lookups with five async parameter queries. Each takes a model mapping ID and
 * returns one group: HVAC, power unit, DPF, diagnostic codes or CAH.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Contracts.Services
{
    public interface IMonitorService : IModelService
    {
        Task<IEnumerable<Parameter>> GetHVACParamsList(int modelMappingID);
        Task<IEnumerable<Parameter>> GetPowerUnitParamsList(int modelMappingID);
        Task<IEnumerable<Parameter>> GetDPFParamsList(int modelMappingID);
        Task<IEnumerable<Parameter>> GetDiagnosticCodeParamsList(int modelMappingID);
        Task<IEnumerable<Parameter>> GetCAHParamsList(int modelMappingID);
    }
}
