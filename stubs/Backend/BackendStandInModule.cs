// Stand-in for the backend that a real host reaches on its server: menu items, one signed-in user's
// profile and the permission definitions, all kept in memory for the life of the application.
using AutoMapper;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using Volo.Abp.PermissionManagement;

namespace Backend;

[DependsOn(typeof(AbpAutoMapperModule))]
public class BackendStandInModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<BackendStandInModule>();
        Configure<AbpAutoMapperOptions>(options => options.AddProfile<BackendStandInProfile>());
        Configure<PermissionDefinitionOptions>(options => options.Groups.Add(new PermissionGroupDto
        {
            Name = "EasyAbp.Abp.DynamicMenu",
            DisplayName = "Dynamic menu",
            Permissions =
            {
                new PermissionGrantInfoDto { Name = "EasyAbp.Abp.DynamicMenu.MenuItem", DisplayName = "Menu items" },
                new PermissionGrantInfoDto { Name = "EasyAbp.Abp.DynamicMenu.MenuItem.Create", DisplayName = "Create" },
                new PermissionGrantInfoDto { Name = "EasyAbp.Abp.DynamicMenu.MenuItem.Update", DisplayName = "Update" },
                new PermissionGrantInfoDto { Name = "EasyAbp.Abp.DynamicMenu.MenuItem.Delete", DisplayName = "Delete" }
            }
        }));
    }
}

public class BackendStandInProfile : Profile
{
    public BackendStandInProfile()
    {
        CreateMap<MenuItemDto, MenuItemDto>();
        CreateMap<CreateMenuItemDto, MenuItemDto>();
        CreateMap<UpdateMenuItemDto, MenuItemDto>();
    }
}
