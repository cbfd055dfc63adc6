// Stand-in for Volo.Abp.Authorization's batch permission checker (not served here): Use makes one
// checker the current one for a block, so that the permission requirements raised in it are gathered.
using System;
using System.Threading;
using Volo.Abp.SimpleStateChecking;

namespace Volo.Abp.Authorization.Permissions;

public class RequirePermissionsSimpleBatchStateChecker<TState>
    where TState : IHasSimpleStateCheckers<TState>
{
    private static readonly AsyncLocal<RequirePermissionsSimpleBatchStateChecker<TState>> CurrentChecker = new();

    public static IDisposable Use(RequirePermissionsSimpleBatchStateChecker<TState> checker)
    {
        var previous = CurrentChecker.Value;
        CurrentChecker.Value = checker;
        return new DisposeAction(() => CurrentChecker.Value = previous);
    }
}
