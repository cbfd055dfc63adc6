// Stand-in for the dynamic menu's backend service: menu items kept in memory, keyed by Name.
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.ObjectMapping;

namespace Backend;

/// <summary>
/// No permission is checked on any call here, whereas EasyAbp's menu item service guards its calls
/// with the module's menu item permissions.
/// </summary>
public class InMemoryMenuItemAppService : IMenuItemAppService, ISingletonDependency
{
    private readonly List<MenuItemDto> _items = new();
    private readonly IObjectMapper _objectMapper;

    public InMemoryMenuItemAppService(IObjectMapper objectMapper)
    {
        _objectMapper = objectMapper;
    }

    public Task<PagedResultDto<MenuItemDto>> GetListAsync(GetMenuItemListInput input)
    {
        lock (_items)
        {
            var items = GetChildren(input.ParentName).AsQueryable()
                .OrderBy(input.Sorting ?? nameof(MenuItemDto.Order))
                .Take(input.MaxResultCount)
                .ToList();
            return Task.FromResult(new PagedResultDto<MenuItemDto> { Items = items });
        }
    }

    public Task<List<MenuItemDto>> GetMenuItemsAsync()
    {
        lock (_items)
        {
            return Task.FromResult(_items.Select(_objectMapper.Map<MenuItemDto, MenuItemDto>).ToList());
        }
    }

    public Task<MenuItemDto> CreateAsync(CreateMenuItemDto input)
    {
        lock (_items)
        {
            if (_items.Any(item => item.Name == input.Name))
            {
                throw new BusinessException(message: $"A menu item named '{input.Name}' already exists.");
            }

            var menuItem = _objectMapper.Map<CreateMenuItemDto, MenuItemDto>(input);
            menuItem.Id = new MenuItemKey { Name = input.Name };
            _items.Add(menuItem);
            return Task.FromResult(_objectMapper.Map<MenuItemDto, MenuItemDto>(menuItem));
        }
    }

    public Task<MenuItemDto> UpdateAsync(MenuItemKey id, UpdateMenuItemDto input)
    {
        lock (_items)
        {
            var stored = Find(id);
            var menuItem = _objectMapper.Map<UpdateMenuItemDto, MenuItemDto>(input);
            menuItem.Id = stored.Id;
            menuItem.Name = stored.Name;
            menuItem.LayoutName = stored.LayoutName;
            _items[_items.IndexOf(stored)] = menuItem;
            return Task.FromResult(_objectMapper.Map<MenuItemDto, MenuItemDto>(menuItem));
        }
    }

    /// <summary>
    /// Deletes the item and every item under it.
    /// </summary>
    public Task DeleteAsync(MenuItemKey id)
    {
        lock (_items)
        {
            Delete(Find(id));
            return Task.CompletedTask;
        }
    }

    private void Delete(MenuItemDto menuItem)
    {
        _items.Remove(menuItem);
        _items.Where(item => item.ParentName == menuItem.Name).ToList().ForEach(Delete);
    }

    private MenuItemDto Find(MenuItemKey id)
    {
        return _items.FirstOrDefault(item => item.Name == id.Name)
               ?? throw new BusinessException(message: $"There is no menu item named '{id.Name}'.");
    }

    /// <summary>
    /// Copies of the items under parentName, each with its own children, in Order.
    /// </summary>
    private List<MenuItemDto> GetChildren(string parentName)
    {
        return _items.Where(item => item.ParentName == parentName)
            .OrderBy(item => item.Order)
            .Select(item =>
            {
                var copy = _objectMapper.Map<MenuItemDto, MenuItemDto>(item);
                copy.MenuItems = GetChildren(item.Name);
                return copy;
            })
            .ToList();
    }
}
