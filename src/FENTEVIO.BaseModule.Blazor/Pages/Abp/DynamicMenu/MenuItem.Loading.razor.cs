/*
 * Loads data for the menu-item page: the menu list on first render, the flattened permission list,
 * and an unfiltered tree. It also defines TreeItemPresenter, the tree node that carries its
 * MenuItemDto so the node template can open edit, delete or the sub-menu for that exact item.
 */
using EasyAbp.Abp.DynamicMenu.Localization;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using System.Linq;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Application.Dtos;
using Volo.Abp.PermissionManagement;
using Icons = MudBlazor.Icons;
using Breakpoint = MudBlazor.Breakpoint;

namespace FENTEVIO.BaseModule.Blazor.Pages.Abp.DynamicMenu;

public partial class MenuItem
{
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Loading happens only after the first render, so the page shows once before the
            // service call returns.
            await LoadMenus().ConfigureAwait(false);

            // After ConfigureAwait(false) the code may run off the renderer's context, so the
            // re-render is routed back through InvokeAsync.
            await InvokeAsync(StateHasChanged).ConfigureAwait(false);
        }
        await base.OnAfterRenderAsync(firstRender).ConfigureAwait(false);
    }

    private async Task GetPermissions()
    {
        // Permissions from all groups are merged into one list, and the group structure is
        // dropped.
        PermissionGroups = (await PermissionAppService.GetAsync("R", "").ConfigureAwait(false))
            .Groups
            .SelectMany(x => x.Permissions).ToList();
    }

    protected async Task LoadTreeItems()
    {
        // Unlike LoadMenus, this passes no ParentName and fetches up to 1000 items sorted by
        // Order.
        var result = await AppService.GetListAsync(new GetMenuItemListInput { MaxResultCount = 1000, Sorting = "Order" }).ConfigureAwait(false);

        TreeItemDatas = result.Items.Select(x => GetTreeItemData(x)).ToList();
    }
}

/// <summary>
/// A tree node that keeps the menu item it was built from. Text is set to the same string that the
/// constructor passes to the base.
/// </summary>
public class TreeItemPresenter : TreeItemData<string>
{
    public MenuItemDto MenuItemDto { get; set; }
    public TreeItemPresenter(string text, MenuItemDto menuItemDto) : base(text)
    {
        Text = text;
        MenuItemDto = menuItemDto;
    }
}
