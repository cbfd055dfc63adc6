/*
 * Builds the create dialog's fields for the menu-item page in code. Each field reads from and
 * writes back to NewEntity, the input the base page submits on create. The permission picker
 * instead reports its choice through PermissionValueChanged, which stores only the permission's
 * name. Labels come from the page's localiser L, which OnInitializedAsync points at the
 * dynamic-menu resource. The integer arguments passed to the builder are Blazor sequence numbers,
 * which the renderer's diff uses to match frames between renders. They must therefore stay fixed
 * literals, unique and increasing within the method.
 */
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
        /// The create dialog renders this fragment. It is a method group, so every render rebuilds
        /// the fields from the current NewEntity values.
        /// </summary>
        private RenderFragment CreateFormContent => BuildCreateFormFields;

        /// <summary>
        /// Only the permission's Name is stored on the input. Clearing the picker passes null,
        /// which leaves Permission null.
        /// </summary>
        private void PermissionValueChanged(PermissionGrantInfoDto permission)
        {
            NewEntity.Permission = permission?.Name;
        }

        private void BuildCreateFormFields(RenderTreeBuilder builder)
        {
            // Every text field follows one pattern. Label is a localised key, For is an expression
            // naming the bound property, Value is the current value, and ValueChanged writes the
            // typed text back to NewEntity.
            builder.OpenComponent<MudBlazor.MudTextField<string>>(108);
            builder.AddAttribute(109, "Label", (string)L["MenuItemParentName"]);
            // For lets the field find validation messages for that property of NewEntity.
            builder.AddAttribute(110, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.ParentName));
            builder.AddAttribute(111, "Value", NewEntity.ParentName);
            // Without this callback the field would show the value but never update NewEntity, and
            // the typed parent name would be lost on submit.
            builder.AddAttribute(112, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.ParentName = value));
            builder.CloseComponent();
            // Whitespace markup between fields that keeps the layout the same as the markup form.
            // Its sequence number takes a slot in the numbering like any other frame.
            builder.AddMarkupContent(113, "\r\n                    ");
            // Name appears only on the create form. The edit form has no Name field, and edit and
            // delete both build the item's key from Name.
            builder.OpenComponent<MudBlazor.MudTextField<string>>(114);
            builder.AddAttribute(115, "Label", (string)L["MenuItemName"]);
            builder.AddAttribute(116, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Name));
            builder.AddAttribute(117, "Value", NewEntity.Name);
            builder.AddAttribute(118, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.Name = value));
            builder.CloseComponent();
            builder.AddMarkupContent(119, "\r\n                    ");
            builder.OpenComponent<MudBlazor.MudTextField<string>>(120);
            builder.AddAttribute(121, "Label", (string)L["MenuItemDisplayName"]);
            builder.AddAttribute(122, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.DisplayName));
            builder.AddAttribute(123, "Value", NewEntity.DisplayName);
            builder.AddAttribute(124, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.DisplayName = value));
            builder.CloseComponent();
            builder.AddMarkupContent(125, "\r\n                    ");
            builder.OpenComponent<MudBlazor.MudTextField<string>>(126);
            builder.AddAttribute(127, "Label", (string)L["MenuItemUrl"]);
            builder.AddAttribute(128, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Url));
            builder.AddAttribute(129, "Value", NewEntity.Url);
            builder.AddAttribute(130, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.Url = value));
            builder.CloseComponent();
            builder.AddMarkupContent(131, "\r\n                    ");
            builder.OpenComponent<MudBlazor.MudTextField<string>>(132);
            builder.AddAttribute(133, "Label", (string)L["MenuItemUrlMvc"]);
            builder.AddAttribute(134, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.UrlMvc));
            builder.AddAttribute(135, "Value", NewEntity.UrlMvc);
            builder.AddAttribute(136, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.UrlMvc = value));
            builder.CloseComponent();
            builder.AddMarkupContent(137, "\r\n                    ");
            builder.OpenComponent<MudBlazor.MudTextField<string>>(138);
            builder.AddAttribute(139, "Label", (string)L["MenuItemUrlBlazor"]);
            builder.AddAttribute(140, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.UrlBlazor));
            builder.AddAttribute(141, "Value", NewEntity.UrlBlazor);
            builder.AddAttribute(142, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.UrlBlazor = value));
            builder.CloseComponent();
            builder.AddMarkupContent(143, "\r\n                    ");
            // The permission picker takes its choices from PermissionGroups, the flat permission
            // list that GetPermissions loads.
            builder.OpenComponent<MudExtensions.MudSelectExtended<PermissionGrantInfoDto>>(144);
            builder.AddAttribute(145, "ItemCollection", PermissionGroups);
            // The search box lets the user narrow the long flat list by typing.
            builder.AddAttribute(146, "SearchBox", true);
            builder.AddAttribute(147, "Label", (string)L["MenuItemPermission"]);
            // The change goes through PermissionValueChanged, so only the name reaches
            // NewEntity.Permission.
            builder.AddAttribute(148, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<PermissionGrantInfoDto>(this, PermissionValueChanged));
            // Each choice shows as display name followed by the name in brackets. For example,
            // DisplayName "Menu items" with Name "X.Y" shows "Menu items[X.Y]", and a null item
            // shows as an empty string.
            builder.AddAttribute(149, "ToStringFunc", (System.Func<PermissionGrantInfoDto, string>)((i) => i != null ? i.DisplayName + "[" + i.Name + "]" : ""));
            builder.CloseComponent();
            builder.AddMarkupContent(150, "\r\n                    ");
            // Order is nullable, so this field binds int? and may be left empty.
            builder.OpenComponent<MudBlazor.MudTextField<int?>>(151);
            builder.AddAttribute(152, "Label", (string)L["MenuItemOrder"]);
            builder.AddAttribute(153, "For", (System.Linq.Expressions.Expression<Func<int?>>)(() => NewEntity.Order));
            builder.AddAttribute(154, "Value", NewEntity.Order);
            builder.AddAttribute(155, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int?>(this, value => NewEntity.Order = value));
            builder.CloseComponent();
            builder.AddMarkupContent(156, "\r\n                    ");
            builder.OpenComponent<MudBlazor.MudTextField<string>>(157);
            builder.AddAttribute(158, "Label", (string)L["MenuItemIcon"]);
            builder.AddAttribute(159, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Icon));
            builder.AddAttribute(160, "Value", NewEntity.Icon);
            builder.AddAttribute(161, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.Icon = value));
            builder.CloseComponent();
            builder.AddMarkupContent(162, "\r\n                    ");
            // OpenCreateModalAsync fills Target with "_self" before the dialog shows, so this
            // field starts with that value.
            builder.OpenComponent<MudBlazor.MudTextField<string>>(163);
            builder.AddAttribute(164, "Label", (string)L["MenuItemTarget"]);
            builder.AddAttribute(165, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.Target));
            builder.AddAttribute(166, "Value", NewEntity.Target);
            builder.AddAttribute(167, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.Target = value));
            builder.CloseComponent();
            builder.AddMarkupContent(168, "\r\n                    ");
            // This field and the next hold the type and assembly names of the localisation
            // resource for the item's display name. They are kept as plain text.
            builder.OpenComponent<MudBlazor.MudTextField<string>>(169);
            builder.AddAttribute(170, "Label", (string)L["MenuItemLResourceTypeName"]);
            builder.AddAttribute(171, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.LResourceTypeName));
            builder.AddAttribute(172, "Value", NewEntity.LResourceTypeName);
            builder.AddAttribute(173, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.LResourceTypeName = value));
            builder.CloseComponent();
            builder.AddMarkupContent(174, "\r\n                    ");
            builder.OpenComponent<MudBlazor.MudTextField<string>>(175);
            builder.AddAttribute(176, "Label", (string)L["MenuItemLResourceTypeAssemblyName"]);
            builder.AddAttribute(177, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => NewEntity.LResourceTypeAssemblyName));
            builder.AddAttribute(178, "Value", NewEntity.LResourceTypeAssemblyName);
            builder.AddAttribute(179, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, value => NewEntity.LResourceTypeAssemblyName = value));
            builder.CloseComponent();
        }
    }
