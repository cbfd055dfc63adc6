namespace FENTEVIO.BaseModule.Localization;

/// <summary>
/// The module's strings, read through IStringLocalizer&lt;BaseModuleResource&gt; from BaseModuleResource.resx.
/// </summary>
public class BaseModuleResource
{
}
