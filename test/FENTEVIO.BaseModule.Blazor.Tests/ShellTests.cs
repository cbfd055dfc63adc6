/*
 * Exercises the Blazor shell with bUnit: the layout's dark mode toggle, the drawer button on
 * narrow screens, the navigation menu that merges module entries with items stored through the
 * dynamic menu service, the menu manager's filtering of disabled items, and the module's index
 * page. The width is always set before rendering.
 */
using Bunit;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using FENTEVIO.BaseModule.Blazor.Themes.Basic;
using Microsoft.Extensions.Options;
using MudBlazor;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using Volo.Abp.SimpleStateChecking;
using Volo.Abp.UI.Navigation;
using Xunit;
using Index = FENTEVIO.BaseModule.Blazor.Pages.BaseModule.Index;

namespace FENTEVIO.BaseModule.Blazor.Tests;

public class ShellTests : ModuleTestBase
{
    /// <summary>
    /// Icon buttons are matched by containing this path, so the Single call fails if no button or
    /// more than one button carries it.
    /// </summary>
    private const string SmallScreenMenuIcon = "M3 18h12v-2H3v2zM3 6v2h18V6H3zm0 7h18v-2H3v2z";

    [Fact]
    public void Dark_mode_toggle_flips_the_palette_and_calls_the_theme_script()
    {
        SetWindowWidth(1400);
        // The script call is stubbed with a void result so the toggle's interop call completes,
        // and its invocations can be counted.
        var themeScript = JSInterop.SetupVoid("themeHelper.toggleTheme");
        themeScript.SetVoidResult();
        var cut = RenderInLayout<Index>();
        Assert.IsType<BaseMainLayout>(cut.Instance);

        cut.FindComponent<MudToggleIconButton>().Find("button").Click();
        Assert.True(cut.FindComponent<MudThemeProvider>().Instance.IsDarkMode);
        // Polling allows for the interop call landing after the click returns: one call after the
        // first click, two after the second, each within five seconds.
        Assert.True(SpinWait.SpinUntil(() => themeScript.Invocations.Count == 1, TimeSpan.FromSeconds(5)));

        cut.FindComponent<MudToggleIconButton>().Find("button").Click();
        Assert.False(cut.FindComponent<MudThemeProvider>().Instance.IsDarkMode);
        Assert.True(SpinWait.SpinUntil(() => themeScript.Invocations.Count == 2, TimeSpan.FromSeconds(5)));
    }

    [Theory]
    [InlineData(500)]
    [InlineData(700)]
    public void Menu_button_opens_and_closes_the_drawer_on_a_small_screen(int width)
    {
        SetWindowWidth(width);
        var cut = RenderInLayout<Index>();
        var menuButton = cut.FindComponents<MudIconButton>().Single(b => b.Instance.Icon.Contains(SmallScreenMenuIcon));
        var drawer = cut.FindComponent<MudDrawer>();
        // The starting state is read rather than assumed, so the test only requires that one click
        // inverts it and a second click restores it.
        var open = drawer.Instance.Open;

        menuButton.Find("button").Click();
        Assert.Equal(!open, drawer.Instance.Open);

        menuButton.Find("button").Click();
        Assert.Equal(open, drawer.Instance.Open);
    }

    [Fact]
    public async Task Main_menu_shows_the_module_entries_then_the_stored_items_in_order()
    {
        var menuItems = Get<IMenuItemAppService>();
        // The expected list puts First, created without an Order, ahead of Second at 1001. Child
        // is linked by ParentName and appears under Second inside a nav group.
        await menuItems.CreateAsync(new CreateMenuItemDto { Name = "Second", DisplayName = "Second", Url = "/second", Order = 1001 });
        await menuItems.CreateAsync(new CreateMenuItemDto { Name = "Child", ParentName = "Second", DisplayName = "Child", Url = "/child" });
        await menuItems.CreateAsync(new CreateMenuItemDto { Name = "First", DisplayName = "First", Url = "/first" });

        var cut = Render<NavMenu>();

        // Retries until the stored items show up among the rendered link texts.
        cut.WaitForAssertion(() => Assert.Equal(
            new[] { "BaseModule", "Menu items", "First", "Second", "Child" },
            cut.FindAll(".mud-nav-link-text").Select(e => e.TextContent.Trim())));
        // Only the first link's href is checked, which belongs to the BaseModule entry.
        Assert.Equal("/BaseModule", cut.Find("a.mud-nav-link").GetAttribute("href"));
        Assert.Contains("Child", cut.FindComponent<MudNavGroup>().Markup);
    }

    [Fact]
    public async Task GetAllInternalAsync_gives_an_empty_Main_menu_for_no_names_and_else_the_enabled_items_of_the_given_menus()
    {
        var disabled = new ApplicationMenuItem("Disabled", "Disabled", "/disabled");
        // DisabledChecker always returns false, so this item must not appear in any menu.
        disabled.StateCheckers.Add(new DisabledChecker());
        var parent = new ApplicationMenuItem("Parent", "Parent", "/parent");
        parent.Items.Add(new ApplicationMenuItem("DisabledChild", "DisabledChild", "/disabled-child"));
        // With its only child disabled, Parent is expected to keep an empty Items list.
        parent.Items[0].StateCheckers.Add(new DisabledChecker());
        Get<IOptions<AbpNavigationOptions>>().Value.MenuContributors.Add(new ItemContributor(disabled));
        Get<IOptions<AbpNavigationOptions>>().Value.MenuContributors.Add(new ItemContributor(parent));
        var menuManager = Get<BaseMenuManager>();

        // No menu names yields a menu named Main with no items.
        var empty = await menuManager.GetAllInternalAsync(Array.Empty<string>());
        Assert.Equal("Main", empty.Name);
        Assert.Empty(empty.Items);

        var all = await menuManager.GetAllInternalAsync(new[] { StandardMenus.Main });
        Assert.Equal(new[] { "BaseModule", "BaseModule.MenuItems", "Parent" }, all.Items.Select(i => i.Name));
        Assert.Empty(all.Items[2].Items);
        Assert.DoesNotContain((await menuManager.GetMainMenuAsync()).Items, i => i.Name == "Disabled");

        // The contributors add their items to any menu, but the module's own entries are expected
        // only in Main, so Other holds just Parent.
        var other = await menuManager.GetAllInternalAsync(new[] { "Other" });
        Assert.Equal("Other", other.Name);
        Assert.Equal(new[] { "Parent" }, other.Items.Select(i => i.Name));
    }

    [Fact]
    public void BaseModule_page_shows_the_heading_and_the_localised_message()
    {
        var cut = Render<Index>();

        // The expected markup includes the CRLF line break between the two elements.
        cut.MarkupMatches("<h1>BaseModule</h1>\r\n<p>A sample page for the BaseModule module</p>");
    }

    /// <summary>
    /// Adds the captured item to whichever menu is being configured, ignoring the menu's name.
    /// </summary>
    private class ItemContributor(ApplicationMenuItem item) : IMenuContributor
    {
        public Task ConfigureMenuAsync(MenuConfigurationContext context)
        {
            context.Menu.AddItem(item);
            return Task.CompletedTask;
        }
    }

    private class DisabledChecker : ISimpleStateChecker<ApplicationMenuItem>
    {
        public Task<bool> IsEnabledAsync(SimpleStateCheckerContext<ApplicationMenuItem> context) => Task.FromResult(false);
    }
}
