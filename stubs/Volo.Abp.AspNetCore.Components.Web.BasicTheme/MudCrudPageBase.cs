// Stand-in for the basic theme's MudBlazor CRUD page base (not served here): the create, edit and delete
// flow through the page's CRUD app service, with the hooks that a page overrides.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Components;

namespace Volo.Abp.AspNetCore.Components.Web.BasicTheme.Components;

public abstract class MudCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    : AbpComponentBase
    where TAppService : ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntityDto : IEntityDto<TKey>
    where TCreateInput : new()
    where TUpdateInput : new()
{
    [Inject]
    protected TAppService AppService { get; set; }

    protected TCreateInput NewEntity { get; set; }

    protected TKey EditingEntityId { get; set; }

    protected TUpdateInput EditingEntity { get; set; }

    protected bool CreateDialogVisible { get; set; }

    protected bool EditDialogVisible { get; set; }

    protected string CreatePolicyName { get; set; }

    protected string UpdatePolicyName { get; set; }

    protected string DeletePolicyName { get; set; }

    /// <summary>
    /// The create and edit forms; a dialog's save validates its form first.
    /// </summary>
    protected MudForm _form;

    protected MudForm _editform;

    /// <summary>
    /// The search field of a page that has one.
    /// </summary>
    protected MudTextField<string> filter;

    protected override async Task OnInitializedAsync()
    {
        await OnAsyncDefaultValue();
        await SetToolbarItemsAsync();
    }

    protected virtual Task OnAsyncDefaultValue()
    {
        NewEntity = new TCreateInput();
        EditingEntity = new TUpdateInput();
        return Task.CompletedTask;
    }

    protected virtual Task SetToolbarItemsAsync() => Task.CompletedTask;

    protected virtual Task OnAsyncSearchKeyDown() => Task.CompletedTask;

    protected virtual Task OpenCreateModalAsync()
    {
        NewEntity = new TCreateInput();
        CreateDialogVisible = true;
        return Task.CompletedTask;
    }

    protected virtual async Task CreateEntityAsync()
    {
        await _form.Validate();
        if (!_form.IsValid)
        {
            return;
        }

        await OnAsyncCreatingEntity();
        await AppService.CreateAsync(NewEntity);
        await OnCreatedEntityAsync();
    }

    protected virtual Task OnAsyncCreatingEntity() => Task.CompletedTask;

    protected virtual Task OnCreatedEntityAsync()
    {
        CreateDialogVisible = false;
        return Task.CompletedTask;
    }

    protected virtual Task OpenEditModalAsync(TEntityDto entity)
    {
        EditingEntityId = entity.Id;
        EditingEntity = ObjectMapper.Map<TEntityDto, TUpdateInput>(entity);
        EditDialogVisible = true;
        return Task.CompletedTask;
    }

    protected virtual async Task UpdateEntityAsync()
    {
        await _editform.Validate();
        if (!_editform.IsValid)
        {
            return;
        }

        await OnAsyncUpdatingEntity();
        await AppService.UpdateAsync(EditingEntityId, EditingEntity);
        await OnUpdatedEntityAsync();
    }

    protected virtual Task OnAsyncUpdatingEntity() => Task.CompletedTask;

    protected virtual Task OnUpdatedEntityAsync()
    {
        EditDialogVisible = false;
        return Task.CompletedTask;
    }

    protected virtual string GetDeleteConfirmationMessage(TEntityDto entity) => L["ItemWillBeDeletedMessage"];

    /// <summary>
    /// Deletes only after the user confirms the page's confirmation message.
    /// </summary>
    protected virtual async Task DeleteEntityAsync(TEntityDto entity)
    {
        if (!await Message.Confirm(GetDeleteConfirmationMessage(entity)))
        {
            return;
        }

        await AppService.DeleteAsync(entity.Id);
        await OnDeletedEntityAsync();
    }

    protected virtual Task OnDeletedEntityAsync() => Task.CompletedTask;
}
