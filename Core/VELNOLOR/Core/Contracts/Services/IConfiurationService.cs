/*
 * Interface for model services that also supply the configuration and functional parameter lists
 * for a given model mapping ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Contracts.Services
{
    public interface IConfiurationService : IModelService
    {
        Task<List<Parameter>> GetConfigurationParameters(int modelMappingID);
        Task<List<Parameter>> GetFunctionalParameters(int modelMappingID);
    }
}
