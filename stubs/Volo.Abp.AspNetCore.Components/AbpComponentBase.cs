// Stand-in for Volo.Abp.AspNetCore.Components' component base (not served here): localisation from
// LocalizationResource, the object mapper, messages and notifications, and errors from event handlers
// shown to the user instead of ending the circuit.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.AspNetCore.Components.Notifications;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.AspNetCore.Components;

public abstract class AbpComponentBase : ComponentBase, IHandleEvent
{
    private Type _localizationResource;
    private IStringLocalizer _localizer;

    [Inject]
    protected IStringLocalizerFactory StringLocalizerFactory { get; set; }

    [Inject]
    protected IObjectMapper ObjectMapper { get; set; }

    [Inject]
    protected IUiMessageService Message { get; set; }

    [Inject]
    protected IUiNotificationService Notify { get; set; }

    protected Type LocalizationResource
    {
        get => _localizationResource;
        set
        {
            _localizationResource = value;
            _localizer = null;
        }
    }

    /// <summary>
    /// Unlike ABP's base, which falls back to the default resource when none is set, this passes a
    /// null LocalizationResource to Create as it is.
    /// </summary>
    protected IStringLocalizer L => _localizer ??= StringLocalizerFactory.Create(LocalizationResource);

    Task IHandleEvent.HandleEventAsync(EventCallbackWorkItem callback, object arg)
    {
        var task = InvokeEventAsync(callback, arg);
        StateHasChanged();
        return task;
    }

    private async Task InvokeEventAsync(EventCallbackWorkItem callback, object arg)
    {
        try
        {
            await callback.InvokeAsync(arg);
        }
        catch (Exception exception)
        {
            await HandleErrorAsync(exception);
        }

        StateHasChanged();
    }

    protected virtual Task HandleErrorAsync(Exception exception)
    {
        return Message.Error(exception.Message);
    }
}
