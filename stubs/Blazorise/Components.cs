// Stand-in for Blazorise's layout components (Blazorise's licence bars it here): each is a plain div
// around its content, keeping the attributes it is given.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazorise;

public abstract class BlazoriseDiv : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> Attributes { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}

public class Card : BlazoriseDiv
{
}

public class CardHeader : BlazoriseDiv
{
}

public class CardBody : BlazoriseDiv
{
}

public class Row : BlazoriseDiv
{
}

public class Column : BlazoriseDiv
{
    [Parameter]
    public ColumnSize ColumnSize { get; set; }
}

public class ColumnSize
{
    public static ColumnSize IsAuto { get; } = new();
}
