using FENTEVIO.BaseModule.Localization;
using FENTEVIO.BaseModule.Permissions;
using System.Threading.Tasks;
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
        return Task.CompletedTask;
    }
}
