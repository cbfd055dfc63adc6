/*
 * Registers the object maps the Blazor pages rely on: profile data into the personal-info form
 * model and back out as an update input, and a stored menu item into its update and create inputs.
 */
using AutoMapper;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using FENTEVIO.BaseModule.Account;
using FENTEVIO.BaseModule.Blazor.Pages.Account;
using Volo.Abp.Account;

namespace FENTEVIO.BaseModule.Blazor;

public class BaseModuleBlazorAutoMapperProfile : Profile
{
    public BaseModuleBlazorAutoMapperProfile()
    {
        CreateMap<MudProfileDto, MudPersonalInfoModel>();
        CreateMap<MudPersonalInfoModel, UpdateProfileDto>();
        CreateMap<MenuItemDto, UpdateMenuItemDto>();
        // SaveTreeItemsAsync uses this map to turn shown menu items into create inputs.
        CreateMap<MenuItemDto, CreateMenuItemDto>();
    }
}
