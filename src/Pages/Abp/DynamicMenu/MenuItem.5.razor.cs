using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Volo.Abp.AspNetCore.Components;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme;
using Volo.Abp.Authorization;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.Localization;
using Volo.Abp.Account.Localization;
using Volo.Abp.ObjectExtending;
using Volo.Abp.PermissionManagement;
using Volo.Abp.PermissionManagement.Localization;
using Volo.Abp.PermissionManagement.Blazor.Components;
using Volo.Abp.Security.Claims;


namespace FENTEVIO.BaseModule.Blazor.Pages.Abp.DynamicMenu
{
    public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
    {
    }
}
