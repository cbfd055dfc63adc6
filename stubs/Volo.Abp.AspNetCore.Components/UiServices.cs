// Stand-in for Volo.Abp.AspNetCore.Components' message and notification services (not served here):
// messages are MudBlazor message boxes, notifications are MudBlazor snackbars.
using System.Threading.Tasks;
using MudBlazor;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.AspNetCore.Components.Messages
{
    public interface IUiMessageService
    {
        Task Success(string message);

        Task Warn(string message);

        Task Error(string message);

        Task<bool> Confirm(string message);
    }

    public class MudUiMessageService : IUiMessageService, IScopedDependency
    {
        private readonly IDialogService _dialogService;

        public MudUiMessageService(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public Task Success(string message) => Show("Success", message);

        public Task Warn(string message) => Show("Warning", message);

        public Task Error(string message) => Show("Error", message);

        /// <summary>
        /// Completes when the user answers: true for Yes, false for No or a closed box.
        /// </summary>
        public async Task<bool> Confirm(string message)
        {
            return await _dialogService.ShowMessageBox("Are you sure?", message, yesText: "Yes", noText: "No") == true;
        }

        /// <summary>
        /// Completes once the box is shown; the caller does not wait for it to be closed.
        /// </summary>
        private Task Show(string title, string message)
        {
            _ = _dialogService.ShowMessageBox(title, message);
            return Task.CompletedTask;
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Notifications
{
    public interface IUiNotificationService
    {
        Task Success(string message);
    }

    public class MudUiNotificationService : IUiNotificationService, IScopedDependency
    {
        private readonly ISnackbar _snackbar;

        public MudUiNotificationService(ISnackbar snackbar)
        {
            _snackbar = snackbar;
        }

        public Task Success(string message)
        {
            _snackbar.Add(message, Severity.Success);
            return Task.CompletedTask;
        }
    }
}
