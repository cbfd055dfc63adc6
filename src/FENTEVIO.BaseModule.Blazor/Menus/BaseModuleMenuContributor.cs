/*
 * Adds this module's entries to the main navigation menu. ConfigureMenuAsync checks the menu name
 * and hands off to ConfigureMainMenuAsync, which resolves a localizer from the context's services
 * and appends two items with localized titles, routes and Material icons.
 */
using FENTEVIO.BaseModule.Localization;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.BaseModule.Blazor.Menus;

public class BaseModuleMenuContributor : IMenuContributor
{
    public async Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        // Only the main menu is configured here; other menus pass through unchanged.
        if (context.Menu.Name == StandardMenus.Main)
        {
            await ConfigureMainMenuAsync(context).ConfigureAwait(false);
        }
    }

    private Task ConfigureMainMenuAsync(MenuConfigurationContext context)
    {
        var l = context.ServiceProvider.GetRequiredService<IStringLocalizer<BaseModuleResource>>();
        context.Menu.AddItem(new ApplicationMenuItem(BaseModuleMenus.Prefix, l["Menu:BaseModule"], "/BaseModule", Icons.Material.Filled.Home));
        // Its name is the prefix plus ".MenuItems", keeping both entries under the module's
        // prefix.
        context.Menu.AddItem(new ApplicationMenuItem(BaseModuleMenus.Prefix + ".MenuItems", l["Menu:MenuItems"],
            "/Abp/DynamicMenu/MenuItems/MenuItem", Icons.Material.Filled.Menu));
        // Nothing here is awaited, so a completed task is returned.
        return Task.CompletedTask;
    }
}
