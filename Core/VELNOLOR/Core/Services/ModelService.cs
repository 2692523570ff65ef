using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Defaults;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Services
{
    /// <summary>
    /// Serves the known controller models from the defaults table.
    /// </summary>
    public class ModelService : IModelService
    {
        public Task<ModelInfo> GetModelDetails(int modelMappingID)
        {
            // An unknown ID gives a completed task with a null result, not a faulted task.
            return Task.FromResult(DefaultVELNOLORModelsInfo.GetDefaultModels().FirstOrDefault(m => m.MappingID == modelMappingID));
        }

        public Task<IEnumerable<ModelInfo>> GetModelList()
        {
            return Task.FromResult<IEnumerable<ModelInfo>>(DefaultVELNOLORModelsInfo.GetDefaultModels());
        }
    }
}
