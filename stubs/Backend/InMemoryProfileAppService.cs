// Stand-in for the account backend: one signed-in user, with profile fields, password, roles, active
// flag and picture kept in memory.
using System.Collections.Generic;
using System.Threading.Tasks;
using FENTEVIO.BaseModule.Account;
using Volo.Abp;
using Volo.Abp.Account;
using Volo.Abp.DependencyInjection;

namespace Backend;

[ExposeServices(typeof(IProfileAppService), typeof(IMudProfileAppService), IncludeSelf = true)]
public class InMemoryProfileAppService : IProfileAppService, IMudProfileAppService, ISingletonDependency
{
    private readonly object _lock = new();
    private string _userName = "admin";
    private string _name = "Admin";
    private string _surname = "User";
    private string _email = "admin@example.com";
    private string _phoneNumber;
    private string _password = "1q2w3E*";
    private readonly List<string> _roles = new() { "admin" };
    private readonly bool _isActive = true;
    private byte[] _picture;

    public Task<MudProfileDto> GetAsync()
    {
        lock (_lock)
        {
            return Task.FromResult(new MudProfileDto
            {
                UserName = _userName,
                Name = _name,
                Surname = _surname,
                Email = _email,
                PhoneNumber = _phoneNumber,
                Roles = new List<string>(_roles),
                Status = _isActive ? "Active" : "Inactive",
                HasPassword = _password != null
            });
        }
    }

    public Task UpdateAsync(UpdateProfileDto input)
    {
        lock (_lock)
        {
            // Every field is taken as given, without the duplicate user name and e-mail checks
            // that ASP.NET Core Identity applies in ABP's profile service.
            _userName = input.UserName;
            _name = input.Name;
            _surname = input.Surname;
            _email = input.Email;
            _phoneNumber = input.PhoneNumber;
            return Task.CompletedTask;
        }
    }

    public Task ChangePasswordAsync(ChangePasswordInput input)
    {
        lock (_lock)
        {
            // The password is compared as plain text and any NewPassword is accepted, while ABP's
            // service goes through ASP.NET Core Identity, which checks the hash and enforces the
            // password rules.
            if (input.CurrentPassword != _password)
            {
                throw new BusinessException(message: "Incorrect password.");
            }

            _password = input.NewPassword;
            return Task.CompletedTask;
        }
    }

    public Task<byte[]> GetProfilePictureAsync()
    {
        lock (_lock)
        {
            return Task.FromResult(_picture);
        }
    }

    public Task SetProfilePictureAsync(byte[] picture)
    {
        lock (_lock)
        {
            _picture = picture;
            return Task.CompletedTask;
        }
    }
}
