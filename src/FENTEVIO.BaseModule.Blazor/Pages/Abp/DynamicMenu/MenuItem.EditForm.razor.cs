/*
 * Builds the edit dialog's fields and loads the data both dialogs need. OnAsyncDefaultValue runs
 * the base defaults and then fills PermissionGroups. OpenEditModalAsync preselects
 * _selectPermission, and the picker here shows it. Text fields bind to EditingEntity through
 * AddTextField, which lays out one MudTextField per call from a starting sequence number. The
 * permission picker writes both the selected object and its name back through OnPermissionChanged.
 */
using EasyAbp.Abp.DynamicMenu.MenuItems;
using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.Content;
using Volo.Abp.PermissionManagement;

namespace FENTEVIO.BaseModule.Blazor.Pages.Abp.DynamicMenu
{
    public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey,
            GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
    {
        /// <summary>
        /// Holds the permissions whose display names match the search text, as OnAsyncSearchKeyDown
        /// computes them.
        /// </summary>
        public List<PermissionGrantInfoDto> _listPermissions { get; set; } = new List<PermissionGrantInfoDto>();

        /// <summary>
        /// The base defaults run first, then the permission list is fetched. Both dialogs read that
        /// list, and OpenEditModalAsync matches against it.
        /// </summary>
        protected override async Task OnAsyncDefaultValue()
        {
            await base.OnAsyncDefaultValue();
            await GetPermissions();
        }

        protected override async Task OnAsyncSearchKeyDown()
        {
            // The match is a case-insensitive substring test on DisplayName. For example, "menu"
            // keeps "Menu items" and drops "Users".
            _listPermissions = PermissionGroups.Where(p => p.DisplayName.Contains(filter.Value, StringComparison.OrdinalIgnoreCase)).ToList();
            await base.OnAsyncSearchKeyDown();
        }

        protected override Task OnAsyncCreatingEntity()
        {
            return base.OnAsyncCreatingEntity();
        }

        protected override Task OnAsyncUpdatingEntity()
        {
            return base.OnAsyncUpdatingEntity();
        }

        /// <summary>
        /// The edit dialog renders this fragment. It rebuilds from EditingEntity on each render.
        /// </summary>
        private RenderFragment EditFormContent => BuildEditFields;

        /// <summary>
        /// The chosen permission becomes the edited item's Permission.
        /// </summary>
        private void OnPermissionChanged(PermissionGrantInfoDto permission)
        {
            // Keeping the chosen object matters because the picker's Value is bound to
            // _selectPermission. Without it the picker would lose the choice on the next render.
            _selectPermission = permission;
            EditingEntity.Permission = permission?.Name;
        }

        private string PermissionToString(PermissionGrantInfoDto permission)
        {
            // Uses the same format as the create form: display name, then name in brackets, or an
            // empty string for null.
            return permission != null ? permission.DisplayName + "[" + permission.Name + "]" : "";
        }

        /// <summary>
        /// The edit form has no Name field, because Name is the item's key. The sequence starts
        /// step by 6 because each AddTextField call takes five consecutive numbers. The picker's
        /// 240 to 246 sit between the range starting at 234 and the one starting at 248.
        /// </summary>
        private void BuildEditFields(RenderTreeBuilder builder)
        {
            AddTextField(builder, 210, "MenuItemParentName", () => EditingEntity.ParentName, EditingEntity.ParentName, value => EditingEntity.ParentName = value);
            AddTextField(builder, 216, "MenuItemDisplayName", () => EditingEntity.DisplayName, EditingEntity.DisplayName, value => EditingEntity.DisplayName = value);
            AddTextField(builder, 222, "MenuItemUrl", () => EditingEntity.Url, EditingEntity.Url, value => EditingEntity.Url = value);
            AddTextField(builder, 228, "MenuItemUrlMvc", () => EditingEntity.UrlMvc, EditingEntity.UrlMvc, value => EditingEntity.UrlMvc = value);
            AddTextField(builder, 234, "MenuItemUrlBlazor", () => EditingEntity.UrlBlazor, EditingEntity.UrlBlazor, value => EditingEntity.UrlBlazor = value);

            builder.OpenComponent<MudSelectExtended<PermissionGrantInfoDto>>(240);
            builder.AddAttribute(241, "ItemCollection", PermissionGroups);
            builder.AddAttribute(242, "SearchBox", true);
            builder.AddAttribute(243, "Value", _selectPermission);
            builder.AddAttribute(244, "Label", (string)L["MenuItemPermission"]);
            builder.AddAttribute(245, "ValueChanged", EventCallback.Factory.Create<PermissionGrantInfoDto>(this, OnPermissionChanged));
            builder.AddAttribute(246, "ToStringFunc", new Func<PermissionGrantInfoDto, string>(PermissionToString));
            builder.CloseComponent();

            // Order is int?, so this call makes the generic helper build a MudTextField<int?>.
            AddTextField(builder, 248, "MenuItemOrder", () => EditingEntity.Order, EditingEntity.Order, value => EditingEntity.Order = value);
            AddTextField(builder, 254, "MenuItemIcon", () => EditingEntity.Icon, EditingEntity.Icon, value => EditingEntity.Icon = value);
            AddTextField(builder, 260, "MenuItemTarget", () => EditingEntity.Target, EditingEntity.Target, value => EditingEntity.Target = value);
            AddTextField(builder, 266, "MenuItemLResourceTypeName", () => EditingEntity.LResourceTypeName, EditingEntity.LResourceTypeName, value => EditingEntity.LResourceTypeName = value);
            AddTextField(builder, 272, "MenuItemLResourceTypeAssemblyName", () => EditingEntity.LResourceTypeAssemblyName, EditingEntity.LResourceTypeAssemblyName, value => EditingEntity.LResourceTypeAssemblyName = value);
        }

        /// <summary>
        /// The helper uses sequence through sequence + 4 for the component and its four attributes.
        /// For example, a start of 210 gives the component 210, Label 211, For 212, Value 213 and
        /// ValueChanged 214. Callers must leave that range free.
        /// </summary>
        private void AddTextField<TValue>(RenderTreeBuilder builder, int sequence, string labelKey,
            Expression<Func<TValue>> forExpression, TValue value, Action<TValue> setValue)
        {
            builder.OpenComponent<MudTextField<TValue>>(sequence);
            builder.AddAttribute(sequence + 1, "Label", (string)L[labelKey]);
            builder.AddAttribute(sequence + 2, "For", forExpression);
            builder.AddAttribute(sequence + 3, "Value", value);
            builder.AddAttribute(sequence + 4, "ValueChanged",
                EventCallback.Factory.Create<TValue>(this, setValue));
            builder.CloseComponent();
        }
    }
}
