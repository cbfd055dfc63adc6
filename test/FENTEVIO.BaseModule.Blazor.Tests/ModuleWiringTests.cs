/*
 * Starts the host and checks that IMenuManager and MenuManager both resolve to BaseMenuManager,
 * and that the AutoMapper object mapper's validated profiles pass validation.
 */
using Volo.Abp.AutoMapper;
using Volo.Abp.ObjectMapping;
using Volo.Abp.UI.Navigation;
using Xunit;

namespace FENTEVIO.BaseModule.Blazor.Tests;

public class ModuleWiringTests : ModuleTestBase
{
    [Fact]
    public void Module_starts_replaces_the_menu_manager_and_validates_its_profile()
    {
        Assert.IsType<BaseMenuManager>(Get<IMenuManager>());
        Assert.IsType<BaseMenuManager>(Get<MenuManager>());
        var mapper = Assert.IsType<AutoMapperObjectMapper>(Get<IObjectMapper>());
        mapper.ValidateProfiles();
    }
}
