/*
 * Async lookup of one model's details by mapping ID, and of the full model list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Contracts.Services
{
    public interface IModelService
    {
        Task<ModelInfo> GetModelDetails(int modelMappingID);
        Task<IEnumerable<ModelInfo>> GetModelList();
    }
}
