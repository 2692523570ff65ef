/*
 * Serves configuration and functional parameter lists for a model mapping ID by passing the
 * matching ParameterType to DefaultVELNOLORModelsInfo.
 */
using Renritia.Common;
using VELNOLOR.Core.Defaults;
using VELNOLOR.Core.Models;
using VELNOLOR.Core.Contracts.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VELNOLOR.Core.Services
{
    public class ConfiurationService : ModelService, IConfiurationService, IModelService
    {
        public async Task<List<Parameter>> GetConfigurationParameters(int modelMappingID)
        {
            // Both methods finish synchronously; awaiting the already completed task only
            // satisfies the async signature.
            await Task.CompletedTask;
            return GetConfigFunctionalParamsList(modelMappingID, ParameterType.Configuration);
        }

        public async Task<List<Parameter>> GetFunctionalParameters(int modelMappingID)
        {
            await Task.CompletedTask;
            return GetConfigFunctionalParamsList(modelMappingID, ParameterType.Functional);
        }

        private static List<Parameter> GetConfigFunctionalParamsList(int modelMappingID, ParameterType paramType)
        {
            return DefaultVELNOLORModelsInfo.GetAllConfigFunctionalParams(modelMappingID, paramType);
        }
    }
}
