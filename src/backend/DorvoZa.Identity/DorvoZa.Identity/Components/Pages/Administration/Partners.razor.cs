using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using DorvoZa.Identity.Features.Administration.Application;

namespace DorvoZa.Identity.Components.Pages.Administration;

/// <summary>
/// Partner accounts over the administration API (Http, base address Administration:ApiBaseUrl):
/// GET api/administration/partners?scope=, PUT api/administration/partners/{id},
/// POST api/administration/partners/{id}/{action}, POST api/administration/partners/scope.
/// </summary>
public partial class Partners
{
    private const string Api = "api/administration/partners";

    [CascadingParameter]
    private Task<AuthenticationState>? AuthenticationState { get; set; }

    private List<PartnerAccountSummary> _accounts = new();
    private string? _query;
    private bool _isLoading = true;
    private bool _isOversight;
    private string _scopeMode = PartnerAccountsClientScopeModes.OmOnly;
    private string? _statusMessage;
    private bool _isError;

    private PartnerAccountEditModel? _editModal;
    private string? _editError;
    private bool _isEditApplying;

    private bool _isAllPartnersModalOpen;
    private string? _scopeError;
    private string? _oversightConfirmationPassword;
    private bool _isApplyingScope;

    /// <summary>Rows whose anchor program or contact e-mail contains the filter text, ignoring case.</summary>
    private List<PartnerAccountSummary> FilteredAccounts => string.IsNullOrWhiteSpace(_query)
        ? _accounts
        : _accounts.Where(a => a.AnchorProgram.Contains(_query.Trim(), StringComparison.OrdinalIgnoreCase)
            || (a.ContactEmail?.Contains(_query.Trim(), StringComparison.OrdinalIgnoreCase) ?? false)).ToList();

    protected override async Task OnInitializedAsync()
    {
        if (AuthenticationState is not null)
            _isOversight = (await AuthenticationState).User.IsInRole(AdministrationRoles.Oversight);
        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        _isLoading = true;
        try
        {
            _accounts = await Http.GetFromJsonAsync<List<PartnerAccountSummary>>($"{Api}?scope={Uri.EscapeDataString(_scopeMode)}") ?? new();
        }
        catch (Exception ex) when (ex is HttpRequestException or System.Text.Json.JsonException)
        {
            _accounts = new();
            SetStatus($"Partner accounts could not be loaded: {ex.Message}", true);
        }
        _isLoading = false;
    }

    private void SetStatus(string message, bool isError) => (_statusMessage, _isError) = (message, isError);

    private static bool IsActive(PartnerAccountSummary account) => account.AccountStatus == AdminAccountStatus.Active;

    private void OpenEdit(PartnerAccountSummary account)
    {
        _editError = null;
        _editModal = new PartnerAccountEditModel
        {
            Id = account.Id, AnchorProgram = account.AnchorProgram,
            ContactEmail = account.ContactEmail, ContactName = account.ContactName,
        };
    }

    private void CancelEdit() => (_editModal, _editError) = (null, null);

    private async Task ApplyEditAsync()
    {
        if (_editModal is null) return;
        _isEditApplying = true;
        var response = await Http.PutAsJsonAsync($"{Api}/{Uri.EscapeDataString(_editModal.Id)}", _editModal);
        _isEditApplying = false;
        if (!response.IsSuccessStatusCode)
        {
            _editError = $"Saving failed ({(int)response.StatusCode}).";
            return;
        }
        SetStatus($"{_editModal.AnchorProgram} saved.", false);
        _editModal = null;
        await LoadAsync();
    }

    private async Task ExecuteAction(PartnerAccountSummary account, PartnerAction action)
    {
        var response = await Http.PostAsync($"{Api}/{Uri.EscapeDataString(account.Id)}/{action.ToString().ToLowerInvariant()}", null);
        if (!response.IsSuccessStatusCode)
        {
            SetStatus($"{action} of {account.AnchorProgram} failed ({(int)response.StatusCode}).", true);
            return;
        }
        SetStatus($"{action} of {account.AnchorProgram} done.", false);
        await LoadAsync();
    }

    private void OpenAllPartnersModal() => (_isAllPartnersModalOpen, _scopeError, _oversightConfirmationPassword) = (true, null, null);

    private void CloseAllPartnersModal() => (_isAllPartnersModalOpen, _oversightConfirmationPassword) = (false, null);

    /// <summary>All-partner visibility needs the signed-in user's current password, checked by the API.</summary>
    private async Task EnableAllPartnerVisibilityAsync()
    {
        if (string.IsNullOrEmpty(_oversightConfirmationPassword))
        {
            _scopeError = "Enter your current password.";
            return;
        }
        _isApplyingScope = true;
        var response = await Http.PostAsJsonAsync($"{Api}/scope", new
        {
            mode = PartnerAccountsClientScopeModes.AllPartners,
            password = _oversightConfirmationPassword,
        });
        _isApplyingScope = false;
        if (!response.IsSuccessStatusCode)
        {
            _scopeError = $"The scope was not changed ({(int)response.StatusCode}).";
            return;
        }
        CloseAllPartnersModal();
        await ApplyScopeMode(PartnerAccountsClientScopeModes.AllPartners);
    }

    private async Task ApplyScopeMode(string mode)
    {
        _scopeMode = mode;
        await LoadAsync();
    }
}
