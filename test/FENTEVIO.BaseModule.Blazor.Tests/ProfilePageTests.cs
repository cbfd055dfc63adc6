/*
 * Renders ABP's account manage page inside MainLayout and checks that the module's AccountManage
 * is used in its place. The tests then drive the personal info form, the Security tab's password
 * change and the avatar upload and delete. The results are checked against IMudProfileAppService
 * and, for the password, ABP's IProfileAppService. Each test starts from the host's seeded admin
 * user and waits for its email to render before acting.
 */
#nullable enable
using AngleSharp.Dom;
using Bunit;
using FENTEVIO.BaseModule.Account;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using MudExtensions;
using Volo.Abp.Account;
using Volo.Abp.AspNetCore.Components.Web.BasicTheme.Themes.Basic;
using Xunit;
using AccountManage = FENTEVIO.BaseModule.Blazor.Pages.Account.AccountManage;
using BaseAccountManage = Volo.Abp.Account.Blazor.Pages.Account.AccountManage;

namespace FENTEVIO.BaseModule.Blazor.Tests;

public class ProfilePageTests : ModuleTestBase
{
    /// <summary>
    /// Shown whenever no profile picture is stored.
    /// </summary>
    private const string DefaultAvatar = "https://cdn.pixabay.com/photo/2015/03/04/22/35/head-659652_960_720.png";

    private IMudProfileAppService Profile => Get<IMudProfileAppService>();

    private IRenderedComponent<MainLayout> RenderPage()
    {
        var cut = RenderInLayout<BaseAccountManage>();
        // The profile loads after the first render, so the helper waits until the user's email
        // appears.
        cut.WaitForAssertion(() => Assert.Contains("admin@example.com", cut.Markup));
        return cut;
    }

    private static IElement Button(IRenderedComponent<MainLayout> cut, string text) =>
        cut.FindAll("button, label").Last(b => b.TextContent.Trim() == text);

    private static IElement Input(IRenderedComponent<MainLayout> cut, string label) =>
        cut.FindComponents<MudTextField<string>>().Single(f => f.Instance.Label == label).Find("input");

    /// <summary>
    /// Find returns the first img in the layout, which these tests treat as the avatar.
    /// </summary>
    private static string Avatar(IRenderedComponent<MainLayout> cut) => cut.Find("img").GetAttribute("src")!;

    private static string MessageBox(IRenderedComponent<MainLayout> cut)
    {
        string text = "";
        // The text is captured inside the retrying assertion, because the box opens
        // asynchronously.
        cut.WaitForAssertion(() => text = cut.Find(".mud-message-box").TextContent);
        Fire(cut, () => Button(cut, "OK").Click());
        // Waits until the box is closed, so the next Fill does not find a stale one.
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".mud-message-box")));
        return text;
    }

    [Fact]
    public async Task Page_replaces_the_account_page_and_shows_the_stored_profile()
    {
        await Profile.SetProfilePictureAsync(new byte[] { 1, 2, 3 });

        var cut = RenderPage();

        Assert.IsType<AccountManage>(cut.FindComponent<BaseAccountManage>().Instance);
        // The bytes 1, 2, 3 encode in base64 as AQID, and the page labels the data URL as JPEG.
        Assert.Equal("data:image/jpeg;base64,AQID", Avatar(cut));
        // The subtitle shows the surname before the name.
        Assert.Equal("User Admin", cut.Find(".mud-typography-subtitle1").TextContent);
        Assert.Equal(new[] { "admin", "Active" }, cut.FindAll(".mud-chip").Select(c => c.TextContent.Trim()));
        Assert.Equal("Admin", Input(cut, "Name").GetAttribute("value"));
        Assert.Equal("admin@example.com", Input(cut, "Email address").GetAttribute("value"));
        // No text carrying the ProfileTab: prefix may appear in the markup.
        Assert.DoesNotContain("ProfileTab:", cut.Markup);
    }

    [Fact]
    public async Task Save_stores_the_personal_info_and_Cancel_drops_unsaved_edits()
    {
        var cut = RenderPage();

        Fire(cut, () => Input(cut, "Name").Change("Jane"));
        Fire(cut, () => Input(cut, "Phone number").Change("555"));
        Fire(cut, () => Button(cut, "Save changes").Click());
        cut.WaitForAssertion(() => Assert.Contains("Personal settings saved.", cut.Markup));
        var saved = await Profile.GetAsync();
        // Saving changes Name and PhoneNumber but leaves UserName as it was.
        Assert.Equal(("Jane", "555", "admin"), (saved.Name, saved.PhoneNumber, saved.UserName));

        Fire(cut, () => Input(cut, "Surname").Change("Unsaved"));
        Fire(cut, () => Button(cut, "Cancel").Click());
        // Cancel restores the stored surname, and nothing new is stored.
        cut.WaitForAssertion(() => Assert.Equal("User", Input(cut, "Surname").GetAttribute("value")));
        Assert.Equal("User", (await Profile.GetAsync()).Surname);
    }

    [Fact]
    public async Task Change_password_follows_its_rules_and_shows_the_services_error()
    {
        var cut = RenderPage();
        Fire(cut, () => cut.FindAll(".mud-tab").Single(t => t.TextContent.Trim() == "Security").Click());
        void Fill(string current, string next, string confirm)
        {
            // Field order is current, new, confirm. The current password is typed with Input,
            // while the other two use Change.
            Fire(cut, () => cut.FindComponents<MudPasswordField<string>>()[0].Find("input").Input(current));
            Fire(cut, () => cut.FindComponents<MudPasswordField<string>>()[1].Find("input").Change(next));
            Fire(cut, () => cut.FindComponents<MudPasswordField<string>>()[2].Find("input").Change(confirm));
            Fire(cut, () => Button(cut, "Save changes").Click());
        }

        Fill("", "New1!", "New1!");
        // With an empty current password the form stops the request, so no message box opens.
        Assert.Empty(cut.FindAll(".mud-message-box"));

        Fill("1q2w3E*", "New1!", "Other1!");
        Assert.Contains("Please confirm the new password.", MessageBox(cut));

        Fill("1q2w3E*", "1q2w3E*", "1q2w3E*");
        Assert.Contains("The new password must differ from the current one.", MessageBox(cut));

        Fill("wrong", "New1!", "New1!");
        // A wrong current password is rejected by the service, and its error appears in the
        // message box.
        Assert.Contains("Incorrect password.", MessageBox(cut));

        Fill("1q2w3E*", "New1!", "New1!");
        Assert.Contains("Your password has been changed.", MessageBox(cut));
        // After a successful change, every password field is cleared.
        Assert.All(cut.FindComponents<MudPasswordField<string>>(), f => Assert.Null(f.Instance.Value));
        // Changing again with New1! as the current password proves that New1! was really stored.
        await Get<IProfileAppService>().ChangePasswordAsync(new ChangePasswordInput { CurrentPassword = "New1!", NewPassword = "New2!" });
    }

    [Fact]
    public async Task Avatar_upload_stores_and_shows_the_image_and_delete_brings_back_the_default()
    {
        var cut = RenderPage();
        Assert.Equal(DefaultAvatar, Avatar(cut));

        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(new byte[] { 1, 2, 3 }, "avatar.png"));
        // The uploaded bytes are stored unchanged and shown as a JPEG data URL, even though the
        // file is named avatar.png.
        cut.WaitForAssertion(() => Assert.Equal("data:image/jpeg;base64,AQID", Avatar(cut)));
        Assert.Equal(new byte[] { 1, 2, 3 }, await Profile.GetProfilePictureAsync());

        Fire(cut, () => Button(cut, "Delete avatar").Click());
        // Deleting removes the stored picture and brings back the default image.
        cut.WaitForAssertion(() => Assert.Equal(DefaultAvatar, Avatar(cut)));
        Assert.Null(await Profile.GetProfilePictureAsync());
    }
}
