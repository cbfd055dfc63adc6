// Stand-in for Volo.Abp.Account(.Application.Contracts, .Blazor) and Volo.Abp.Identity.Blazor (not served
// here): the profile service contract, and the modules whose pages (the profile page) the router finds and
// whose permissions are listed.
using System.Threading.Tasks;
using Volo.Abp.AspNetCore.Components.Web.Theming;
using Volo.Abp.AspNetCore.Components.Web.Theming.Routing;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;
using Volo.Abp.PermissionManagement;

namespace Volo.Abp.Account
{
    /// <summary>
    /// Unlike ABP's IProfileAppService, this contract has no GetAsync, and its UpdateAsync returns
    /// no ProfileDto.
    /// </summary>
    public interface IProfileAppService
    {
        Task UpdateAsync(UpdateProfileDto input);

        /// <summary>
        /// Throws when the current password is wrong.
        /// </summary>
        Task ChangePasswordAsync(ChangePasswordInput input);
    }

    public class UpdateProfileDto
    {
        public string UserName { get; set; }

        public string Name { get; set; }

        public string Surname { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }
    }

    public class ChangePasswordInput
    {
        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }
    }
}

namespace Volo.Abp.Account.Blazor
{
    [DependsOn(typeof(AbpAspNetCoreComponentsWebThemingModule), typeof(AbpAutoMapperModule))]
    public class AbpAccountBlazorModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpRouterOptions>(options => options.AdditionalAssemblies.Add(typeof(AbpAccountBlazorModule).Assembly));
        }
    }
}

namespace Volo.Abp.Identity.Blazor
{
    [DependsOn(typeof(AbpAspNetCoreComponentsWebThemingModule), typeof(AbpAutoMapperModule))]
    public class AbpIdentityBlazorModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // ABP defines these permissions in Identity's application contracts, localised and
            // with create, update and delete children, while here two are listed with fixed
            // English names.
            Configure<PermissionDefinitionOptions>(options => options.Groups.Add(new PermissionGroupDto
            {
                Name = "AbpIdentity",
                DisplayName = "Identity management",
                Permissions =
                {
                    new PermissionGrantInfoDto { Name = "AbpIdentity.Roles", DisplayName = "Role management" },
                    new PermissionGrantInfoDto { Name = "AbpIdentity.Users", DisplayName = "User management" }
                }
            }));
        }
    }
}
