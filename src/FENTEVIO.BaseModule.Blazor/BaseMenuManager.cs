/*
 * Builds application menus by running the registered menu contributors, dropping items whose state
 * checks fail, and normalizing the result. When several menu names are given, each is built on its
 * own and the results are merged. It is registered in place of the stock menu manager, so callers
 * that ask for IMenuManager or MenuManager get this class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.DependencyInjection;
using Volo.Abp.SimpleStateChecking;
using Volo.Abp.UI.Navigation;

namespace FENTEVIO.BaseModule.Blazor
{
    [Dependency(ReplaceServices = true)]
    [ExposeServices(typeof(IMenuManager),typeof(MenuManager),typeof(BaseMenuManager))]
    public class BaseMenuManager : MenuManager
    {
        public BaseMenuManager(IOptions<AbpNavigationOptions> options, IServiceScopeFactory serviceScopeFactory, ISimpleStateCheckerManager<ApplicationMenuItem> simpleStateCheckerManager) 
            : base(options, serviceScopeFactory, simpleStateCheckerManager)
        {
        }

        public async Task<ApplicationMenu> GetAllInternalAsync(params string[] menuNames)
        {
            // With no names, an empty menu named Main is returned and no contributor is run.
            if (menuNames.IsNullOrEmpty())
            {
                return new ApplicationMenu("Main");
            }

            var menus = new List<ApplicationMenu>();

            foreach (var menuName in menuNames)
            {
                // A string argument binds to the single-name overload below, not back to this
                // params overload.
                menus.Add(await GetAllInternalAsync(menuName).ConfigureAwait(false));
            }

            return MergeMenus(menus);
        }

        public async Task<ApplicationMenu> GetAllInternalAsync(string name)
        {
            var menu = new ApplicationMenu(name);

            using (var scope = ServiceScopeFactory.CreateScope())
            {
                // Contributors run while a permission batch checker is the current one, so their
                // permission checks can be gathered into one batch.
                using (RequirePermissionsSimpleBatchStateChecker<ApplicationMenuItem>.Use(new RequirePermissionsSimpleBatchStateChecker<ApplicationMenuItem>()))
                {
                    var context = new MenuConfigurationContext(menu, scope.ServiceProvider);

                    foreach (var contributor in Options.MenuContributors)
                    {
                        await contributor.ConfigureMenuAsync(context).ConfigureAwait(false);
                    }
                }

                var menuItems = new List<ApplicationMenuItem>();
                GetAllMenuItems(menu, menuItems);
                // Items whose state checkers (such as a required permission) disable them are removed,
                // at every depth.
                var states = await SimpleStateCheckerManager.IsEnabledAsync(menuItems.ToArray()).ConfigureAwait(false);
                // The menu itself is not among the collected items, so its top-level items are
                // filtered here and the next line filters the children of each collected item.
                menu.Items.RemoveAll(item => !states[item]);
                menuItems.ForEach(item => item.Items.RemoveAll(child => !states[child]));
            }

            // Normalization runs after filtering, so it only sees the items that were kept.
            NormalizeMenu(menu);
            NormalizeMenuGroup(menu);

            return menu;
        }
    }
}
