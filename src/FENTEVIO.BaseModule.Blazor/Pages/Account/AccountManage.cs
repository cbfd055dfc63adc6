/*
 * Replaces the account library's manage page with a MudBlazor profile page, registered through ABP
 * dependency injection in place of the base component. The page starts with empty models, loads
 * the signed-in user's profile and picture after the first render, and rebuilds its markup by hand
 * in BuildRenderTree and a chain of RenderFragment methods. Two shared models, PersonalInfoModel
 * and ChangePasswordModel, are read by the render methods and written by text-field callbacks. The
 * Save, Cancel, upload and delete handlers send changes through the profile services and then
 * reload or reset that state. AvatarUrl holds the data URL shown in the avatar image.
 */
using Volo.Abp.DependencyInjection;
using System.Threading.Tasks;
using FENTEVIO.BaseModule.Localization;
using FENTEVIO.BaseModule.Account;
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Volo.Abp.Account.Blazor.Pages.Account;

namespace FENTEVIO.BaseModule.Blazor.Pages.Account;

[ExposeServices(typeof(Volo.Abp.Account.Blazor.Pages.Account.AccountManage))]
[Dependency(ReplaceServices = true)]
public partial class AccountManage : Volo.Abp.Account.Blazor.Pages.Account.AccountManage
{
    /// <summary>
    /// Used by BuildAvatar whenever AvatarUrl is null or whitespace, so the image always has a
    /// source even before the profile loads or after the picture is deleted.
    /// </summary>
    private const string DefaultAvatarUrl = "https://cdn.pixabay.com/photo/2015/03/04/22/35/head-659652_960_720.png";

    /// <summary>
    /// The icon constants hold raw SVG element markup, passed as the Icon or StartIcon parameter of
    /// tab panels and buttons.
    /// </summary>
    private const string AccountTabIcon = "<g><path d=\"M0,0h24v24H0V0z\" fill=\"none\"/></g><g><g><circle cx=\"10\" cy=\"8\" r=\"4\"/><path d=\"M10.67,13.02C10.45,13.01,10.23,13,10,13c-2.42,0-4.68,0.67-6.61,1.82C2.51,15.34,2,16.32,2,17.35V20h9.26 C10.47,18.87,10,17.49,10,16C10,14.93,10.25,13.93,10.67,13.02z\"/><path d=\"M20.75,16c0-0.22-0.03-0.42-0.06-0.63l1.14-1.01l-1-1.73l-1.45,0.49c-0.32-0.27-0.68-0.48-1.08-0.63L18,11h-2l-0.3,1.49 c-0.4,0.15-0.76,0.36-1.08,0.63l-1.45-0.49l-1,1.73l1.14,1.01c-0.03,0.21-0.06,0.41-0.06,0.63s0.03,0.42,0.06,0.63l-1.14,1.01 l1,1.73l1.45-0.49c0.32,0.27,0.68,0.48,1.08,0.63L16,21h2l0.3-1.49c0.4-0.15,0.76-0.36,1.08-0.63l1.45,0.49l1-1.73l-1.14-1.01 C20.72,16.42,20.75,16.22,20.75,16z M17,18c-1.1,0-2-0.9-2-2s0.9-2,2-2s2,0.9,2,2S18.1,18,17,18z\"/></g></g>";

    private const string SecurityTabIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M18 8h-1V6c0-2.76-2.24-5-5-5S7 3.24 7 6v2H6c-1.1 0-2 .9-2 2v10c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V10c0-1.1-.9-2-2-2zm-6 9c-1.1 0-2-.9-2-2s.9-2 2-2 2 .9 2 2-.9 2-2 2zm3.1-9H8.9V6c0-1.71 1.39-3.1 3.1-3.1 1.71 0 3.1 1.39 3.1 3.1v2z\"/>";

    private const string PersonalInfoTabIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z\"/>";

    private const string NotificationTabIcon = "<path d=\"M12 22c1.1 0 2-.9 2-2h-4c0 1.1.89 2 2 2zm6-6v-5c0-3.07-1.64-5.64-4.5-6.32V4c0-.83-.67-1.5-1.5-1.5s-1.5.67-1.5 1.5v.68C7.63 5.36 6 7.92 6 11v5l-2 2v1h16v-1l-2-2z\"/>";

    private const string UploadAvatarIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><path d=\"M3,4V1h2v3h3v2H5v3H3V6H0V4H3z M6,10V7h3V4h7l1.83,2H21c1.1,0,2,0.9,2,2v12c0,1.1-0.9,2-2,2H5c-1.1,0-2-0.9-2-2V10H6z M13,19c2.76,0,5-2.24,5-5s-2.24-5-5-5s-5,2.24-5,5S10.24,19,13,19z M9.8,14c0,1.77,1.43,3.2,3.2,3.2s3.2-1.43,3.2-3.2 s-1.43-3.2-3.2-3.2S9.8,12.23,9.8,14z\"/>";

    private const string DeleteAvatarIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";

    /// <summary>
    /// Replaced as a whole by GetUserInformations on every load, so any passwords typed but not yet
    /// saved are discarded then.
    /// </summary>
    ChangePasswordModel ChangePasswordModel;
    MudPersonalInfoModel PersonalInfoModel;
    /// <summary>
    /// Stays null until a stored picture is read, and is set back to null by DeleteAvatarAsync.
    /// </summary>
    string AvatarUrl;

    [Inject]
    protected IMudProfileAppService MudProfileAppService { get; set; }


    /// <summary>
    /// Nothing is awaited here; the method only prepares state that the first render needs.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Points the L localizer inherited from the base page at this module's resource, so every
        // L["..."] key on the page resolves there.
        LocalizationResource = typeof(BaseModuleResource);
        // Both models must exist before the first render, because BuildAvatar reads
        // PersonalInfoModel.UserName and iterates Roles before any profile has been loaded.
        PersonalInfoModel = new MudPersonalInfoModel();
        ChangePasswordModel = new ChangePasswordModel();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The profile is loaded after the first render rather than in OnInitializedAsync.
            // Until it arrives, the page renders from the empty models created there. The load
            // resumes on the renderer's context, so the models are replaced there.
            await GetUserInformations();
            // Changes made in OnAfterRenderAsync do not trigger a render by themselves, so the
            // page requests one explicitly to show the loaded data.
            await InvokeAsync(StateHasChanged).ConfigureAwait(false);
        }

        await base.OnAfterRenderAsync(firstRender).ConfigureAwait(false);
    }

    /// <summary>
    /// Shared loader used after the first render, after saving personal info and as the Cancel
    /// handler, so each of those paths discards unsaved edits in both forms.
    /// </summary>
    protected async Task GetUserInformations()
    {
        var user = await MudProfileAppService.GetAsync();

        // Runs before the models are rebuilt; if the picture call throws, neither model is
        // replaced.
        await GetProfilePicture();

        ChangePasswordModel = new ChangePasswordModel
        {
            HideOldPasswordInput = !user.HasPassword
        };

        // Mapping replaces the model instance, so fields bound through lambdas in
        // BuildPersonalInfoForm pick up the new object on the next render.
        PersonalInfoModel = ObjectMapper.Map<MudProfileDto, MudPersonalInfoModel>(user);

    }

    /// <summary>
    /// Checks run in a fixed order and each failure returns before the service is called: blank
    /// current password ends silently, then a confirmation mismatch warns, then reuse of the
    /// current password warns.
    /// </summary>
    protected async Task ChangePasswordAsync()
    {
        if (string.IsNullOrWhiteSpace(ChangePasswordModel.CurrentPassword))
        {
            return;
        }

        // Exact, case-sensitive comparison; for example "Secret1" and "secret1" count as different
        // and produce the NewPasswordConfirmFailed warning.
        if (ChangePasswordModel.NewPassword != ChangePasswordModel.NewPasswordConfirm)
        {
            await UiMessageService.Warn(L["NewPasswordConfirmFailed"]).ConfigureAwait(false);
            return;
        }

        // Runs only after the confirmation matched, so it effectively compares the current
        // password against both new entries.
        if (ChangePasswordModel.CurrentPassword == ChangePasswordModel.NewPassword)
        {
            await UiMessageService.Warn(L["NewPasswordSameAsOld"]).ConfigureAwait(false);
            return;
        }

        // Writes through the base page's ProfileAppService, while reads on this page use
        // MudProfileAppService.
        await ProfileAppService.ChangePasswordAsync(new Volo.Abp.Account.ChangePasswordInput
        {
            NewPassword = ChangePasswordModel.NewPassword,
            CurrentPassword = ChangePasswordModel.CurrentPassword
        }).ConfigureAwait(false);

        // Reached only when the service call returns normally; if it throws, the typed values stay
        // in the fields and no success message appears.
        ChangePasswordModel.Clear();

        await UiMessageService.Success(L["PasswordChanged"]).ConfigureAwait(false);
    }

    /// <summary>
    /// Maps the edited model to the library's UpdateProfileDto, saves it, then reloads so the form
    /// shows what the server stored.
    /// </summary>
    protected virtual async Task UpdatePersonalInfoAsync()
    {
        await ProfileAppService.UpdateAsync(ObjectMapper.Map<MudPersonalInfoModel, Volo.Abp.Account.UpdateProfileDto>(PersonalInfoModel)).ConfigureAwait(false);
        await Notify.Success(L["PersonalSettingsSaved"]).ConfigureAwait(false);

        // This reload also resets ChangePasswordModel and refetches the picture.
        await GetUserInformations().ConfigureAwait(false);
    }

    /// <summary>
    /// Reads the stored picture and turns it into an inline data URL for the avatar image.
    /// </summary>
    async Task GetProfilePicture()
    {
        byte[] picture = await MudProfileAppService.GetProfilePictureAsync();

        // A null result leaves AvatarUrl as it was, so clearing the picture is done by
        // DeleteAvatarAsync setting the field itself.
        if (picture != null)
        {
            // Base64 expands the bytes by four characters for every three, so a 3-byte picture
            // becomes a 4-character payload after the image/jpeg prefix.
            AvatarUrl = string.Format("data:image/jpeg;base64,{0}", Convert.ToBase64String(picture));
        }
    }

    /// <summary>
    /// Holds the bytes of the most recent upload from OnFileSelection; nothing else on the page
    /// reads them.
    /// </summary>
    protected byte[] AvatarImage;

    /// <summary>
    /// Stores the chosen image as the user's picture and shows it.
    /// </summary>
    private async Task OnFileSelection(InputFileChangeEventArgs e)
    {
        using var stream = new System.IO.MemoryStream();
        // The read stream allows at most 5 * 1024 * 1024 = 5,242,880 bytes; a larger file makes
        // the read throw, so nothing is stored and the shown picture is unchanged.
        await e.File.OpenReadStream(5 * 1024 * 1024).CopyToAsync(stream);
        AvatarImage = stream.ToArray();
        await MudProfileAppService.SetProfilePictureAsync(AvatarImage);
        // The displayed image is rebuilt from what the service returns, rather than from the
        // uploaded bytes.
        await GetProfilePicture();
    }

    /// <summary>
    /// Removes the stored picture, so the default image shows again.
    /// </summary>
    private async Task DeleteAvatarAsync()
    {
        // Clears the picture on the server by sending null.
        await MudProfileAppService.SetProfilePictureAsync(null);
        // Cleared here because GetProfilePicture keeps the old URL when the service returns no
        // picture; null makes BuildAvatar fall back to DefaultAvatarUrl.
        AvatarUrl = null;
    }

    /// <summary>
    /// Builds the page in code rather than Razor markup. Each RenderFragment method has its own
    /// sequence numbers starting at 0, and they must stay constant literals so Blazor's diff can
    /// match frames between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 2);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildTabs);
        builder.CloseComponent();
    }

    private void BuildTabs(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTabs>(0);
        builder.AddAttribute(1, "Rounded", true);
        builder.AddAttribute(2, "ApplyEffectsToContainer", true);
        builder.AddAttribute(3, "Border", true);
        builder.AddAttribute(4, "PanelClass", "pa-6");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildTabPanels);
        builder.CloseComponent();
    }

    /// <summary>
    /// Four tabs, with sequence numbers 0 to 15 kept unique inside this one fragment; the personal
    /// info and notification tabs show only an empty MudText.
    /// </summary>
    private void BuildTabPanels(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTabPanel>(0);
        builder.AddAttribute(1, "Icon", AccountTabIcon);
        builder.AddAttribute(2, "Text", L["ProfileTab:Account"].Value);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildAccountTab);
        builder.CloseComponent();

        builder.OpenComponent<MudTabPanel>(4);
        builder.AddAttribute(5, "Text", L["ProfileTab:Security"].Value);
        builder.AddAttribute(6, "Icon", SecurityTabIcon);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildSecurityTab);
        builder.CloseComponent();

        builder.OpenComponent<MudTabPanel>(8);
        builder.AddAttribute(9, "Text", L["ProfileTab:PersonalInfo"].Value);
        builder.AddAttribute(10, "Icon", PersonalInfoTabIcon);
        builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildEmptyText);
        builder.CloseComponent();

        builder.OpenComponent<MudTabPanel>(12);
        builder.AddAttribute(13, "Text", L["ProfileTab:Notification"].Value);
        builder.AddAttribute(14, "Icon", NotificationTabIcon);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildEmptyText);
        builder.CloseComponent();
    }

    /// <summary>
    /// Placeholder content shared by the two tabs that have no form.
    /// </summary>
    private void BuildEmptyText(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.CloseComponent();
    }

    /// <summary>
    /// On medium screens and up the avatar column takes 4 of 12 grid columns and the form 8; at xs
    /// both take 12 and stack vertically.
    /// </summary>
    private void BuildAccountTab(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(0);
            grid.AddAttribute(1, "md", 4);
            grid.AddAttribute(2, "xs", 12);
            grid.AddAttribute(3, "ChildContent", (RenderFragment)BuildAvatarColumn);
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(4);
            grid.AddAttribute(5, "md", 8);
            grid.AddAttribute(6, "xs", 12);
            grid.AddAttribute(7, "ChildContent", (RenderFragment)BuildPersonalInfoForm);
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildAvatarColumn(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudStack>(0);
        builder.AddAttribute(1, "AlignItems", AlignItems.Center);
        builder.AddAttribute(2, "Spacing", 1);
        builder.AddAttribute(3, "Justify", Justify.Center);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildAvatar);
        builder.CloseComponent();
    }

    private void BuildAvatar(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudImage>(0);
        // Whitespace-only URLs count as missing here, the same as null.
        builder.AddAttribute(1, "Src", string.IsNullOrWhiteSpace(AvatarUrl) ? DefaultAvatarUrl : AvatarUrl);
        builder.AddAttribute(2, "Height", 100);
        builder.AddAttribute(3, "Width", 100);
        // Before the profile loads this is the empty model's UserName, so the alt text starts out
        // null.
        builder.AddAttribute(4, "Alt", PersonalInfoModel.UserName);
        builder.AddAttribute(5, "Elevation", 0);
        builder.AddAttribute(6, "Class", "rounded-lg");
        builder.CloseComponent();

        builder.OpenComponent<InputFile>(7);
        // The id links this hidden input to the label-rendered upload button in
        // BuildAvatarButtons, whose for attribute opens the file picker.
        builder.AddAttribute(8, "id", "fileInput");
        builder.AddAttribute(9, "hidden", true);
        builder.AddAttribute(10, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnFileSelection));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(11);
        builder.AddAttribute(12, "Typo", Typo.subtitle1);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(text =>
        {
            // Surname is shown first, then a space, then Name.
            text.AddContent(0, PersonalInfoModel.Surname);
            text.AddContent(1, " ");
            text.AddContent(2, PersonalInfoModel.Name);
        }));
        builder.CloseComponent();

        // Every chip in the loop reuses sequences 14 to 18, which Blazor allows inside a loop; an
        // empty Roles list renders no chips.
        foreach (string role in PersonalInfoModel.Roles)
        {
            builder.OpenComponent<MudChip<string>>(14);
            builder.AddAttribute(15, "Size", Size.Small);
            builder.AddAttribute(16, "Label", true);
            builder.AddAttribute(17, "Color", Color.Info);
            builder.AddAttribute(18, "Text", role);
            builder.CloseComponent();
        }

        builder.OpenComponent<MudChip<string>>(19);
        builder.AddAttribute(20, "Label", true);
        builder.AddAttribute(21, "Color", Color.Success);
        builder.AddAttribute(22, "Size", Size.Small);
        // Status is shown as-is in a success-colored chip, even when it is null or empty.
        builder.AddAttribute(23, "Text", PersonalInfoModel.Status);
        builder.CloseComponent();

        builder.OpenComponent<MudStack>(24);
        builder.AddAttribute(25, "Spacing", 1);
        builder.AddAttribute(26, "AlignItems", AlignItems.Center);
        builder.AddAttribute(27, "ChildContent", (RenderFragment)BuildAvatarButtons);
        builder.CloseComponent();
    }

    private void BuildAvatarButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTooltip>(0);
        builder.AddAttribute(1, "Text", L["AccountTab:AvatarWarning"].Value);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(tooltip =>
        {
            tooltip.OpenComponent<MudButton>(0);
            // Rendering the button as a label with for = "fileInput" makes a click open the hidden
            // InputFile instead of running a handler.
            tooltip.AddAttribute(1, "HtmlTag", "label");
            tooltip.AddAttribute(2, "Variant", Variant.Text);
            tooltip.AddAttribute(3, "Color", Color.Primary);
            tooltip.AddAttribute(4, "StartIcon", UploadAvatarIcon);
            tooltip.AddAttribute(5, "for", "fileInput");
            tooltip.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["AccountTab:UpdateAvatar"].Value)));
            tooltip.CloseComponent();
        }));
        builder.CloseComponent();

        // Sequence numbers continue from 3 because the tooltip above used 0 to 2 in this same
        // fragment.
        builder.OpenComponent<MudButton>(3);
        builder.AddAttribute(4, "Variant", Variant.Text);
        builder.AddAttribute(5, "Color", Color.Default);
        builder.AddAttribute(6, "StartIcon", DeleteAvatarIcon);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["AccountTab:DeleteAvatar"].Value)));
        builder.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAvatarAsync));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each field passes a lambda naming the model property for validation, the current value, and
    /// a setter, which together give manual two-way binding to PersonalInfoModel.
    /// </summary>
    private void BuildPersonalInfoForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "Class", "mt-4 mb-4");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(0);
            grid.AddAttribute(1, "xs", 12);
            grid.AddAttribute(2, "md", 12);
            grid.AddAttribute(3, "ChildContent", (RenderFragment)(item => BuildTextField(item, () => PersonalInfoModel.Name, L["DisplayName:Name"].Value, PersonalInfoModel.Name, value => PersonalInfoModel.Name = value)));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(4);
            grid.AddAttribute(5, "xs", 12);
            grid.AddAttribute(6, "md", 12);
            grid.AddAttribute(7, "ChildContent", (RenderFragment)(item => BuildTextField(item, () => PersonalInfoModel.Surname, L["DisplayName:Surname"].Value, PersonalInfoModel.Surname, value => PersonalInfoModel.Surname = value)));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(8);
            grid.AddAttribute(9, "xs", 12);
            grid.AddAttribute(10, "md", 12);
            grid.AddAttribute(11, "ChildContent", (RenderFragment)(item => BuildTextField(item, () => PersonalInfoModel.Email, L["DisplayName:Email"].Value, PersonalInfoModel.Email, value => PersonalInfoModel.Email = value)));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(12);
            grid.AddAttribute(13, "xs", 12);
            grid.AddAttribute(14, "md", 12);
            grid.AddAttribute(15, "ChildContent", (RenderFragment)(item => BuildTextField(item, () => PersonalInfoModel.PhoneNumber, L["DisplayName:PhoneNumber"].Value, PersonalInfoModel.PhoneNumber, value => PersonalInfoModel.PhoneNumber = value)));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(16);
            grid.AddAttribute(17, "md", 12);
            grid.AddAttribute(18, "ChildContent", (RenderFragment)BuildPersonalInfoButtons);
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shared by the four personal info fields; each call sits in its own item fragment, so its
    /// sequence numbers 0 to 6 never collide.
    /// </summary>
    private void BuildTextField(RenderTreeBuilder builder, Expression<Func<string>> field, string label, string value, Action<string> valueChanged)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddAttribute(1, "Variant", Variant.Outlined);
        builder.AddAttribute(2, "Margin", Margin.Dense);
        builder.AddAttribute(3, "For", field);
        builder.AddAttribute(4, "Label", label);
        builder.AddAttribute(5, "Value", value);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
        builder.CloseComponent();
    }

    private void BuildPersonalInfoButtons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "Variant", Variant.Filled);
        builder.AddAttribute(2, "Color", Color.Primary);
        builder.AddAttribute(3, "Class", "ml-auto");
        builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, UpdatePersonalInfoAsync));
        builder.AddAttribute(5, "ButtonType", ButtonType.Submit);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["Save Changes"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(7);
        builder.AddAttribute(8, "Variant", Variant.Outlined);
        // Cancel reloads the profile, so edited but unsaved fields return to the stored values.
        builder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GetUserInformations));
        builder.AddAttribute(10, "Color", Color.Default);
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["Cancel"].Value)));
        builder.CloseComponent();
    }

    private void BuildSecurityTab(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(0);
            grid.AddAttribute(1, "md", 6);
            grid.AddAttribute(2, "xs", 12);
            grid.AddAttribute(3, "ChildContent", (RenderFragment)BuildPasswordFields);
            grid.CloseComponent();

            // Empty half-width item, leaving the right half blank beside the password fields on
            // medium screens.
            grid.OpenComponent<MudItem>(4);
            grid.AddAttribute(5, "md", 6);
            grid.AddAttribute(6, "xs", 12);
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(7);
            grid.AddAttribute(8, "md", 12);
            grid.AddAttribute(9, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudButton>(0);
                item.AddAttribute(1, "Variant", Variant.Filled);
                item.AddAttribute(2, "Color", Color.Primary);
                // Save on this tab runs only the password change; personal info is saved from the
                // account tab.
                item.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangePasswordAsync));
                item.AddAttribute(4, "ButtonType", ButtonType.Submit);
                item.AddAttribute(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, L["Save Changes"].Value)));
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildPasswordFields(RenderTreeBuilder builder)
    {
        // Guards against a missing model; OnInitializedAsync and GetUserInformations normally keep
        // it set.
        if (ChangePasswordModel != null)
        {
            builder.OpenComponent<MudStack>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(stack =>
            {
                // Only the current password field is Immediate, so its value updates on each
                // keystroke, while the other two update when the field commits its value.
                BuildPasswordField(stack, 0, () => ChangePasswordModel.CurrentPassword, L["DisplayName:CurrentPassword"].Value, ChangePasswordModel.CurrentPassword, value => ChangePasswordModel.CurrentPassword = value, true);
                BuildPasswordField(stack, 1, () => ChangePasswordModel.NewPassword, L["DisplayName:NewPassword"].Value, ChangePasswordModel.NewPassword, value => ChangePasswordModel.NewPassword = value, false);
                BuildPasswordField(stack, 2, () => ChangePasswordModel.NewPasswordConfirm, L["DisplayName:ConfirmPassword"].Value, ChangePasswordModel.NewPasswordConfirm, value => ChangePasswordModel.NewPasswordConfirm = value, false);
            }));
            builder.CloseComponent();
        }
    }

    private void BuildPasswordField(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field, string label, string value, Action<string> valueChanged, bool immediate)
    {
        // The region gives each of the three calls its own sequence scope, so the inner numbers 0
        // to 10 can repeat across calls in the same stack fragment.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudExtensions.MudPasswordField<string>>(0);
        builder.AddAttribute(1, "Immediate", immediate);
        builder.AddAttribute(2, "InputType", InputType.Password);
        builder.AddAttribute(3, "PasswordMode", true);
        // Marks the field as required in the component; ChangePasswordAsync does its own checks
        // before calling the service.
        builder.AddAttribute(4, "Required", true);
        builder.AddAttribute(5, "Variant", Variant.Outlined);
        builder.AddAttribute(6, "Margin", Margin.Dense);
        builder.AddAttribute(7, "For", field);
        builder.AddAttribute(8, "Label", label);
        builder.AddAttribute(9, "Value", value);
        builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
