#nullable enable
using Bunit;
using Host;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Volo.Abp;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;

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
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Abp:Telemetry:IsEnabled"] = "false" })
            .Build());
        Services.AddMudServices();
        JSInterop.Mode = JSRuntimeMode.Loose;
        Application = Services.AddApplication<HostModule>();
        Application.Initialize((IServiceProvider)Services);
    }

    /// <summary>
    /// The browser reports a window of this width, so MudHidden shows the parts for that screen size.
    /// </summary>
    protected void SetWindowWidth(int width)
    {
        JSInterop.Setup<BrowserWindowSize>("mudResizeListener.getBrowserWindowSize")
            .SetResult(new BrowserWindowSize { Width = width, Height = 800 });
    }

    /// <summary>
    /// MudBlazor's services can only be disposed asynchronously.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisposeAsync().AsTask().GetAwaiter().GetResult();
            return;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Renders the page inside MainLayout, which the host uses as its default layout.
    /// </summary>
    protected IRenderedComponent<MainLayout> RenderInLayout<TPage>(string? parentName = null) where TPage : IComponent
    {
        return Render<MainLayout>(layout => layout.Add(x => x.Body, (RenderFragment)(page =>
        {
            page.OpenComponent<TPage>(0);
            if (parentName != null)
            {
                page.AddAttribute(1, "parentName", parentName);
            }

            page.CloseComponent();
        })));
    }

    protected T Get<T>() where T : notnull => ((IServiceProvider)Services).GetRequiredService<T>();

    /// <summary>
    /// Finds an element and fires its event in one dispatcher call: MudBlazor re-renders from its own tasks,
    /// and a render between the two would replace the handler that the event reaches.
    /// </summary>
    protected static void Fire(IRenderedComponent<IComponent> cut, Action findAndFire) => cut.InvokeAsync(findAndFire).GetAwaiter().GetResult();
}
