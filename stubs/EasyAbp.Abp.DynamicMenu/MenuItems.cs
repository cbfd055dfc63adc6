// Stand-in for EasyAbp.Abp.DynamicMenu.Application.Contracts (not served here): the menu item service
// contract and its DTOs, keyed by Name, with children nested under their parent.
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

// The localiser finds DynamicMenuResource.resx under this namespace.
[assembly: Microsoft.Extensions.Localization.RootNamespace("EasyAbp.Abp.DynamicMenu")]

namespace EasyAbp.Abp.DynamicMenu.MenuItems.Dtos
{
    public class MenuItemKey
    {
        public string Name { get; set; }
    }

    public class MenuItemDto : IEntityDto<MenuItemKey>
    {
        public MenuItemKey Id { get; set; }

        public string ParentName { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Url { get; set; }

        public string UrlMvc { get; set; }

        public string UrlBlazor { get; set; }

        public string Permission { get; set; }

        public int? Order { get; set; }

        public string Icon { get; set; }

        public string Target { get; set; }

        public string LayoutName { get; set; }

        public string LResourceTypeName { get; set; }

        public string LResourceTypeAssemblyName { get; set; }

        public List<MenuItemDto> MenuItems { get; set; } = new();
    }

    public class CreateMenuItemDto
    {
        public string ParentName { get; set; }

        [Required]
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Url { get; set; }

        public string UrlMvc { get; set; }

        public string UrlBlazor { get; set; }

        public string Permission { get; set; }

        public int? Order { get; set; }

        public string Icon { get; set; }

        public string Target { get; set; }

        public string LayoutName { get; set; }

        public string LResourceTypeName { get; set; }

        public string LResourceTypeAssemblyName { get; set; }
    }

    public class UpdateMenuItemDto
    {
        public string ParentName { get; set; }

        public string DisplayName { get; set; }

        public string Url { get; set; }

        public string UrlMvc { get; set; }

        public string UrlBlazor { get; set; }

        public string Permission { get; set; }

        public int? Order { get; set; }

        public string Icon { get; set; }

        public string Target { get; set; }

        public string LResourceTypeName { get; set; }

        public string LResourceTypeAssemblyName { get; set; }
    }

    /// <summary>
    /// Lists the children of ParentName; without it, the top-level items. Each item carries its children.
    /// </summary>
    public class GetMenuItemListInput : PagedAndSortedResultRequestDto
    {
        public string ParentName { get; set; }
    }
}

namespace EasyAbp.Abp.DynamicMenu.MenuItems
{
    public interface IMenuItemAppService
        : ICrudAppService<MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
    {
        /// <summary>
        /// Every stored item, at every depth.
        /// </summary>
        Task<List<MenuItemDto>> GetMenuItemsAsync();
    }
}

namespace EasyAbp.Abp.DynamicMenu.Localization
{
    public class DynamicMenuResource
    {
    }
}
