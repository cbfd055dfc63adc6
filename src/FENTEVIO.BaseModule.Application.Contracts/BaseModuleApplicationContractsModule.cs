using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Volo.Abp.Modularity;

// Resource names in this assembly start with this namespace, not with the assembly name.
[assembly: RootNamespace("FENTEVIO.BaseModule")]

namespace FENTEVIO.BaseModule;

/// <summary>
/// The module's contracts: the profile service interface and DTO that the Blazor pages call, and the
/// localisation resource they read.
/// </summary>
public class BaseModuleApplicationContractsModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddLocalization();
    }
}
