// Stand-in for Volo.Abp.Account.Blazor's profile page (not served here): the route and the services that
// a replacing page uses; the page itself is the replacement's to render.
using Microsoft.AspNetCore.Components;
using Volo.Abp.AspNetCore.Components;
using Volo.Abp.AspNetCore.Components.Messages;

namespace Volo.Abp.Account.Blazor.Pages.Account;

[Route("/account/manage-profile")]
public class AccountManage : AbpComponentBase
{
    [Inject]
    protected IProfileAppService ProfileAppService { get; set; }

    protected IUiMessageService UiMessageService => Message;
}

public class ChangePasswordModel
{
    public string CurrentPassword { get; set; }

    public string NewPassword { get; set; }

    public string NewPasswordConfirm { get; set; }

    public bool HideOldPasswordInput { get; set; }

    public void Clear()
    {
        CurrentPassword = null;
        NewPassword = null;
        NewPasswordConfirm = null;
    }
}
