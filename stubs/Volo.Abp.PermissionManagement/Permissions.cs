// Stand-in for Volo.Abp.PermissionManagement(.Application.Contracts) (not served here): the permission
// list service and its DTOs, and the options where modules register their permission definitions.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Volo.Abp.PermissionManagement;

public interface IPermissionAppService
{
    Task<GetPermissionListResultDto> GetAsync(string providerName, string providerKey);
}

public class GetPermissionListResultDto
{
    public List<PermissionGroupDto> Groups { get; set; } = new();
}

public class PermissionGroupDto
{
    public string Name { get; set; }

    public string DisplayName { get; set; }

    public List<PermissionGrantInfoDto> Permissions { get; set; } = new();
}

public class PermissionGrantInfoDto
{
    public string Name { get; set; }

    public string DisplayName { get; set; }
}

public class PermissionDefinitionOptions
{
    public List<PermissionGroupDto> Groups { get; } = new();
}
