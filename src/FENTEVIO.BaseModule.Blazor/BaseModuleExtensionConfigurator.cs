namespace FENTEVIO.BaseModule.Blazor;

/// <summary>
/// The place for this module's extension properties on other modules' objects; it adds none yet.
/// </summary>
public static class BaseModuleExtensionConfigurator
{
    public static void Configure()
    {
    }
}
