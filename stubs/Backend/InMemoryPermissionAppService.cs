// Stand-in for the permission management backend: lists the permission definitions that the modules
// registered; this stand-in keeps no grants.
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.PermissionManagement;

namespace Backend;

public class InMemoryPermissionAppService : IPermissionAppService, ITransientDependency
{
    private readonly PermissionDefinitionOptions _options;

    public InMemoryPermissionAppService(IOptions<PermissionDefinitionOptions> options)
    {
        _options = options.Value;
    }

    public Task<GetPermissionListResultDto> GetAsync(string providerName, string providerKey)
    {
        return Task.FromResult(new GetPermissionListResultDto { Groups = _options.Groups });
    }
}
