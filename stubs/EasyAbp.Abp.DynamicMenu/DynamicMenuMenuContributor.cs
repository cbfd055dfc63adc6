// Stand-in for EasyAbp.Abp.DynamicMenu.Blazor's menu contributor (not served here): adds the stored menu
// items to the main menu, children under their parent.
using System.Linq;
using System.Threading.Tasks;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.UI.Navigation;

namespace EasyAbp.Abp.DynamicMenu.Blazor.Menus;

public class DynamicMenuMenuContributor : IMenuContributor
{
    public async Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        if (context.Menu.Name != StandardMenus.Main)
        {
            return;
        }

        var menuItemAppService = context.ServiceProvider.GetRequiredService<IMenuItemAppService>();
        var result = await menuItemAppService.GetListAsync(new GetMenuItemListInput { MaxResultCount = 1000 });
        context.Menu.Items.AddRange(result.Items.Select(ToApplicationMenuItem));
    }

    private static ApplicationMenuItem ToApplicationMenuItem(MenuItemDto menuItem)
    {
        // Permission and the localisation resource fields are not applied here: DisplayName is
        // shown as stored, and every item is shown to every user.
        var item = new ApplicationMenuItem(menuItem.Name, menuItem.DisplayName ?? menuItem.Name,
            menuItem.UrlBlazor ?? menuItem.Url, menuItem.Icon, menuItem.Order ?? ApplicationMenuItem.DefaultOrder,
            menuItem.Target);
        item.Items.AddRange(menuItem.MenuItems.Select(ToApplicationMenuItem));
        return item;
    }
}
