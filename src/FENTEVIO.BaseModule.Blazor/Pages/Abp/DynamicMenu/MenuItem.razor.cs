/*
 * The dynamic-menu admin page, reachable at the top level or under a parent name in the route.
 * LoadMenus fetches the parent's children and turns each into a TreeItemPresenter node, built
 * recursively so the whole subtree shows expanded. The Template fragment renders each node with a
 * sub-menu button for top-level items and edit and delete buttons for every item. Create, update
 * and delete each reload the tree afterwards. GenerateMenu can fill the tree from the
 * application's main menu instead, and SaveChanges then stores the items the store lacks, parents
 * before children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EasyAbp.Abp.DynamicMenu.Localization;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.PermissionManagement;
using Volo.Abp.UI.Navigation;
using Volo.Abp.SimpleStateChecking;

namespace FENTEVIO.BaseModule.Blazor.Pages.Abp.DynamicMenu;

[Route("/Abp/DynamicMenu/MenuItems/MenuItem")]
[Route("/Abp/DynamicMenu/MenuItems/MenuItem/{parentName}")]
public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey,
    GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
{
    /// <summary>
    /// Distinct parent names of all stored items, refreshed each time the create dialog opens.
    /// </summary>
    private List<string> ParentNames = new();
    /// <summary>
    /// The nodes the tree shows. LoadMenus, LoadTreeItems and GenerateMenu each replace the whole
    /// list.
    /// </summary>
    private List<TreeItemPresenter> TreeItemDatas = new();

    /// <summary>
    /// The item whose children this page lists; null on the top page.
    /// </summary>
    [Parameter]
    public string parentName { get; set; }

    /// <summary>
    /// The parent's own parent, where the back button leads; null when the parent is a top-level item.
    /// </summary>
    private string backName;

    protected override async Task OnInitializedAsync()
    {
        // Labels on this page resolve against the dynamic-menu module's resource, so L reads its
        // keys from there.
        LocalizationResource = typeof(DynamicMenuResource);

        CreatePolicyName = "EasyAbp.Abp.DynamicMenu.MenuItem.Create";
        UpdatePolicyName = "EasyAbp.Abp.DynamicMenu.MenuItem.Update";
        DeletePolicyName = "EasyAbp.Abp.DynamicMenu.MenuItem.Delete";
        // The policy names are set before base initialisation runs.
        await base.OnInitializedAsync();
    }
    
    [Inject] 
    private IPermissionAppService PermissionAppService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }
    
    [Inject]
    private MenuManager MenuManager { get; set; }
    
    private PermissionGrantInfoDto _selectPermission;
    
    protected override async Task OpenEditModalAsync(MenuItemDto entity)
    {
        // The key is built from Name before the base opens the dialog. The base receives the
        // entity with its Id already set.
        entity.Id = new MenuItemKey{Name = entity.Name};
        // Finds the stored permission by name to preselect it. The result is null when the item
        // has no permission or the name is not in PermissionGroups.
        _selectPermission = PermissionGroups.FirstOrDefault(x => x.Name == entity.Permission);
        await base.OpenEditModalAsync(entity);
    }
    
    protected override async Task DeleteEntityAsync(MenuItemDto entity)
    {
        // Delete needs the same Name-based key as edit.
        entity.Id = new MenuItemKey{Name = entity.Name};
        await base.DeleteEntityAsync(entity);
    }
    
    protected override async Task OnDeletedEntityAsync()
    {
        await LoadMenus().ConfigureAwait(false);
    }
    
    private async Task LoadMenus()
    {
        // Lists the current parent's children, up to 1000 sorted by Order. parentName is null on
        // the top page.
        var result = await AppService.GetListAsync(new GetMenuItemListInput() { ParentName = parentName, MaxResultCount = 1000, Sorting = "Order"}).ConfigureAwait(false);
        TreeItemDatas = result.Items.Select(x => GetTreeItemData(x)).ToList();
        // backName is found by fetching every menu item and taking the parent of the one named
        // parentName. It is null on the top page or when no item has that name.
        backName = parentName == null ? null
            : (await AppService.GetMenuItemsAsync().ConfigureAwait(false)).FirstOrDefault(x => x.Name == parentName)?.ParentName;
    }
    
    private TreeItemPresenter GetTreeItemData(MenuItemDto menuItemDto)
    {
        // Nodes start expanded, so the tree opens fully.
        var item =  new TreeItemPresenter(menuItemDto.Name, menuItemDto)
        {
            Expanded = true
        };

        // Children is created only when there are children. For a leaf, the loop below does not
        // run, so Children is never touched.
        if (menuItemDto.MenuItems.Count > 0)
        {
            item.Children = new List<TreeItemData<string>>();
        }
        
        foreach (var child in menuItemDto.MenuItems)
        {
            // The recursion follows the DTO's own MenuItems, so the node depth matches the data
            // depth.
            item.Children.Add(GetTreeItemData(child));
        }
        return item;
    }
    
    protected override async Task OnCreatedEntityAsync()
    {
        await LoadMenus().ConfigureAwait(false);
        // The dialog flag changes on the renderer's context, because the awaits above used
        // ConfigureAwait(false).
        await InvokeAsync(() =>
        {
            CreateDialogVisible = false;
        }).ConfigureAwait(false);
    }

    protected override async Task OnUpdatedEntityAsync()
    {
        await LoadMenus().ConfigureAwait(false);
        await InvokeAsync(() =>
        {
            EditDialogVisible = false;
        }).ConfigureAwait(false);
    }
    
    
    private void LoadSubMenu(string parentName)
    {
        // Passing true forces a full page load, so the page initialises again and LoadMenus runs
        // for the new parentName.
        NavigationManager.NavigateTo("/Abp/DynamicMenu/MenuItems/MenuItem/"+parentName, true);
    }

    private void GoBack()
    {
        // Always returns to the top-level page with a full reload.
        NavigationManager.NavigateTo("/Abp/DynamicMenu/MenuItems/MenuItem", true);
    }

    private async Task OpenCreateModalAsync(string parentName)
    {
        // The parameterless open runs first. ParentName is set afterwards, so it lands on the
        // NewEntity that call leaves in place.
        await OpenCreateModalAsync();
        NewEntity.ParentName = parentName;
    }

    protected override async Task OpenCreateModalAsync()
    {
        // Collects the distinct parent names of all stored items. Top-level items add a null
        // entry.
        ParentNames = (await AppService.GetMenuItemsAsync().ConfigureAwait(false))
            .Select(x => x.ParentName)
            .Distinct()
            .ToList();

        await base.OpenCreateModalAsync();
        // These defaults are assigned after the base open, so every new item starts with layout
        // "MainLayout" and target "_self".
        NewEntity.LayoutName = "MainLayout";
        NewEntity.Target = "_self";
    }
    
    private RenderFragment<TreeItemData<string>> Template => context => builder =>
    {
        builder.OpenElement(0, "span");
        // The node's Value is written first, followed by a space.
        builder.AddContent(0, $"{context.Value} ");

        if (context.Icon != null)
        {
            builder.OpenComponent<MudIcon>(5);
            builder.AddAttribute(6, "Icon", context.Icon);
            builder.AddAttribute(7, nameof(MudIcon.Style), "padding-right:5px");
            builder.CloseComponent();
        }

        // Tên menu
        builder.AddContent(8, context.Text);

        // Thêm khoảng trống
        builder.AddContent(9, new MarkupString("&nbsp;&nbsp;"));
        
        // Only items without a parent get the sub-menu button, which navigates to this page with
        // the item's name as parentName. Items from GenerateMenu never set ParentName, so each of
        // them shows this button.
        if (context is TreeItemPresenter presenter && presenter.MenuItemDto.ParentName == null)
        {
            builder.OpenComponent<MudIconButton>(5);
            builder.AddAttribute(6, "Icon", Icons.Material.Filled.List);
            builder.AddAttribute(7, "Size", MudBlazor.Size.Small);
            builder.AddAttribute(8, "Variant", MudBlazor.Variant.Outlined);
            builder.AddAttribute(9, "OnClick" ,EventCallback.Factory.Create<MouseEventArgs>(this , () => LoadSubMenu(context.Value))); 
            builder.CloseComponent();   
        }

        // Every item can be edited or deleted from its node.
        if (context is TreeItemPresenter item)
        {
            builder.OpenComponent<MudIconButton>(10);
            builder.AddAttribute(11, "Icon", Icons.Material.Filled.Edit);
            builder.AddAttribute(12, "Size", MudBlazor.Size.Small);
            builder.AddAttribute(13, "aria-label", L["Edit"].Value);
            // The handler passes the node's own DTO, so OpenEditModalAsync gets the item's full
            // data without another fetch.
            builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditModalAsync(item.MenuItemDto)));
            builder.CloseComponent();
            builder.OpenComponent<MudIconButton>(15);
            builder.AddAttribute(16, "Icon", Icons.Material.Filled.Delete);
            builder.AddAttribute(17, "Size", MudBlazor.Size.Small);
            builder.AddAttribute(18, "aria-label", L["Delete"].Value);
            // Delete goes through the page's DeleteEntityAsync override, which sets the Name key
            // first and then reloads via OnDeletedEntityAsync.
            builder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteEntityAsync(item.MenuItemDto)));
            builder.CloseComponent();
        }

        builder.CloseElement();
    };

    /// <summary>
    /// Filled by GetPermissions. An empty list means nothing is offered in the pickers and no edit
    /// can preselect a permission.
    /// </summary>
    private List<PermissionGrantInfoDto> PermissionGroups = new();
    
    
    /// GENERATE MENU
    private async Task GenerateMenu()
    {
        // Builds the tree from the application's runtime main menu rather than the store. Nothing
        // is saved until SaveChanges runs.
        var menuItems = new List<MenuItemDto>();
        var appMenus =await MenuManager.GetMainMenuAsync().ConfigureAwait(false);
        
        // Each top-level entry of the main menu becomes a root node, carrying its whole subtree.
        foreach (var appMenu in appMenus.Items)
        {
            var menuItem = ToMenuItemDto(appMenu);
            menuItems.Add(menuItem);
        }
        TreeItemDatas = menuItems.Select(x => GetTreeItemData(x)).ToList();
    }
    
    /// <summary>
    /// Copies one application menu entry and, recursively, its children into a MenuItemDto. The key
    /// is the entry's Name, and ParentName is left unset.
    /// </summary>
    MenuItemDto ToMenuItemDto(ApplicationMenuItem appMenuItem)
    {
        var menuItem = new MenuItemDto
        {
            Name = appMenuItem.Name, 
            Id = new MenuItemKey{Name = appMenuItem.Name},
            Icon = appMenuItem.Icon, 
            Order = appMenuItem.Order,
            DisplayName = appMenuItem.DisplayName,
            Target = appMenuItem.Target,
            Url = appMenuItem.Url,
            MenuItems = appMenuItem.Items.Select(ToMenuItemDto).ToList()
        };

        return menuItem;
    }
    
    /// <summary>
    /// Stores the shown items that the store does not hold yet, each child under its parent, then
    /// shows the stored tree.
    /// </summary>
    private async Task SaveChanges()
    {
        // Names already stored are collected first, so stored items are not created again.
        var storedNames = (await AppService.GetMenuItemsAsync().ConfigureAwait(false)).Select(x => x.Name).ToHashSet();
        // Root nodes are created under the page's current parentName, or as top-level items on the
        // top page.
        await SaveTreeItemsAsync(TreeItemDatas, parentName, storedNames).ConfigureAwait(false);
        // Reloading replaces the shown tree with what the store now holds for this parent.
        await LoadMenus().ConfigureAwait(false);
    }

    private async Task SaveTreeItemsAsync(IEnumerable<TreeItemData<string>> items, string parent, HashSet<string> storedNames)
    {
        foreach (var item in items.OfType<TreeItemPresenter>())
        {
            // HashSet.Add returns false when the name is already present, so stored names are
            // skipped. A name repeated within the tree is created only once. For example, with A
            // holding child B and only A stored, A is skipped and B is created with ParentName
            // "A".
            if (storedNames.Add(item.MenuItemDto.Name))
            {
                var input = ObjectMapper.Map<MenuItemDto, CreateMenuItemDto>(item.MenuItemDto);
                input.ParentName = parent;
                // Each parent is created before its children are visited, so a child's ParentName
                // refers to an item already created or already stored.
                await AppService.CreateAsync(input).ConfigureAwait(false);
            }

            // The recursion continues even when the parent was skipped, so new children of a
            // stored item still get created. A leaf's null Children becomes an empty list.
            await SaveTreeItemsAsync(item.Children ?? new(), item.MenuItemDto.Name, storedNames).ConfigureAwait(false);
        }
    }
}
