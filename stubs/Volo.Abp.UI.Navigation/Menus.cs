// Stand-in for Volo.Abp.UI.Navigation (not served here): the application menu model and the options
// and contributor contract that fill it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.SimpleStateChecking;

namespace Volo.Abp.UI.Navigation;

public static class StandardMenus
{
    public const string Main = "Main";
}

public class ApplicationMenu
{
    /// <summary>
    /// A null or blank name is kept here without a check, unlike ABP, which throws an
    /// ArgumentException.
    /// </summary>
    public ApplicationMenu(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public List<ApplicationMenuItem> Items { get; } = new();

    public ApplicationMenu AddItem(ApplicationMenuItem item)
    {
        Items.Add(item);
        return this;
    }
}

public class ApplicationMenuItem : IHasSimpleStateCheckers<ApplicationMenuItem>
{
    public const int DefaultOrder = 1000;

    /// <summary>
    /// Neither name nor displayName is checked here, while ABP throws an ArgumentException when
    /// either is null or blank.
    /// </summary>
    public ApplicationMenuItem(string name, string displayName, string url = null, string icon = null,
        int order = DefaultOrder, string target = null)
    {
        Name = name;
        DisplayName = displayName;
        Url = url;
        Icon = icon;
        Order = order;
        Target = target;
    }

    public string Name { get; }

    public string DisplayName { get; set; }

    public string Url { get; set; }

    public string Icon { get; set; }

    public int Order { get; set; }

    public string Target { get; set; }

    public List<ApplicationMenuItem> Items { get; } = new();

    public List<ISimpleStateChecker<ApplicationMenuItem>> StateCheckers { get; } = new();
}

public class MenuConfigurationContext
{
    public MenuConfigurationContext(ApplicationMenu menu, IServiceProvider serviceProvider)
    {
        Menu = menu;
        ServiceProvider = serviceProvider;
    }

    public ApplicationMenu Menu { get; }

    public IServiceProvider ServiceProvider { get; }
}

public interface IMenuContributor
{
    Task ConfigureMenuAsync(MenuConfigurationContext context);
}

public class AbpNavigationOptions
{
    /// <summary>
    /// Run in list order for every menu that is built.
    /// </summary>
    public List<IMenuContributor> MenuContributors { get; } = new();

    /// <summary>
    /// The menus that together make the main menu.
    /// </summary>
    public List<string> MainMenuNames { get; } = new() { StandardMenus.Main };
}
