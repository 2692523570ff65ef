using Renritia.Common;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Defaults;
using VELNOLOR.Core.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VELNOLOR.Core.Services
{
    /// <summary>
    /// The monitor screen's parameter groups, taken from the model's analog and digital defaults.
    /// </summary>
    public class MonitorService : ModelService, IMonitorService
    {
        public Task<IEnumerable<Parameter>> GetHVACParamsList(int modelMappingID)
        {
            // The lookup runs synchronously on the caller's thread; Task.FromResult only wraps the
            // finished result.
            return Task.FromResult(DefaultVELNOLORModelsInfo.GetAllAnalogDigitalParams(modelMappingID, ParameterType.HVAC));
        }

        public Task<IEnumerable<Parameter>> GetPowerUnitParamsList(int modelMappingID)
        {
            return Task.FromResult(DefaultVELNOLORModelsInfo.GetAllAnalogDigitalParams(modelMappingID, ParameterType.PowerUnit));
        }

        public Task<IEnumerable<Parameter>> GetDPFParamsList(int modelMappingID)
        {
            return Task.FromResult(DefaultVELNOLORModelsInfo.GetAllAnalogDigitalParams(modelMappingID, ParameterType.DPF));
        }

        /// <summary>
        /// The defaults hold no diagnostic-code parameters, so this group is empty.
        /// </summary>
        public Task<IEnumerable<Parameter>> GetDiagnosticCodeParamsList(int modelMappingID)
        {
            // modelMappingID is not used; every model gets the same empty group.
            return Task.FromResult(Enumerable.Empty<Parameter>());
        }

        public Task<IEnumerable<Parameter>> GetCAHParamsList(int modelMappingID)
        {
            return Task.FromResult(DefaultVELNOLORModelsInfo.GetAllAnalogDigitalParams(modelMappingID, ParameterType.CAH));
        }
    }
}
