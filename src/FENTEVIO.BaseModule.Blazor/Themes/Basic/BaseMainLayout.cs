/*
 * Replaces the ABP basic theme's main layout with a MudBlazor layout that is built in code rather
 * than markup. The constructor opens the drawer and builds one theme. BuildRenderTree wraps the
 * MudBlazor providers around an RTL provider, which holds the MudLayout. BuildLayout then adds the
 * app bar, a desktop drawer, a mobile drawer and the main content. Small helper methods emit the
 * repeated buttons, and each one takes a starting sequence number and uses a fixed block of
 * numbers after it. Two pieces of state are shared: _drawerOpen links the toggle buttons to the
 * mobile drawer, and IsDarkMode links the theme toggles to the theme provider and a JavaScript
 * helper.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.DependencyInjection;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.BaseModule.Blazor.Themes.Basic
{
    /// <summary>
    /// ABP's ExposeServices with ReplaceServices registers this class under the MainLayout service
    /// type in place of the existing registration, so code that resolves MainLayout gets this
    /// layout.
    /// </summary>
    [ExposeServices(typeof(MainLayout))]
    [Dependency(ReplaceServices = true)]
    public class BaseMainLayout : MainLayout
    {
        /// <summary>
        /// Inner SVG markup, which the MudIconButton Icon parameter renders as the button's icon.
        /// </summary>
        private const string NotificationsIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 22c1.1 0 2-.9 2-2h-4c0 1.1.9 2 2 2zm6-6v-5c0-3.07-1.63-5.64-4.5-6.32V4c0-.83-.67-1.5-1.5-1.5s-1.5.67-1.5 1.5v.68C7.64 5.36 6 7.92 6 11v5l-2 2v1h16v-1l-2-2zm-2 1H8v-6c0-2.48 1.51-4.5 4-4.5s4 2.02 4 4.5v6z\"/>";
        private const string MenuIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M3 18h12v-2H3v2zM3 6v2h18V6H3zm0 7h18v-2H3v2z\"/>";
        private const string CloseIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>";

        /// <summary>
        /// Only the mobile drawer reads this; the desktop drawer is always open.
        /// </summary>
        protected bool _drawerOpen;
        /// <summary>
        /// Passed to MudRTLProvider as RightToLeft; it starts false and nothing in this class sets
        /// it.
        /// </summary>
        protected bool _isRtl;
        protected bool _isDarkMode;
        protected MudTheme _currentTheme;
        [Inject] private IJSRuntime JsRuntime { get; set; }
        /// <summary>
        /// The setter returns early when the value is unchanged, so themeHelper.toggleTheme runs
        /// once per real change. The call is started on a Task.Run task that is not awaited, so the
        /// setter returns before the browser call finishes.
        /// </summary>
        public bool IsDarkMode
        {
            get => _isDarkMode;
            set
            {
                if (_isDarkMode == value) return;
                _isDarkMode = value;
                Task.Run(async () =>
                {
                    await JsRuntime.InvokeVoidAsync("themeHelper.toggleTheme").ConfigureAwait(false);
                });
            }
        }
        /// <summary>
        /// The drawer starts open, and one MudTheme instance is created per layout and handed to
        /// MudThemeProvider on every render.
        /// </summary>
        public BaseMainLayout()
        {
            _drawerOpen = true;
            _currentTheme = new MudTheme
            {
                PaletteLight = new PaletteLight()
                {
                    AppbarBackground = new MudColor("#f5f5f5"),
                    AppbarText = new MudColor("#4dabb1"),
                    DrawerBackground = new MudColor("#f5f5f5"),
                    Primary = new MudColor("#4dabb1"),
                    Info = new MudColor("#0f4871"),
                    Secondary = new MudColor("#dfa80c"),
                    DrawerText = new MudColor("#545454"),
                    TableHover = new MudColor("#e6ecf0"),
                },
                PaletteDark = new PaletteDark()
                {
                    AppbarBackground = new MudColor("#f5f5f5"),
                    AppbarText = new MudColor("#4dabb1"),
                    DrawerBackground = new MudColor("#f5f5f5"),
                    Primary = new MudColor("#4dabb1"),
                    Info = new MudColor("#0f4871"),
                    DrawerText = new MudColor("#545454"),
                    TableHover = new MudColor("#e6ecf0")
                }
                
            };
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // IsDarkModeChanged writes the field directly rather than through IsDarkMode, so a
            // change coming from the provider does not call the JavaScript helper.
            builder.OpenComponent<MudThemeProvider>(0);
            builder.AddAttribute(1, "Theme", _currentTheme);
            builder.AddAttribute(2, "IsDarkMode", _isDarkMode);
            builder.AddAttribute(3, "IsDarkModeChanged", EventCallback.Factory.Create<bool>(this, value => _isDarkMode = value));
            builder.CloseComponent();
            // MudBlazor's snackbar, dialog and popover components need these providers rendered
            // once in the layout in order to display.
            builder.OpenComponent<MudSnackbarProvider>(4);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(5);
            builder.CloseComponent();
            builder.OpenComponent<MudPopoverProvider>(6);
            builder.CloseComponent();
            // The whole MudLayout sits inside the RTL provider so that the direction applies to
            // the app bar, the drawers and the content.
            builder.OpenComponent<MudRTLProvider>(7);
            builder.AddAttribute(8, "RightToLeft", _isRtl);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(rtl =>
            {
                rtl.OpenComponent<MudLayout>(10);
                rtl.AddAttribute(11, "ChildContent", (RenderFragment)BuildLayout);
                rtl.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The two MudHidden drawers are mutually exclusive: the first is hidden at SmAndDown and
        /// the second at MdAndUp, so only one drawer exists at any width.
        /// </summary>
        private void BuildLayout(RenderTreeBuilder layout)
        {
            layout.OpenComponent<MudAppBar>(0);
            layout.AddAttribute(1, "Class", "docs-appbar-filter");
            layout.AddAttribute(2, "Elevation", 0);
            layout.AddAttribute(3, "ChildContent", (RenderFragment)BuildAppBar);
            layout.CloseComponent();

            layout.OpenComponent<MudHidden>(4);
            layout.AddAttribute(5, "Breakpoint", Breakpoint.SmAndDown);
            layout.AddAttribute(6, "ChildContent", (RenderFragment)(hidden =>
            {
                // This drawer is always open and clipped below the app bar, so it has no toggle.
                hidden.OpenComponent<MudDrawer>(7);
                hidden.AddAttribute(8, "Open", true);
                hidden.AddAttribute(9, "ClipMode", DrawerClipMode.Always);
                hidden.AddAttribute(10, "Elevation", 0);
                hidden.AddAttribute(11, "Class", "pt-2");
                hidden.AddAttribute(12, "ChildContent", (RenderFragment)(drawer =>
                {
                    drawer.OpenComponent<NavMenu>(13);
                    drawer.CloseComponent();
                }));
                hidden.CloseComponent();
            }));
            layout.CloseComponent();

            // Small-screen drawer: hidden at MdAndUp, docked and opened or closed through
            // _drawerOpen.
            layout.OpenComponent<MudHidden>(14);
            layout.AddAttribute(15, "Breakpoint", Breakpoint.MdAndUp);
            layout.AddAttribute(16, "ChildContent", (RenderFragment)(hidden =>
            {
                hidden.OpenComponent<MudDrawer>(17);
                hidden.AddAttribute(18, "ClipMode", DrawerClipMode.Docked);
                hidden.AddAttribute(19, "Elevation", 0);
                hidden.AddAttribute(20, "Open", _drawerOpen);
                hidden.AddAttribute(21, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => _drawerOpen = value));
                hidden.AddAttribute(22, "ChildContent", (RenderFragment)(drawer =>
                {
                    drawer.OpenComponent<MudToolBar>(23);
                    drawer.AddAttribute(24, "ChildContent", (RenderFragment)(toolbar =>
                    {
                        // The helpers use consecutive sequence numbers: the toggle takes 25 to 29,
                        // the spacer 30, notifications 31 to 32 and the theme toggle 33 to 40, so
                        // NavMenu begins at 41. Sequence numbers must stay fixed and must not
                        // overlap for Blazor's diffing to work.
                        AddDrawerToggleButton(toolbar, 25, CloseIcon);
                        toolbar.OpenComponent<MudSpacer>(30);
                        toolbar.CloseComponent();
                        AddNotificationButton(toolbar, 31);
                        AddThemeToggle(toolbar, 33);
                    }));
                    drawer.CloseComponent();
                    drawer.OpenComponent<NavMenu>(41);
                    drawer.CloseComponent();
                }));
                hidden.CloseComponent();
            }));
            layout.CloseComponent();

            // PageAlert comes before the routed page and UiPageProgress after it, all inside a
            // full-width container.
            layout.OpenComponent<MudMainContent>(42);
            layout.AddAttribute(43, "ChildContent", (RenderFragment)(main =>
            {
                main.OpenComponent<MudContainer>(44);
                main.AddAttribute(45, "MaxWidth", MaxWidth.False);
                main.AddAttribute(46, "Class", "pt-4");
                main.AddAttribute(47, "ChildContent", (RenderFragment)(container =>
                {
                    container.OpenComponent<PageAlert>(48);
                    container.CloseComponent();
                    // Body is the content of the current routed page, which the layout receives as
                    // its layout parameter.
                    container.AddContent(49, Body);
                    container.OpenComponent<UiPageProgress>(50);
                    container.CloseComponent();
                }));
                main.CloseComponent();
            }));
            layout.CloseComponent();
        }

        /// <summary>
        /// Desktop widths show branding, the toolbar, notifications and the theme toggle. Mobile
        /// widths show the drawer toggle and branding, and their notification and theme buttons
        /// live in the mobile drawer instead.
        /// </summary>
        private void BuildAppBar(RenderTreeBuilder appBar)
        {
            appBar.OpenComponent<MudHidden>(0);
            appBar.AddAttribute(1, "Breakpoint", Breakpoint.SmAndDown);
            appBar.AddAttribute(2, "ChildContent", (RenderFragment)(hidden =>
            {
                hidden.OpenComponent<Branding>(3);
                hidden.CloseComponent();
                hidden.OpenComponent<MudSpacer>(4);
                hidden.CloseComponent();
                hidden.OpenComponent<NavToolbar>(5);
                hidden.CloseComponent();
                // Notifications uses 6 to 7 and the theme toggle 8 to 15, so the next free
                // sequence number is 16.
                AddNotificationButton(hidden, 6);
                AddThemeToggle(hidden, 8);
            }));
            appBar.CloseComponent();

            appBar.OpenComponent<MudHidden>(16);
            appBar.AddAttribute(17, "Breakpoint", Breakpoint.MdAndUp);
            appBar.AddAttribute(18, "ChildContent", (RenderFragment)(hidden =>
            {
                // The menu toggle uses 19 to 23, so the spacer starts at 24.
                AddDrawerToggleButton(hidden, 19, MenuIcon);
                hidden.OpenComponent<MudSpacer>(24);
                hidden.CloseComponent();
                hidden.OpenComponent<Branding>(25);
                hidden.CloseComponent();
                hidden.OpenComponent<MudSpacer>(26);
                hidden.CloseComponent();
                hidden.OpenComponent<NavToolbar>(27);
                hidden.CloseComponent();
            }));
            appBar.CloseComponent();
        }

        /// <summary>
        /// Uses sequence through sequence+4, so callers must leave five numbers free. The click
        /// handler flips _drawerOpen, and because the callback targets this component, Blazor
        /// re-renders the layout afterwards.
        /// </summary>
        private void AddDrawerToggleButton(RenderTreeBuilder builder, int sequence, string icon)
        {
            builder.OpenComponent<MudIconButton>(sequence);
            builder.AddAttribute(sequence + 1, "Icon", icon);
            builder.AddAttribute(sequence + 2, "Color", Color.Inherit);
            builder.AddAttribute(sequence + 3, "Edge", Edge.Start);
            builder.AddAttribute(sequence + 4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => DrawerToggle()));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses sequence and sequence+1 and renders only the icon.
        /// </summary>
        private void AddNotificationButton(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<MudIconButton>(sequence);
            builder.AddAttribute(sequence + 1, "Icon", NotificationsIcon);
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses sequence through sequence+7, so callers leave eight numbers free. ToggledChanged
        /// goes through the IsDarkMode setter, so the JavaScript helper runs. The icons are Font
        /// Awesome class names, not SVG.
        /// </summary>
        private void AddThemeToggle(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<MudToggleIconButton>(sequence);
            builder.AddAttribute(sequence + 1, "Color", Color.Inherit);
            builder.AddAttribute(sequence + 2, "Size", Size.Medium);
            builder.AddAttribute(sequence + 3, "ToggledSize", Size.Medium);
            builder.AddAttribute(sequence + 4, "Icon", "fas fa-moon");
            builder.AddAttribute(sequence + 5, "ToggledIcon", "fas fa-sun");
            builder.AddAttribute(sequence + 6, "Toggled", IsDarkMode);
            builder.AddAttribute(sequence + 7, "ToggledChanged", EventCallback.Factory.Create<bool>(this, value => IsDarkMode = value));
            builder.CloseComponent();
        }

        /// <summary>
        /// Only the mobile drawer's Open binding reads this value. The re-render comes from the
        /// EventCallback that calls this method, not from the method itself.
        /// </summary>
        protected void DrawerToggle()
        {
            _drawerOpen = !_drawerOpen;
        }

        /// <summary>
        /// Adds nothing beyond the base lifecycle call.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender).ConfigureAwait(false);
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync().ConfigureAwait(false);
        }
    }
}
