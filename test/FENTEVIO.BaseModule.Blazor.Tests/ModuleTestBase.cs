using Bunit;
using Host;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Volo.Abp;

namespace FENTEVIO.BaseModule.Blazor.Tests;

/// <summary>
/// Starts the ABP application as the example host does, inside a bunit context.
/// </summary>
public abstract class ModuleTestBase : BunitContext
{
    protected IAbpApplicationWithExternalServiceProvider Application { get; }

    protected ModuleTestBase()
    {
        Services.ReplaceConfiguration(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["Abp:Telemetry:IsEnabled"] = "false" })
            .Build());
        Services.AddMudServices();
        JSInterop.Mode = JSRuntimeMode.Loose;
        Application = Services.AddApplication<HostModule>();
        Application.Initialize((IServiceProvider)Services);
    }

    protected T Get<T>() where T : notnull => ((IServiceProvider)Services).GetRequiredService<T>();
}
