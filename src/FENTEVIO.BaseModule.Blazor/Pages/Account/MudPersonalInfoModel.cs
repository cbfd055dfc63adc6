using System.Collections.Generic;

namespace FENTEVIO.BaseModule.Blazor.Pages.Account;

/// <summary>
/// The profile page's personal info, mapped from MudProfileDto and saved as UpdateProfileDto.
/// </summary>
public class MudPersonalInfoModel
{
    public string UserName { get; set; }

    public string Name { get; set; }

    public string Surname { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }

    public List<string> Roles { get; set; } = new();

    public string Status { get; set; }
}
