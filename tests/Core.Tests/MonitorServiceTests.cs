/*
 * Loads the HVAC, PowerUnit, DPF and CAH parameter groups for model 2 and checks that each group
 * has at least two entries, all tagged with that group's name as ParameterType. It also checks
 * that no parameter name appears twice across the groups and that the diagnostic-code list is
 * empty.
 */
using VELNOLOR.Core.Services;
using Xunit;

namespace Core.Tests
{
    public class MonitorServiceTests
    {
        [Fact]
        public async Task EachGroupGivesItsOwnParametersForTheModel()
        {
            var service = new MonitorService();
            var groups = new Dictionary<string, List<VELNOLOR.Core.Models.Parameter>>
            {
                ["HVAC"] = (await service.GetHVACParamsList(2)).ToList(),
                ["PowerUnit"] = (await service.GetPowerUnitParamsList(2)).ToList(),
                ["DPF"] = (await service.GetDPFParamsList(2)).ToList(),
                ["CAH"] = (await service.GetCAHParamsList(2)).ToList(),
            };

            foreach (var group in groups)
            {
                // The monitor page preselects the first two of each group for its graph.
                Assert.True(group.Value.Count >= 2, group.Key);
                // The dictionary key doubles as the expected ParameterType string.
                Assert.All(group.Value, p => Assert.Equal(group.Key, p.ParameterType));
            }
            var names = groups.Values.SelectMany(g => g).Select(p => p.Name).ToList();
            // The counts only match when Distinct removes nothing, meaning no name repeats within
            // a group or across groups.
            Assert.Equal(names.Count, names.Distinct().Count());
            Assert.Empty(await service.GetDiagnosticCodeParamsList(2));
        }
    }
}
