/*
 * Defines a single public string constant, Prefix, whose value is BaseModule.
 */
namespace FENTEVIO.BaseModule.Blazor.Menus;

public class BaseModuleMenus
{
    public const string Prefix = "BaseModule";
}
