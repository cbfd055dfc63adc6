// Stand-in for Volo.Abp.UI.Navigation's menu manager (not served here): builds a menu by running every
// contributor, drops the items whose state checkers disable them, and orders what is left.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.SimpleStateChecking;

namespace Volo.Abp.UI.Navigation;

public interface IMenuManager
{
    Task<ApplicationMenu> GetMainMenuAsync();
}

public class MenuManager : IMenuManager, ITransientDependency
{
    protected AbpNavigationOptions Options { get; }

    protected IServiceScopeFactory ServiceScopeFactory { get; }

    protected ISimpleStateCheckerManager<ApplicationMenuItem> SimpleStateCheckerManager { get; }

    public MenuManager(IOptions<AbpNavigationOptions> options, IServiceScopeFactory serviceScopeFactory,
        ISimpleStateCheckerManager<ApplicationMenuItem> simpleStateCheckerManager)
    {
        Options = options.Value;
        ServiceScopeFactory = serviceScopeFactory;
        SimpleStateCheckerManager = simpleStateCheckerManager;
    }

    public virtual async Task<ApplicationMenu> GetMainMenuAsync()
    {
        var menus = new List<ApplicationMenu>();
        foreach (var menuName in Options.MainMenuNames)
        {
            menus.Add(await GetAsync(menuName));
        }

        return MergeMenus(menus);
    }

    protected virtual async Task<ApplicationMenu> GetAsync(string name)
    {
        var menu = new ApplicationMenu(name);
        using (var scope = ServiceScopeFactory.CreateScope())
        {
            var context = new MenuConfigurationContext(menu, scope.ServiceProvider);
            foreach (var contributor in Options.MenuContributors)
            {
                await contributor.ConfigureMenuAsync(context);
            }
        }

        var menuItems = new List<ApplicationMenuItem>();
        GetAllMenuItems(menu, menuItems);
        var states = await SimpleStateCheckerManager.IsEnabledAsync(menuItems.ToArray());
        RemoveDisabled(menu.Items, states);

        NormalizeMenu(menu);
        NormalizeMenuGroup(menu);
        return menu;
    }

    private static void RemoveDisabled(List<ApplicationMenuItem> items, SimpleStateCheckerResult<ApplicationMenuItem> states)
    {
        items.RemoveAll(item => !states[item]);
        foreach (var item in items)
        {
            RemoveDisabled(item.Items, states);
        }
    }

    /// <summary>
    /// One menu stays as it is; several are joined into one main menu, in order.
    /// </summary>
    protected virtual ApplicationMenu MergeMenus(List<ApplicationMenu> menus)
    {
        if (menus.Count == 1)
        {
            return menus[0];
        }

        var merged = new ApplicationMenu(StandardMenus.Main);
        merged.Items.AddRange(menus.SelectMany(menu => menu.Items));
        NormalizeMenu(merged);
        return merged;
    }

    /// <summary>
    /// Adds every item of the menu, at every depth, to the list.
    /// </summary>
    protected virtual void GetAllMenuItems(ApplicationMenu menu, List<ApplicationMenuItem> menuItems)
    {
        AddItems(menu.Items, menuItems);
    }

    private static void AddItems(List<ApplicationMenuItem> items, List<ApplicationMenuItem> menuItems)
    {
        foreach (var item in items)
        {
            menuItems.Add(item);
            AddItems(item.Items, menuItems);
        }
    }

    /// <summary>
    /// Orders the items by Order at every depth; items of the same Order keep the order they were added in.
    /// </summary>
    protected virtual void NormalizeMenu(ApplicationMenu menu)
    {
        Sort(menu.Items);
    }

    private static void Sort(List<ApplicationMenuItem> items)
    {
        var ordered = items.OrderBy(item => item.Order).ToList();
        items.Clear();
        items.AddRange(ordered);
        ordered.ForEach(item => Sort(item.Items));
    }

    /// <summary>
    /// The framework sorts menu groups here; the menus of this stand-in have no groups.
    /// </summary>
    protected virtual void NormalizeMenuGroup(ApplicationMenu menu)
    {
    }
}
