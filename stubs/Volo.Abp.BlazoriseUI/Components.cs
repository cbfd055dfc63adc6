// Stand-in for Volo.Abp.BlazoriseUI's layout parts (not served here). Page alerts, page progress and a
// validation summary render nothing, as they do when nothing has been raised.
using Microsoft.AspNetCore.Components;

namespace Volo.Abp.BlazoriseUI.Components;

public class PageAlert : ComponentBase
{
}

public class UiPageProgress : ComponentBase
{
}

public class AbpValidationSummary : ComponentBase
{
}
