/*
 * Sets up the Blazor side of the module by registering AutoMapper mapping, the menu contributors
 * that build navigation menus, and this assembly's pages as routable components.
 */
using FENTEVIO.BaseModule.Blazor.Menus;
using EasyAbp.Abp.DynamicMenu.Blazor.Menus;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Account.Blazor;
using Volo.Abp.AspNetCore.Components.Web.Theming;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Volo.Abp.AutoMapper;
using Volo.Abp.Identity.Blazor;
using Volo.Abp.Modularity;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.BaseModule.Blazor;

[DependsOn(
    typeof(AbpIdentityBlazorModule),
    typeof(AbpAccountBlazorModule),
    typeof(BaseModuleApplicationContractsModule),
    typeof(AbpAspNetCoreComponentsWebThemingModule),
    typeof(AbpAutoMapperModule)
    )]
public class BaseModuleBlazorModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        // The module extension configuration runs in the pre-configure phase, before any module's
        // ConfigureServices.
        BaseModuleExtensionConfigurator.Configure();
        base.PreConfigureServices(context);
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<BaseModuleBlazorModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate set to true, the profile's mappings are checked when the AutoMapper
            // configuration is built.
            options.AddProfile<BaseModuleBlazorAutoMapperProfile>(validate: true);
        });

        Configure<AbpNavigationOptions>(options =>
        {
            // Contributors run in list order when menus are built, so this module's items are
            // added before the dynamic menu contributor runs.
            options.MenuContributors.Add(new BaseModuleMenuContributor());
            options.MenuContributors.Add(new DynamicMenuMenuContributor());
        });

        Configure<AbpRouterOptions>(options =>
        {
            // Lets the Blazor router find page components declared in this assembly.
            options.AdditionalAssemblies.Add(typeof(BaseModuleBlazorModule).Assembly);
        });
    }
}
