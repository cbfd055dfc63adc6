/*
 * Renders the dynamic menu item page inside MainLayout against the host's IMenuItemAppService and
 * drives it through MudBlazor controls. The tests cover the tree and sub-menu navigation, creating
 * with validation and duplicate errors, editing, cancelling and closing by an outside click,
 * confirmed deletion, and generating items from the main menu and saving them. Each test first
 * seeds three items, so the tree state is known. Every click or change goes through Fire, and
 * assertions on async results retry through WaitForAssertion until the page or store catches up.
 */
#nullable enable
using AngleSharp.Dom;
using Bunit;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using FENTEVIO.BaseModule.Blazor.Pages.Abp.DynamicMenu;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using MudBlazor;
using MudExtensions;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using Volo.Abp.PermissionManagement;
using Volo.Abp.UI.Navigation;
using Xunit;

namespace FENTEVIO.BaseModule.Blazor.Tests;

public class MenuItemPageTests : ModuleTestBase
{
    private const string Page = "/Abp/DynamicMenu/MenuItems/MenuItem";

    private IMenuItemAppService Store => Get<IMenuItemAppService>();

    private async Task SeedAsync()
    {
        // A has Order 2 and B has Order 1, so B is listed first at the root, and A1 is A's only
        // child. A's display name Alpha and its permission are what the Edit and Delete tests read
        // back.
        await Store.CreateAsync(new CreateMenuItemDto { Name = "A", DisplayName = "Alpha", Order = 2, Permission = "AbpIdentity.Users" });
        await Store.CreateAsync(new CreateMenuItemDto { Name = "A1", ParentName = "A", Order = 1 });
        await Store.CreateAsync(new CreateMenuItemDto { Name = "B", Order = 1 });
    }

    private IRenderedComponent<MainLayout> RenderPage(string? parentName = null)
    {
        var cut = RenderInLayout<MenuItem>(parentName);
        // Items arrive after the first render, so the helper waits for a tree group before any
        // lookup; with an empty store this wait would time out.
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".mud-treeview-group")));
        return cut;
    }

    /// <summary>
    /// The scope is prepended to the selector, so ".mud-dialog" limits the search to dialog buttons
    /// and an empty scope matches every button. Last throws when no button's trimmed text equals
    /// the given text.
    /// </summary>
    private static IElement Button(IRenderedComponent<MainLayout> cut, string text, string scope = "") =>
        cut.FindAll(scope + " button").Last(b => b.TextContent.Trim() == text);

    /// <summary>
    /// Takes the last text field with that label and returns its inner input element, which is what
    /// Change acts on.
    /// </summary>
    private static IElement Input(IRenderedComponent<MainLayout> cut, string label) =>
        cut.FindComponents<MudTextField<string>>().Last(f => f.Instance.Label == label).Find("input");

    /// <summary>
    /// Spans are read in document order, so a child follows its parent, as A1 follows A. The
    /// IComponent parameter accepts both the layout and a bare MenuItem render.
    /// </summary>
    private static string[] TreeTexts(IRenderedComponent<IComponent> cut) =>
        cut.FindAll(".mud-treeview-group .mud-treeview-item-content > span").Select(s => s.TextContent.Trim()).ToArray();

    /// <summary>
    /// SingleOrDefault yields null, despite the !, when no item has the name; the delete test
    /// relies on that.
    /// </summary>
    private async Task<MenuItemDto> StoredAsync(string name) => (await Store.GetMenuItemsAsync()).SingleOrDefault(x => x.Name == name)!;

    [Fact]
    public async Task Tree_lists_stored_items_in_order_with_children_and_opens_sub_menu_pages()
    {
        await SeedAsync();
        var cut = RenderPage();
        var navigation = Get<NavigationManager>();

        // B (Order 1) precedes A (Order 2), and A1 is listed right after its parent.
        Assert.Equal(new[] { "B B", "A A", "A1 A1" }, TreeTexts(cut));
        // Exactly one group is nested inside another group, and it holds A1.
        Assert.Contains("A1", cut.FindAll(".mud-treeview-group .mud-treeview-group").Single().TextContent);
        var subMenuButtons = cut.FindComponents<MudIconButton>().Where(b => b.Instance.Icon == Icons.Material.Filled.List).ToList();
        Assert.Equal(2, subMenuButtons.Count);

        // The second list-icon button belongs to A, as the resulting navigation to the /A page
        // shows.
        Fire(cut, () => subMenuButtons[1].Find("button").Click());
        Assert.EndsWith(Page + "/A", navigation.Uri);

        // With parentName A, the tree holds only A's child.
        var subPage = Render<MenuItem>(p => p.Add(x => x.parentName, "A"));
        subPage.WaitForAssertion(() => Assert.Equal(new[] { "A1 A1" }, TreeTexts(subPage)));
        // From A's page, the back arrow returns to the root page, because A has no parent.
        Fire(subPage, () => subPage.FindComponents<MudIconButton>().Single(b => b.Instance.Icon == Icons.Material.Filled.ArrowBackIosNew).Find("button").Click());
        Assert.EndsWith(Page, navigation.Uri);

        // With parentName A1, the back arrow leads to A's page, which is the parent of A1.
        var nestedPage = Render<MenuItem>(p => p.Add(x => x.parentName, "A1"));
        nestedPage.WaitForAssertion(() => Assert.Contains("A1", nestedPage.Find(".mud-treeview").TextContent));
        Fire(nestedPage, () => nestedPage.FindComponents<MudIconButton>().Single(b => b.Instance.Icon == Icons.Material.Filled.ArrowBackIosNew).Find("button").Click());
        Assert.EndsWith(Page + "/A", navigation.Uri);
    }

    [Fact]
    public async Task Create_saves_a_valid_form_with_its_defaults_and_chosen_permission()
    {
        await SeedAsync();
        var cut = RenderPage("A");

        Fire(cut, () => Button(cut, "Create New").Click());
        // The new form takes its parent from the page's parentName and starts with Target "_self".
        Assert.Equal("A", Input(cut, "Parent name").GetAttribute("value"));
        Assert.Equal("_self", Input(cut, "Target").GetAttribute("value"));
        var picker = cut.FindComponent<MudSelectExtended<PermissionGrantInfoDto>>();
        // Permissions are offered as "DisplayName[Name]", and the list includes the dynamic menu
        // module's own permissions.
        Assert.Contains(picker.Instance.ItemCollection, p => picker.Instance.ToStringFunc(p) == "User management[AbpIdentity.Users]");
        Assert.Contains(picker.Instance.ItemCollection, p => p.Name == "EasyAbp.Abp.DynamicMenu.MenuItem.Create");

        Fire(cut, () => Input(cut, "Name").Change("A2"));
        var roles = picker.Instance.ItemCollection.First(p => p.Name == "AbpIdentity.Roles");
        // Invokes the inner MudSelect's ValueChanged directly instead of opening its popover, then
        // checks the picker holds that very instance.
        await cut.InvokeAsync(() => picker.FindComponent<MudSelect<PermissionGrantInfoDto>>().Instance.ValueChanged.InvokeAsync(roles));
        Assert.Same(roles, picker.FindComponent<MudSelect<PermissionGrantInfoDto>>().Instance.Value);
        Fire(cut, () => Button(cut, "Create").Click());

        cut.WaitForAssertion(() => Assert.Equal(new[] { "A2 A2", "A1 A1" }, TreeTexts(cut)));
        var created = await StoredAsync("A2");
        // LayoutName is stored as MainLayout without being entered in the form, and Permission
        // stores the chosen entry's Name.
        Assert.Equal(("A", "MainLayout", "_self", "AbpIdentity.Roles"), (created.ParentName, created.LayoutName, created.Target, created.Permission));
        Assert.Empty(cut.FindAll(".mud-dialog"));
    }

    [Fact]
    public async Task Create_refuses_an_empty_Name_and_shows_the_services_error_for_a_stored_one()
    {
        await SeedAsync();
        var cut = RenderPage();
        Fire(cut, () => Button(cut, "Create New").Click());

        Fire(cut, () => Button(cut, "Create").Click());
        // An empty Name is stopped by form validation, so the store still has only the three
        // seeded items.
        cut.WaitForAssertion(() => Assert.Contains("The Name field is required.", cut.Markup));
        Assert.Equal(3, (await Store.GetMenuItemsAsync()).Count);

        Fire(cut, () => Input(cut, "Name").Change("B"));
        Fire(cut, () => Button(cut, "Create").Click());
        // A duplicate name reaches the service, and its error appears in a message box while the
        // dialog stays open.
        cut.WaitForAssertion(() => Assert.Contains("A menu item named 'B' already exists.", cut.Find(".mud-message-box").TextContent));
        Assert.Equal(3, (await Store.GetMenuItemsAsync()).Count);

        // After OK, the same dialog is reused, so only the name needs changing before the next
        // Create.
        Fire(cut, () => Button(cut, "OK").Click());
        Fire(cut, () => Input(cut, "Name").Change("C"));
        Fire(cut, () => Button(cut, "Create").Click());
        cut.WaitForAssertion(() => Assert.NotNull(StoredAsync("C").Result));
    }

    [Fact]
    public async Task Edit_shows_the_item_with_its_permission_and_saves_or_cancels_and_reopens_after_an_outside_click()
    {
        await SeedAsync();
        var cut = RenderPage();

        // Edit buttons follow tree order: index 0 is B and index 1 is A.
        Fire(cut, () => cut.FindAll("button[aria-label=Edit]")[1].Click());
        Assert.Equal("Alpha", Input(cut, "Display name").GetAttribute("value"));
        Assert.Equal("AbpIdentity.Users", cut.FindComponent<MudSelectExtended<PermissionGrantInfoDto>>().Instance.Value.Name);
        Fire(cut, () => Input(cut, "Display name").Change("Alpha 2"));
        // Scoped to the dialog, because the page itself can show a Save button, as the Generate
        // test uses.
        Fire(cut, () => Button(cut, "Save", ".mud-dialog").Click());
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".mud-dialog")));
        // Editing only the display name leaves Permission and Order as stored.
        Assert.Equal(("Alpha 2", "AbpIdentity.Users", 2), ((await StoredAsync("A")).DisplayName, (await StoredAsync("A")).Permission, (await StoredAsync("A")).Order));

        Fire(cut, () => cut.FindAll("button[aria-label=Edit]")[1].Click());
        Fire(cut, () => Input(cut, "Display name").Change("Discarded"));
        Fire(cut, () => Button(cut, "Cancel", ".mud-dialog").Click());
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".mud-dialog")));
        Assert.Equal("Alpha 2", (await StoredAsync("A")).DisplayName);

        Fire(cut, () => cut.FindAll("button[aria-label=Edit]")[1].Click());
        // Clicking the overlay closes the dialog without saving, and a new Edit then opens and
        // saves normally.
        Fire(cut, () => cut.Find(".mud-dialog-container .mud-overlay").Click());
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".mud-dialog")));
        Fire(cut, () => cut.FindAll("button[aria-label=Edit]")[0].Click());
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".mud-dialog")));
        Fire(cut, () => Input(cut, "Display name").Change("Beta"));
        Fire(cut, () => Button(cut, "Save", ".mud-dialog").Click());
        cut.WaitForAssertion(() => Assert.Equal("Beta", StoredAsync("B").Result.DisplayName));
    }

    [Fact]
    public async Task Delete_asks_with_the_items_name_and_deletes_only_when_confirmed()
    {
        await SeedAsync();
        var cut = RenderPage();

        Fire(cut, () => cut.FindAll("button[aria-label=Delete]")[1].Click());
        // The confirmation names A by its display name Alpha. For B, which was seeded without a
        // display name, it shows 'B'.
        cut.WaitForAssertion(() => Assert.Contains("Menu item 'Alpha' will be deleted.", cut.Find(".mud-dialog").TextContent));
        Fire(cut, () => Button(cut, "No").Click());
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".mud-dialog")));
        // Answering No leaves A stored.
        Assert.NotNull(await StoredAsync("A"));

        Fire(cut, () => cut.FindAll("button[aria-label=Delete]")[0].Click());
        cut.WaitForAssertion(() => Assert.Contains("Menu item 'B' will be deleted.", cut.Find(".mud-dialog").TextContent));
        Fire(cut, () => Button(cut, "Yes").Click());
        // Deleting B leaves A and its child in the tree.
        cut.WaitForAssertion(() => Assert.Equal(new[] { "A A", "A1 A1" }, TreeTexts(cut)));
        Assert.Null(await StoredAsync("B"));
    }

    [Fact]
    public async Task Generate_shows_the_main_menu_and_Save_stores_what_is_new_under_its_parent()
    {
        await SeedAsync();
        var reports = new ApplicationMenuItem("Reports", "Reports", order: 3000);
        reports.Items.Add(new ApplicationMenuItem("Sales", "Sales", "/sales"));
        // The contributor is added to the navigation options before the page renders, so the main
        // menu built on Generate contains Reports and its child Sales.
        Get<IOptions<AbpNavigationOptions>>().Value.MenuContributors.Add(new ItemContributor(reports));
        var cut = RenderPage();

        Fire(cut, () => Button(cut, "Generate").Click());
        // Generate appends the main menu's items after the stored ones but stores nothing until
        // Save, so the count stays 3.
        cut.WaitForAssertion(() => Assert.Equal(
            new[] { "B B", "A A", "A1 A1", "BaseModule BaseModule", "BaseModule.MenuItems BaseModule.MenuItems", "Reports Reports", "Sales Sales" },
            TreeTexts(cut)));
        Assert.Equal(3, (await Store.GetMenuItemsAsync()).Count);

        Fire(cut, () => Button(cut, "Save").Click());
        // Save adds the four new entries, so the count goes from 3 to 7, and the seeded items are
        // not duplicated.
        cut.WaitForAssertion(() => Assert.Equal(7, Store.GetMenuItemsAsync().Result.Count));
        Assert.Equal("Reports", (await StoredAsync("Sales")).ParentName);
        // BaseModule is stored at the root, and its Url comes from the main menu.
        Assert.Null((await StoredAsync("BaseModule")).ParentName);
        Assert.Equal("/BaseModule", (await StoredAsync("BaseModule")).Url);
        // After saving, the main menu still offers Reports, with no URL.
        Assert.Contains((await Get<IMenuManager>().GetMainMenuAsync()).Items, i => i.Name == "Reports" && i.Url == null);
    }

    /// <summary>
    /// Adds the given item, children included, to every menu it is asked to configure.
    /// </summary>
    private class ItemContributor(ApplicationMenuItem item) : IMenuContributor
    {
        public Task ConfigureMenuAsync(MenuConfigurationContext context)
        {
            context.Menu.AddItem(item);
            return Task.CompletedTask;
        }
    }
}
