using EasyAbp.Abp.DynamicMenu.MenuItems.Dtos;
using EasyAbp.Abp.DynamicMenu.MenuItems;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;
using Volo.Abp.PermissionManagement;

namespace FENTEVIO.BaseModule.Blazor.Pages.Abp.DynamicMenu;

    public partial class MenuItem : MudCrudPageBase<IMenuItemAppService, MenuItemDto, MenuItemKey, GetMenuItemListInput, CreateMenuItemDto, UpdateMenuItemDto>
    {
        /// <summary>
        /// Emits the create form as a fixed sequence of components. The sequence numbers 108 to 179
        /// must stay constant and ascending in source order, because Blazor's diff matches frames
        /// by these numbers between renders; reusing or reordering them can make it patch the wrong
        /// component or lose field state.
        /// </summary>
        private RenderFragment CreateFormContent => BuildCreateFormFields;

        private void PermissionValueChanged(PermissionGrantInfoDto permission)
        {
            NewEntity.Permission = permission?.Name;
        }

        private void BuildCreateFormFields(RenderTreeBuilder __builder4)
        {
            // Each text field pairs Value with a ValueChanged callback that writes into NewEntity,
            // a manual two-way binding. Created with this as the receiver, the callback re-renders
            // the page after every edit, so NewEntity must already be non-null whenever this form
            // renders.
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(108);
            __builder4.AddAttribute(109, "Label", (string)L["MenuItemParentName"]);
            __builder4.AddAttribute(110, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.ParentName));
            __builder4.AddAttribute(111, "Value", NewEntity.ParentName);
            __builder4.AddAttribute(112, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.ParentName = __value));
            __builder4.CloseComponent();
            // The whitespace markup frames carry their own sequence numbers, so removing one
            // shifts nothing, but adding a field means choosing numbers that don't collide with
            // the ones that follow.
            __builder4.AddMarkupContent(113, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(114);
            __builder4.AddAttribute(115, "Label", (string)L["MenuItemName"]);
            __builder4.AddAttribute(116, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Name));
            __builder4.AddAttribute(117, "Value", NewEntity.Name);
            __builder4.AddAttribute(118, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.Name = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(119, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(120);
            __builder4.AddAttribute(121, "Label", (string)L["MenuItemDisplayName"]);
            __builder4.AddAttribute(122, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.DisplayName));
            __builder4.AddAttribute(123, "Value", NewEntity.DisplayName);
            __builder4.AddAttribute(124, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.DisplayName = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(125, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(126);
            __builder4.AddAttribute(127, "Label", (string)L["MenuItemUrl"]);
            __builder4.AddAttribute(128, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Url));
            __builder4.AddAttribute(129, "Value", NewEntity.Url);
            __builder4.AddAttribute(130, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.Url = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(131, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(132);
            __builder4.AddAttribute(133, "Label", (string)L["MenuItemUrlMvc"]);
            __builder4.AddAttribute(134, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.UrlMvc));
            __builder4.AddAttribute(135, "Value", NewEntity.UrlMvc);
            __builder4.AddAttribute(136, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.UrlMvc = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(137, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(138);
            __builder4.AddAttribute(139, "Label", (string)L["MenuItemUrlBlazor"]);
            __builder4.AddAttribute(140, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.UrlBlazor));
            __builder4.AddAttribute(141, "Value", NewEntity.UrlBlazor);
            __builder4.AddAttribute(142, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.UrlBlazor = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(143, "\r\n                    ");
            // The permission picker has no Value or For binding, so its selection never flows back
            // through NewEntity directly. Only PermissionValueChanged receives the chosen item,
            // and any mapping onto the entity has to happen there.
            __builder4.OpenComponent<MudExtensions.MudSelectExtended<PermissionGrantInfoDto>>(144);
            // The cast to ICollection requires PermissionGroups to implement that interface; a
            // type that only implements IEnumerable would fail this cast at render time.
            __builder4.AddAttribute(145, "ItemCollection", (System.Collections.Generic.ICollection<PermissionGrantInfoDto>)PermissionGroups);
            __builder4.AddAttribute(146, "SearchBox", true);
            __builder4.AddAttribute(147, "Label", (string)L["MenuItemPermission"]);
            __builder4.AddAttribute(148, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PermissionGrantInfoDto>(this, PermissionValueChanged));
            // Renders each item as its display name followed by its name in brackets, e.g.
            // "Users[AbpIdentity.Users]", so entries that share a display name stay
            // distinguishable in the search box. A null item, such as the cleared state, becomes
            // an empty string instead of throwing.
            __builder4.AddAttribute(149, "ToStringFunc", (System.Func<PermissionGrantInfoDto, string>)((i) => i != null ? i.DisplayName + "[" + i.Name + "]" : ""));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(150, "\r\n                    ");
            // Order is bound as int?, so clearing the field stores null rather than 0; anything
            // reading Order must handle the missing value.
            __builder4.OpenComponent<MudBlazor.MudTextField<int?>>(151);
            __builder4.AddAttribute(152, "Label", (string)L["MenuItemOrder"]);
            // For points MudBlazor's validation at the property expression, so validation messages
            // attached to NewEntity.Order show under this field.
            __builder4.AddAttribute(153, "For", (System.Linq.Expressions.Expression<Func<int?>>)(() => NewEntity.Order));
            __builder4.AddAttribute(154, "Value", NewEntity.Order);
            __builder4.AddAttribute(155, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int?>(this, __value => NewEntity.Order = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(156, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(157);
            __builder4.AddAttribute(158, "Label", (string)L["MenuItemIcon"]);
            __builder4.AddAttribute(159, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Icon));
            __builder4.AddAttribute(160, "Value", NewEntity.Icon);
            __builder4.AddAttribute(161, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.Icon = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(162, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(163);
            __builder4.AddAttribute(164, "Label", (string)L["MenuItemTarget"]);
            __builder4.AddAttribute(165, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Target));
            __builder4.AddAttribute(166, "Value", NewEntity.Target);
            __builder4.AddAttribute(167, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.Target = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(168, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(169);
            // The localization resource type name and the assembly name below it are entered as
            // separate free-text fields; nothing in this form checks that they are consistent.
            __builder4.AddAttribute(170, "Label", (string)L["MenuItemLResourceTypeName"]);
            __builder4.AddAttribute(171, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.LResourceTypeName));
            __builder4.AddAttribute(172, "Value", NewEntity.LResourceTypeName);
            __builder4.AddAttribute(173, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.LResourceTypeName = __value));
            __builder4.CloseComponent();
            __builder4.AddMarkupContent(174, "\r\n                    ");
            __builder4.OpenComponent<MudBlazor.MudTextField<string>>(175);
            __builder4.AddAttribute(176, "Label", (string)L["MenuItemLResourceTypeAssemblyName"]);
            __builder4.AddAttribute(177, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.LResourceTypeAssemblyName));
            __builder4.AddAttribute(178, "Value", NewEntity.LResourceTypeAssemblyName);
            __builder4.AddAttribute(179, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => NewEntity.LResourceTypeAssemblyName = __value));
            __builder4.CloseComponent();
        }
    }
