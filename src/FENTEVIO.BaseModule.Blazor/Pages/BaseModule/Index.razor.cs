/*
 * Renders the page at /BaseModule as a fixed heading followed by one paragraph, whose text is
 * looked up under the SamplePageMessage key through the injected localizer, so it follows the
 * current UI culture.
 */
using FENTEVIO.BaseModule.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace FENTEVIO.BaseModule.Blazor.Pages.BaseModule
{
    [Route("/BaseModule")]
    public class Index : ComponentBase
    {
        [Inject]
        private IStringLocalizer<BaseModuleResource> L { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>BaseModule</h1>\r\n");
            builder.OpenElement(1, "p");
            builder.AddContent(2, L["SamplePageMessage"].Value);
            builder.CloseElement();
        }
    }
}
