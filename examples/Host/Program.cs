/*
 * Starts the example host by registering Razor components with interactive server rendering,
 * MudBlazor and the ABP application rooted at HostModule. After the build it initialises that
 * application, then maps App together with the extra page assemblies that ABP's router options
 * list.
 */
using Host;
using Host.Components;
using Microsoft.Extensions.Options;
using MudBlazor.Services;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();
var abpApplication = await builder.Services.AddApplicationAsync<HostModule>();

var app = builder.Build();
await abpApplication.InitializeAsync(app.Services);
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(app.Services.GetRequiredService<IOptions<AbpRouterOptions>>().Value.AdditionalAssemblies.ToArray());
app.Run();
