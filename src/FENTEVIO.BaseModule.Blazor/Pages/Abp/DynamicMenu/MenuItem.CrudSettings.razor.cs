/*
 * Sets the menu-item page's CRUD settings: the permission names that guard create, update and
 * delete, the delete prompt, and an empty toolbar.
 */
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using FENTEVIO.BaseModule.Blazor.Hepers;
using FENTEVIO.BaseModule.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Collections.Generic;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;

namespace FENTEVIO.BaseModule.Blazor.Pages.Abp.DynamicMenu;

public partial class MenuItem
  : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
{
    private List<MenuItemDto> MenuItems { get; set; }
    /// <summary>
    /// The constructor sets the three policy names from ABPPermissions. OnInitializedAsync assigns
    /// the same strings again before the base page initialises.
    /// </summary>
    public MenuItem() : base()
    {
        CreatePolicyName = ABPPermissions.DynamicMenu.MenuItems.Create;
        UpdatePolicyName = ABPPermissions.DynamicMenu.MenuItems.Update;
        DeletePolicyName = ABPPermissions.DynamicMenu.MenuItems.Delete;
    }

    protected override string? GetDeleteConfirmationMessage(MenuItemDto entity)
    {
        // The prompt names the item by DisplayName, falling back to Name only when DisplayName is
        // null. For example, a null DisplayName with Name "Home" fills the message with "Home".
        return string.Format(L["DeleteConfirmationMessage"], entity.DisplayName ?? entity.Name);
    }

    protected override async Task SetToolbarItemsAsync()
    {
        // This override adds no toolbar items.
        await Task.CompletedTask;
    }
}
