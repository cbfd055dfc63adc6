using Backend;
using FENTEVIO.BaseModule.Blazor;
using Volo.Abp.Modularity;

namespace Host;

/// <summary>
/// The host's part: the module's UI and the in-memory backend stand-in that a real host reaches on its server.
/// </summary>
[DependsOn(typeof(BaseModuleBlazorModule), typeof(BackendStandInModule))]
public class HostModule : AbpModule
{
}
