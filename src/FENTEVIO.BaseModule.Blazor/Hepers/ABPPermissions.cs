namespace FENTEVIO.BaseModule.Blazor.Hepers;

/// <summary>
/// Permission names of the framework modules whose pages this module hosts.
/// </summary>
public static class ABPPermissions
{
    public static class DynamicMenu
    {
        public static class MenuItems
        {
            public const string Default = "EasyAbp.Abp.DynamicMenu.MenuItem";
            public const string Create = Default + ".Create";
            public const string Update = Default + ".Update";
            public const string Delete = Default + ".Delete";
        }
    }
}
