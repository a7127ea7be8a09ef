/*
 * Lets the owner of a hosted survey edit its list of collaborator email addresses, while others
 * can only view it. InitializeAsync must be awaited first: it fetches the owner and collaborators
 * through the API client and records them as the loaded baseline. Add and Remove change only the
 * local Collaborators collection and set HasChanges. SaveAsync then diffs that collection against
 * the baseline case-insensitively and sends at most one add request and one remove request.
 * Addresses the server rejects are dropped from the list and named in ErrorText, leaving the
 * dialog open; a full success closes the window with a true result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Prism.Commands;
using Prism.Mvvm;

using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// Backs the collaborators dialog.
    /// </summary>
    public class HostedSurveyCollaboratorsViewModel : BindableBase
    {
        private readonly IHostedSurveysApiClient _client;
        private readonly Guid _hostedSurveyId;

        // The accounts as the server reported them. Saving asks to add what isn't here and take away what is.
        private List<string> _loadedCollaborators = new List<string>();
        private string _ownerEmail;
        private bool _isBusy;
        private string _statusMessage;
        private string _errorText;
        private bool _hasChanges;

        public HostedSurveyCollaboratorsViewModel(
            IHostedSurveysApiClient client,
            Guid hostedSurveyId,
            string surveyName,
            bool isOwner)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _hostedSurveyId = hostedSurveyId;
            SurveyName = surveyName;
            IsOwner = isOwner;
            Collaborators = new ObservableCollection<string>();

            // ObservesProperty re-queries CanExecute whenever PropertyChanged is raised for
            // CanAdd, which the EmailToAdd and IsBusy setters do.
            AddCommand = new DelegateCommand(Add, () => CanAdd)
                .ObservesProperty(() => CanAdd);
            // The predicate reads only IsOwner, which is fixed at construction, so this command's
            // enabled state never changes.
            RemoveCommand = new DelegateCommand<string>(Remove, _ => IsOwner);
            // The lambda's ConfigureAwait affects only what follows the awaited save, which is
            // nothing. Inside SaveAsync the awaits keep the captured context.
            SaveCommand = new DelegateCommand<Window>(
                    async window => await SaveAsync(window).ConfigureAwait(continueOnCapturedContext: false),
                    _ => CanSave)
                .ObservesProperty(() => CanSave);
            CloseCommand = new DelegateCommand<Window>(Close);
        }

        /// <summary>The hosted survey's name, kept only to show which one this dialog is about.</summary>
        public string SurveyName { get; }

        /// <summary>Whether the signed-in account owns the survey, and so may add or remove collaborators.</summary>
        public bool IsOwner { get; }

        /// <summary>The collaborators the list will have once saved — including anything added but not yet saved.</summary>
        public ObservableCollection<string> Collaborators { get; }

        public string OwnerEmail
        {
            get => _ownerEmail;
            private set
            {
                // OwnerText and HasOwner are computed from OwnerEmail, so bindings to them are
                // told to re-read only when the address actually changes.
                if (SetProperty(ref _ownerEmail, value))
                {
                    RaisePropertyChanged(nameof(OwnerText));
                    RaisePropertyChanged(nameof(HasOwner));
                }
            }
        }

        /// <summary>Worded for the viewer, since it is read by teammates as well as by the owner.</summary>
        public string OwnerText => $"Owned by {OwnerEmail}";

        public bool HasOwner => !string.IsNullOrWhiteSpace(OwnerEmail);

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                // Busy state gates both Add and Save, so toggling it re-raises both computed flags
                // and, through ObservesProperty, both commands' CanExecute.
                if (SetProperty(ref _isBusy, value))
                {
                    RaisePropertyChanged(nameof(CanAdd));
                    RaisePropertyChanged(nameof(CanSave));
                }
            }
        }

        public string StatusMessage
        {
            get => _statusMessage;
            private set
            {
                if (SetProperty(ref _statusMessage, value))
                {
                    RaisePropertyChanged(nameof(HasStatusMessage));
                }
            }
        }

        public bool HasStatusMessage => !string.IsNullOrEmpty(StatusMessage);

        public string ErrorText
        {
            get => _errorText;
            private set => SetProperty(ref _errorText, value);
        }

        public bool HasChanges
        {
            get => _hasChanges;
            private set => SetProperty(ref _hasChanges, value);
        }

        /// <summary>
        /// Computed from the collection, which does not raise this name itself, so each method that
        /// adds or removes items raises it by hand.
        /// </summary>
        public bool HasCollaborators => Collaborators.Count > 0;

        public async Task InitializeAsync(CancellationToken cancellationToken = default)
        {
            // Marks the dialog busy so Add and Save stay disabled until the list has loaded.
            IsBusy = true;
            StatusMessage = "Loading collaborators...";
            ErrorText = null;

            try
            {
                // ConfigureAwait(true) keeps the continuation on the captured context, the UI
                // thread when called from it, which the ObservableCollection updates below need.
                HostedSurveyCollaboratorsModel loaded = await _client
                    .GetCollaboratorsAsync(_hostedSurveyId, cancellationToken)
                    .ConfigureAwait(true);

                OwnerEmail = loaded.Owner;
                // A null list from the server is treated as empty and blank entries are dropped,
                // so the baseline and the visible list start out identical.
                _loadedCollaborators = (loaded.Collaborators ?? new List<string>())
                    .Where(email => !string.IsNullOrWhiteSpace(email))
                    .ToList();

                Collaborators.Clear();
                foreach (string collaborator in _loadedCollaborators)
                {
                    Collaborators.Add(collaborator);
                }

                HasChanges = false;
                RaisePropertyChanged(nameof(HasCollaborators));
                // Set to an empty string rather than null, but HasStatusMessage treats both as no
                // message.
                StatusMessage = string.Empty;
            }

            catch (OperationCanceledException)
            {
                // The dialog closed before the list arrived. Nothing to show anyone.
            }

            catch (HostedSurveysApiException ex)
            {
                // On an API failure the previous list is left as it was and the message is shown
                // instead; the finally block clears busy either way.
                StatusMessage = string.Empty;
                ErrorText = ex.Message;
            }

            finally
            {
                IsBusy = false;
            }
        }

        private string _emailToAdd = string.Empty;

        public string EmailToAdd
        {
            get => _emailToAdd;
            set
            {
                if (SetProperty(ref _emailToAdd, value))
                {
                    RaisePropertyChanged(nameof(CanAdd));
                }
            }
        }

        public DelegateCommand AddCommand { get; }

        public bool CanAdd =>
            IsOwner
            && !IsBusy
            && IsProbablyAnEmailAddress(EmailToAdd)
            && !IsSameAddress(EmailToAdd, OwnerEmail)
            && !Collaborators.Any(collaborator => IsSameAddress(collaborator, EmailToAdd));

        private void Add()
        {
            // Added to the list now; nothing is asked of the server until Save.
            Collaborators.Add(EmailToAdd.Trim());
            // Clearing the box also raises CanAdd, which disables the command again until a new
            // address is typed.
            EmailToAdd = string.Empty;
            HasChanges = true;
            RaisePropertyChanged(nameof(HasCollaborators));
        }

        public DelegateCommand<string> RemoveCommand { get; }

        private void Remove(string collaborator)
        {
            if (string.IsNullOrWhiteSpace(collaborator) || !IsOwner)
            {
                return;
            }

            // Removes by exact, case-sensitive string match, so the parameter has to be the list
            // item itself, as bound from its row. A string not in the list is simply not removed.
            Collaborators.Remove(collaborator);
            HasChanges = true;
            RaisePropertyChanged(nameof(HasCollaborators));
        }

        private static bool IsProbablyAnEmailAddress(string email)
        {
            // The server says what is and is not an account. This only keeps the Add button honest.
            if (string.IsNullOrWhiteSpace(email) || email.Any(char.IsWhiteSpace))
            {
                return false;
            }

            int at = email.IndexOf('@');
            return at > 0
                && at == email.LastIndexOf('@')
                && email.IndexOf('.', at) > at + 1
                && !email.EndsWith(".", StringComparison.Ordinal);
        }

        private static bool IsSameAddress(string left, string right) =>
            !string.IsNullOrWhiteSpace(left)
            && string.Equals(left.Trim(), right?.Trim(), StringComparison.OrdinalIgnoreCase);

        public DelegateCommand<Window> SaveCommand { get; }

        /// <summary>
        /// Only the owner can save, and never while a load or save is running.
        /// </summary>
        public bool CanSave => IsOwner && !IsBusy;

        public async Task SaveAsync(Window window)
        {
            if (!CanSave)
            {
                return;
            }

            if (!HasChanges)
            {
                // With nothing changed the window closes with a false result, since no save
                // happened.
                CloseWithResult(window, false);
                return;
            }

            List<string> added = Collaborators
                .Where(email => !_loadedCollaborators.Any(loaded => IsSameAddress(loaded, email)))
                .ToList();

            List<string> removed = _loadedCollaborators
                .Where(loaded => !Collaborators.Any(email => IsSameAddress(email, loaded)))
                .ToList();

            IsBusy = true;
            StatusMessage = "Saving...";
            ErrorText = null;

            try
            {
                // Adds go first and only when there is something to add; removes follow in their
                // own request.
                string[] rejected = added.Count == 0
                    ? Array.Empty<string>()
                    : await AddAsync(added).ConfigureAwait(true);

                if (removed.Count > 0)
                {
                    await _client.RemoveCollaboratorsAsync(
                        _hostedSurveyId,
                        new RemoveCollaboratorsRequestModel { Emails = removed }).ConfigureAwait(true);
                }

                StatusMessage = string.Empty;

                // What the server would not take is dropped from the list and named in the error, and the dialog
                // stays open.
                if (rejected.Length > 0)
                {
                    // The rejected strings come from the added list, which holds the same entries
                    // as the collection, so the exact-match Remove finds them.
                    foreach (string email in rejected)
                    {
                        Collaborators.Remove(email);
                    }

                    // Resetting the baseline to what remains means a second Save has no changes to
                    // send and simply closes.
                    _loadedCollaborators = Collaborators.ToList();
                    HasChanges = false;
                    RaisePropertyChanged(nameof(HasCollaborators));

                    ErrorText =
                        $"These addresses have no Northwind account with hosting, and were not added: {string.Join(", ", rejected)}. Everything else was saved.";
                }
                else
                {
                    HasChanges = false;
                    CloseWithResult(window, true);
                }
            }

            catch (HostedSurveysApiException ex)
            {
                // If either request throws an API exception, the list, baseline and HasChanges
                // stay as they were and the dialog stays open for another try.
                StatusMessage = string.Empty;
                ErrorText = ex.Message;
            }

            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>Returns whatever of <paramref name="added"/> the server would not accept as an account.</summary>
        private async Task<string[]> AddAsync(List<string> added)
        {
            // Every new address goes in one request. The result's Accepted list is matched back
            // case-insensitively, so an address echoed in different case still counts as accepted.
            AddCollaboratorsResultModel result = await _client.AddCollaboratorsAsync(
                    _hostedSurveyId,
                    new AddCollaboratorsRequestModel { Emails = added })
                .ConfigureAwait(true);

            // It lists the accounts it added; what it leaves out is what it would not take.
            return
                added.Where(email => !result.Accepted.Any(accepted => IsSameAddress(accepted, email))).ToArray();
        }

        public DelegateCommand<Window> CloseCommand { get; }

        private void Close(Window window) => CloseWithResult(window, false);

        /// <summary>
        /// A null window makes closing do nothing; otherwise the window's DialogResult is set
        /// before it is closed.
        /// </summary>
        private static void CloseWithResult(Window window, bool result)
        {
            if (window is not null)
            {
                window.DialogResult = result;
                window.Close();
            }
        }
    }
}
