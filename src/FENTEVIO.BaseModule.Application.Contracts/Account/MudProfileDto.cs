/*
 * Profile data that the profile service returns. Roles starts as an empty list, so it is not null
 * unless a caller sets it to null.
 */
using System.Collections.Generic;

namespace FENTEVIO.BaseModule.Account;

public class MudProfileDto
{
    public string UserName { get; set; }

    public string Name { get; set; }

    public string Surname { get; set; }

    public string Email { get; set; }

    public string PhoneNumber { get; set; }

    public List<string> Roles { get; set; } = new();

    public string Status { get; set; }

    public bool HasPassword { get; set; }
}
