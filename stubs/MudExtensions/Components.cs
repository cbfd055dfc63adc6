// Stand-in for CodeBeam.MudBlazor.Extensions (not served here): thin wrappers over MudBlazor's inputs.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace MudExtensions;

/// <summary>
/// A text field whose input is masked while PasswordMode is on.
/// </summary>
public class MudPasswordField<T> : MudTextField<T>
{
    [Parameter]
    public bool PasswordMode { get; set; }

    protected override void OnParametersSet()
    {
        InputType = PasswordMode ? InputType.Password : InputType;
        base.OnParametersSet();
    }
}

/// <summary>
/// A select over a collection of items, each shown through ToStringFunc.
/// </summary>
public class MudSelectExtended<T> : ComponentBase
{
    [Parameter]
    public ICollection<T> ItemCollection { get; set; }

    /// <summary>
    /// Asks for a search box over the items; MudBlazor's select has none, so the list is shown whole.
    /// </summary>
    [Parameter]
    public bool SearchBox { get; set; }

    [Parameter]
    public T Value { get; set; }

    [Parameter]
    public EventCallback<T> ValueChanged { get; set; }

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public Func<T, string> ToStringFunc { get; set; }

    /// <summary>
    /// The shown item: the bound Value, else the last one the user chose.
    /// </summary>
    private T _selected;

    public override Task SetParametersAsync(ParameterView parameters)
    {
        if (parameters.TryGetValue<T>(nameof(Value), out var value))
        {
            _selected = value;
        }

        return base.SetParametersAsync(parameters);
    }

    private Task OnValueChanged(T value)
    {
        _selected = value;
        return ValueChanged.InvokeAsync(value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<T>>(0);
        builder.AddAttribute(1, "Label", Label);
        builder.AddAttribute(2, "Value", _selected);
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<T>(this, OnValueChanged));
        builder.AddAttribute(4, "ToStringFunc", ToStringFunc);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var item in ItemCollection)
            {
                items.OpenComponent<MudSelectItem<T>>(6);
                items.AddAttribute(7, "Value", item);
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
