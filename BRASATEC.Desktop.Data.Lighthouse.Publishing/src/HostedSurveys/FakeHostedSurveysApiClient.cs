/*
 * Implements IHostedSurveysApiClient in memory. Every record lives in one list guarded by a single
 * lock. Each public call first runs SimulateCallAsync, which honours cancellation, waits Latency
 * and throws a queued NextFailure once; only then does it validate input and touch the list.
 * Access is decided per call from the contact id and e-mail fixed in the constructor: records
 * owned by that contact or shared with that address are reachable, and only owned ones accept
 * collaborator changes. Deployment is time-based: an upload sets a deadline, and reads through
 * ResolveStatus later turn Deploying into Live or DeployFailed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    /// <summary>
    /// An in-memory stand-in for the real Hosted Survey API.
    /// </summary>
    /// <remarks>
    /// State is not persisted and a fresh client starts from the seed, so the sample data is
    /// back after a restart.
    /// </remarks>
    public class FakeHostedSurveysApiClient : IHostedSurveysApiClient
    {
        /// <summary>
        /// Identity of the signed-in account; compared with OwnerContactId to split owned records
        /// from everything else.
        /// </summary>
        private readonly string _ownerContactId;
        /// <summary>
        /// Matched against collaborator lists, case-insensitively and ignoring surrounding spaces,
        /// to decide which foreign records are shared with this account.
        /// </summary>
        private readonly string _ownerEmail;
        /// <summary>
        /// Single lock for the survey list and every record in it; reads take it too, because
        /// resolving a status can rewrite the record.
        /// </summary>
        private readonly object _gate = new object();
        private readonly List<FakeHostedSurvey> _surveys = new List<FakeHostedSurvey>();

        /// <summary>
        /// Survey id of a record owned by somebody else that shares nothing with the signed-in account.
        /// </summary>
        public static readonly Guid InaccessibleSurveyId = new Guid("c41d8f0a-6b77-4a1e-9f52-0d3b8e5a1c99");

        /// <summary>How long every call pretends it took.</summary>
        public TimeSpan Latency { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// How long after an upload the fake reports <see cref="HostedSurveyDeploymentStatus.Deploying"/>
        /// before it flips to Live or, if <see cref="NextDeploymentError"/> was set, Error.
        /// A zero or negative duration resolves on the next read with no wall-clock wait.
        /// </summary>
        public TimeSpan DeploymentDuration { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>
        /// When set, the next upload still succeeds (the API accepts the archive) and the deployment
        /// then resolves to <see cref="HostedSurveyDeploymentStatus.Error"/>.
        /// Cleared after it is consumed, so one-shot behaviour.
        /// </summary>
        public string NextDeploymentError { get; set; }

        /// <summary>
        /// Throws once, on the next call, then resets:
        /// 
        ///     fake.NextFailure = HostedSurveysApiException.Forbidden(detail: "You have reached the 10-survey limit.");
        /// </summary>
        public HostedSurveysApiException NextFailure { get; set; }

        public FakeHostedSurveysApiClient(
            string contactId = DefaultContactId,
            bool seedSampleSurveys = true,
            Guid currentProjectId = default,
            string emailAddress = DefaultEmail)
        {
            // A null, empty or whitespace contact id falls back to the default; a usable id is
            // kept exactly as given, without trimming.
            _ownerContactId = string.IsNullOrWhiteSpace(contactId)
                ? DefaultContactId
                : contactId;

            // The e-mail is trimmed here, so later ownership and publisher fields never carry
            // padding from the caller.
            _ownerEmail = string.IsNullOrWhiteSpace(emailAddress) ? DefaultEmail : emailAddress.Trim();

            // Seeding happens after both identity fields are set, because the sample records copy
            // them as owner and collaborator.
            if (seedSampleSurveys)
                Seed(currentProjectId);
        }

        public string ContactId => _ownerContactId;

        /// <summary>
        /// Creates a NotDeployed record owned by the current contact and returns its model. A null
        /// request fails before the simulated call, so it does not consume NextFailure; an invalid
        /// name fails after it.
        /// </summary>
        public async Task<HostedSurveyModel> CreateAsync(CreateHostedSurveyRequestModel request, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            ValidateName(request.HostedSurveyName);

            lock (_gate)
            {
                // Duplicate names are only checked among this contact's own records and compared
                // ordinally, so names differing only in letter case are both allowed.
                if (_surveys.Any(survey => survey.OwnerContactId == _ownerContactId
                                        && string.Equals(survey.Name, request.HostedSurveyName, StringComparison.Ordinal)))
                {
                    throw DuplicateName(request.HostedSurveyName);
                }

                var created = new FakeHostedSurvey
                {
                    Id = Guid.NewGuid(),
                    Name = request.HostedSurveyName,
                    LighthouseProjectId = request.LighthouseProjectId,
                    OwnerContactId = _ownerContactId,
                    OwnerEmail = _ownerEmail,
                    CreatedDate = DateTimeOffset.UtcNow,
                    Status = HostedSurveyDeploymentStatus.NotDeployed,
                    CapiEnabled = request.CapiEnabled,
                    CapiAccessCode = request.CapiEnabled ? Guid.NewGuid().ToString() : null
                };

                _surveys.Add(created);

                // The model is built inside the lock from the same object that was just added, so
                // it reflects the stored record.
                return created.ToModel(DeploymentDuration);
            }
        }

        /// <summary>
        /// Returns two lists: records owned by the current contact, and records owned by others
        /// whose collaborators include the current e-mail. Foreign records not shared with that
        /// address appear in neither. Records marked PendingDeletion are still listed, because
        /// deletion only changes status.
        /// </summary>
        public async Task<HostedSurveyListModel> GetAllAsync(CancellationToken cancellationToken = default)
        {
            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            lock (_gate)
            {
                return new HostedSurveyListModel
                {
                    OwnedSurveys = _surveys
                        .Where(survey => survey.OwnerContactId == _ownerContactId)
                        .Select(survey => survey.ToListItem(DeploymentDuration))
                        .ToList(),

                    CollaboratedSurveys = _surveys
                        .Where(survey => survey.OwnerContactId != _ownerContactId && survey.IsSharedWith(_ownerEmail))
                        .Select(survey => survey.ToListItem(DeploymentDuration))
                        .ToList()
                };
            }
        }

        /// <summary>
        /// Resolving status here can finish a deployment: a Deploying record past its deadline is
        /// stored and returned as Live or DeployFailed.
        /// </summary>
        public async Task<HostedSurveyModel> GetAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default)
        {
            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            lock (_gate)
            {
                return FindAccessible(hostedSurveyId).ToModel(DeploymentDuration);
            }
        }

        /// <summary>
        /// Renames a reachable record. The uniqueness check covers the record owner's other
        /// surveys, not the caller's, and excludes the record itself, so saving a record under its
        /// current name succeeds.
        /// </summary>
        public async Task EditAsync(Guid hostedSurveyId, EditHostedSurveyRequestModel request, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            ValidateName(request.HostedSurveyName);

            lock (_gate)
            {
                var survey = FindAccessible(hostedSurveyId);

                var taken = _surveys.Any(other => other.Id != survey.Id
                                                && other.OwnerContactId == survey.OwnerContactId
                                                && string.Equals(other.Name, request.HostedSurveyName, StringComparison.Ordinal));

                if (taken)
                    throw DuplicateName(request.HostedSurveyName);

                survey.Name = request.HostedSurveyName;
            }
        }

        /// <summary>
        /// Does not remove the record. It marks it PendingDeletion and clears any deployment
        /// deadline, so a later read never resolves it to Live, and uploads to it are rejected.
        /// </summary>
        public async Task DeleteAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default)
        {
            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            lock (_gate)
            {
                var survey = FindAccessible(hostedSurveyId);
                survey.Status = HostedSurveyDeploymentStatus.PendingDeletion;
                survey.DeployingUntilUtc = null;
            }
        }

        /// <summary>
        /// The returned collaborator list is a new list, so callers changing it do not alter the
        /// stored record.
        /// </summary>
        public async Task<HostedSurveyCollaboratorsModel> GetCollaboratorsAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default)
        {
            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            lock (_gate)
            {
                var survey = FindAccessible(hostedSurveyId);

                return new HostedSurveyCollaboratorsModel
                {
                    Owner = survey.OwnerEmail,
                    Collaborators = new List<string>(survey.Collaborators)
                };
            }
        }

        /// <summary>
        /// Shares an owned record with more addresses and returns the ones actually added.
        /// Non-owners get Forbidden from FindOwned.
        /// </summary>
        public async Task<AddCollaboratorsResultModel> AddCollaboratorsAsync(Guid hostedSurveyId, AddCollaboratorsRequestModel request, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            ValidateEmails(request.Emails);

            lock (_gate)
            {
                var survey = FindOwned(hostedSurveyId);

                // Naming the owner is rejected outright, even with different letter case or
                // padding, rather than silently skipped.
                if (request.Emails.Any(email => IsSameAddress(email, survey.OwnerEmail)))
                    throw Validation("emails", "The owner of a hosted survey is not one of its collaborators.");

                // Each address is trimmed, then entries on the unresolvable domain and addresses
                // already shared are dropped without error. Entries differing only in case
                // collapse to the first one seen. For example, an input of the same new address
                // twice, once upper-case, plus one already-shared address yields a single accepted
                // entry.
                var accepted = request.Emails
                    .Select(email => email.Trim())
                    .Where(CanBeResolved)
                    .Where(email => !survey.IsSharedWith(email))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();

                // Only the filtered addresses are stored, so the list never holds duplicates or
                // the owner, as long as it was built through this method.
                survey.Collaborators.AddRange(accepted);

                return new AddCollaboratorsResultModel { Accepted = accepted };
            }
        }

        /// <summary>
        /// Removes any stored collaborators matching a requested address, ignoring case and
        /// padding. Requested addresses that are not shared are ignored, and the result lists only
        /// what was actually removed.
        /// </summary>
        public async Task<RemoveCollaboratorsResultModel> RemoveCollaboratorsAsync(Guid hostedSurveyId, RemoveCollaboratorsRequestModel request, CancellationToken cancellationToken = default)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            ValidateEmails(request.Emails);

            lock (_gate)
            {
                var survey = FindOwned(hostedSurveyId);

                // The matches are copied into a list first, because removing from Collaborators
                // while enumerating it would throw.
                var removed = survey.Collaborators
                    .Where(collaborator => request.Emails.Any(email => IsSameAddress(email, collaborator)))
                    .ToList();

                foreach (var address in removed)
                    survey.Collaborators.Remove(address);

                return new RemoveCollaboratorsResultModel { Removed = removed };
            }
        }

        /// <summary>
        /// Records a publish for a reachable record. The size check runs before the lock and only
        /// for seekable streams, so a non-seekable archive of any length passes.
        /// </summary>
        public async Task UploadAsync(Guid hostedSurveyId, Stream archive, string fileName, CancellationToken cancellationToken = default)
        {
            if (archive == null)
                throw new ArgumentNullException(nameof(archive));

            await SimulateCallAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // Archives over MaxZipBytes fail with a status 413 exception built with no problem
            // details.
            if (archive.CanSeek && archive.Length > MaxZipBytes)
                throw HostedSurveysApiException.FromProblemDetails(413, null);

            lock (_gate)
            {
                var survey = FindAccessible(hostedSurveyId);

                // Status is resolved first, so a deployment whose deadline has passed counts as
                // Live and can be uploaded to again.
                var current = survey.ResolveStatus(DeploymentDuration);

                // From NotDeployed, a deployment starts. Its deadline is now plus
                // DeploymentDuration, and NextDeploymentError moves onto the record and is
                // cleared, so only this upload fails later.
                if (current == HostedSurveyDeploymentStatus.NotDeployed)
                {
                    survey.Status = HostedSurveyDeploymentStatus.Deploying;
                    survey.DeployingUntilUtc = DateTimeOffset.UtcNow + DeploymentDuration;
                    survey.PendingDeploymentError = NextDeploymentError;
                    NextDeploymentError = null;
                }
                else if (current != HostedSurveyDeploymentStatus.Live)
                {
                    // Deploying, DeployFailed and PendingDeletion records refuse uploads. A Live
                    // record skips both branches, keeps its status and only gets new publish
                    // details.
                    throw Validation(
                        "status",
                        $"Survey files can only be uploaded while the survey is Not Deployed or Live. This survey is {current}.");
                }

                // Publish details are updated both for a new deployment and for a re-upload to a
                // Live record.
                survey.LastPublishTime = DateTimeOffset.UtcNow;
                survey.LastUserWhoPublished = _ownerEmail;
            }
        }

        /// <summary>
        /// Rejects null or whitespace names and names longer than MaxHostedSurveyNameLength
        /// characters; a name of exactly that length passes.
        /// </summary>
        private static void ValidateName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw Validation("hostedSurveyName", "'Hosted Survey Name' must not be empty.");

            if (name.Length > MaxHostedSurveyNameLength)
                throw Validation("hostedSurveyName", $"'Hosted Survey Name' must be {MaxHostedSurveyNameLength} characters or fewer.");
        }

        /// <summary>
        /// A null or empty list fails first. Otherwise, all malformed entries are reported together
        /// in one message, joined by commas.
        /// </summary>
        private static void ValidateEmails(IReadOnlyList<string> emails)
        {
            if (emails == null || emails.Count == 0)
                throw Validation("emails", "'Emails' must contain at least one email address.");

            var malformed = emails.Where(email => !IsProbablyAnEmailAddress(email)).ToArray();

            if (malformed.Length > 0)
                throw Validation("emails", $"'{string.Join(", ", malformed)}' is not a valid email address.");
        }

        /// <summary>
        /// A loose shape check, not full address parsing: no whitespace anywhere, exactly one
        /// at-sign not in first position, a dot somewhere after the at-sign with at least one
        /// character between them, and no trailing dot.
        /// </summary>
        private static bool IsProbablyAnEmailAddress(string email)
        {
            if (string.IsNullOrWhiteSpace(email) || email.Any(char.IsWhiteSpace))
                return false;

            var at = email.IndexOf('@');

            return at > 0
                && at == email.LastIndexOf('@')
                && email.IndexOf('.', at) > at + 1
                && !email.EndsWith(".", StringComparison.Ordinal);
        }

        /// <summary>
        /// Addresses ending with the at-sign and UnresolvableEmailDomain, in any case, count as
        /// unknown accounts and are dropped by AddCollaboratorsAsync.
        /// </summary>
        private static bool CanBeResolved(string email)
            => !email.EndsWith("@" + UnresolvableEmailDomain, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Trims both sides and ignores case. Two nulls compare equal, and null against any string
        /// does not.
        /// </summary>
        private static bool IsSameAddress(string left, string right)
            => string.Equals(left?.Trim(), right?.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The field name keys the per-field error dictionary, while the same message also appears
        /// as a bullet in the summary text.
        /// </summary>
        private static HostedSurveysApiException Validation(string field, string message)
            => new HostedSurveysApiException(
                HostedSurveysApiErrorKind.Validation,
                "The hosted survey couldn't be saved:" + Environment.NewLine + "• " + message,
                new Dictionary<string, IReadOnlyList<string>> { [field] = new List<string> { message } });

        /// <summary>
        /// Conflict kind, used by both create and rename when the name is already taken.
        /// </summary>
        private static HostedSurveysApiException DuplicateName(string name)
            => new HostedSurveysApiException(
                HostedSurveysApiErrorKind.Conflict,
                $"A hosted survey named \"{name}\" already exists on this account. Choose a different name.");

        /// <summary>
        /// Checks run in a fixed order: an empty id gives Validation, an unknown id gives NotFound,
        /// and a record neither owned by nor shared with the current account gives Forbidden.
        /// Collaborators pass this check and can therefore read, rename, delete and upload.
        /// </summary>
        private FakeHostedSurvey FindAccessible(Guid hostedSurveyId)
        {
            if (hostedSurveyId == Guid.Empty)
                throw Validation("hostedSurveyId", "'Hosted Survey Id' must not be empty.");

            var survey = _surveys.FirstOrDefault(candidate => candidate.Id == hostedSurveyId);

            if (survey == null)
                throw new HostedSurveysApiException(HostedSurveysApiErrorKind.NotFound, "That hosted survey no longer exists. It may have been deleted from another computer.");

            if (survey.OwnerContactId != _ownerContactId && !survey.IsSharedWith(_ownerEmail))
                throw new HostedSurveysApiException(HostedSurveysApiErrorKind.Forbidden, "Your Valletec account doesn't have access to this hosted survey.");

            return survey;
        }

        /// <summary>
        /// Builds on FindAccessible, so its errors come first. A collaborator, rather than an
        /// outsider, then gets the separate Forbidden message about sharing.
        /// </summary>
        private FakeHostedSurvey FindOwned(Guid hostedSurveyId)
        {
            var survey = FindAccessible(hostedSurveyId);

            if (survey.OwnerContactId != _ownerContactId)
                throw new HostedSurveysApiException(HostedSurveysApiErrorKind.Forbidden, "Only the owner of a hosted survey can change who it is shared with.");

            return survey;
        }

        /// <summary>
        /// Adds four records. Two are owned by the current contact: a Live one shared with the
        /// other owner, and a NotDeployed one with CAPI on. Two are owned by the other contact: one
        /// shared with the current e-mail and one shared with nobody, under InaccessibleSurveyId.
        /// Only the first receives currentProjectId; the others keep an empty project id.
        /// </summary>
        private void Seed(Guid currentProjectId)
        {
            var now = DateTimeOffset.UtcNow;

            _surveys.AddRange(new[]
            {
                new FakeHostedSurvey
                {
                    Id = new Guid("3fa85f64-5717-4562-b3fc-2c963f66afa6"),
                    Name = "Coffee Preferences 2026",
                    LighthouseProjectId = currentProjectId,
                    OwnerContactId = _ownerContactId,
                    OwnerEmail = _ownerEmail,
                    CreatedDate = now.AddDays(-32),
                    Status = HostedSurveyDeploymentStatus.Live,
                    LastPublishTime = now.AddDays(-2),
                    LastUserWhoPublished = _ownerEmail,
                    CapiEnabled = false,
                    Collaborators = new List<string> { OtherOwnerEmail }
                },
                new FakeHostedSurvey
                {
                    Id = new Guid("9b2c1d44-4d21-4f0e-9c31-6a1f4e2b7c58"),
                    Name = "Snack Bar Concept Test",
                    OwnerContactId = _ownerContactId,
                    OwnerEmail = _ownerEmail,
                    CreatedDate = now.AddDays(-4),
                    Status = HostedSurveyDeploymentStatus.NotDeployed,
                    CapiEnabled = true,
                    CapiAccessCode = "a1b2c3d4-0000-0000-0000-000000000000"
                },
                new FakeHostedSurvey
                {
                    Id = new Guid("7cb94f12-1234-4321-a1b2-8d7e6f5c4b3a"),
                    Name = "Regional Pricing Study",
                    OwnerContactId = OtherOwnerContactId,
                    OwnerEmail = OtherOwnerEmail,
                    CreatedDate = now.AddDays(-90),
                    Status = HostedSurveyDeploymentStatus.Live,
                    LastPublishTime = now.AddDays(-30),
                    LastUserWhoPublished = OtherOwnerEmail,
                    CapiEnabled = false,
                    Collaborators = new List<string> { _ownerEmail }
                },
                new FakeHostedSurvey
                {
                    Id = InaccessibleSurveyId,
                    Name = "A Study Nobody Shared",
                    OwnerContactId = OtherOwnerContactId,
                    OwnerEmail = OtherOwnerEmail,
                    CreatedDate = now.AddDays(-10),
                    Status = HostedSurveyDeploymentStatus.Live,
                    CapiEnabled = false
                }
            });
        }

        /// <summary>
        /// Runs at the start of every public call. It checks cancellation, waits Latency, then
        /// throws and clears any queued NextFailure, so a failure fires even when the request would
        /// otherwise have been invalid.
        /// </summary>
        private async Task SimulateCallAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Zero or negative latency skips the delay entirely. Cancellation during the delay
            // surfaces from Task.Delay before NextFailure is checked.
            if (Latency > TimeSpan.Zero)
                await Task.Delay(Latency, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // The property is read into a local and cleared before throwing, so the same exception
            // is thrown only once.
            var failure = NextFailure;

            if (failure != null)
            {
                NextFailure = null;
                throw failure;
            }
        }

        private const string DefaultContactId = "0000000-fake-contact";
        private const string DefaultEmail = "you@example.com";
        private const string OtherOwnerContactId = "0000001-fake-colleague";
        private const string OtherOwnerEmail = "colleague@example.com";
        private const int MaxHostedSurveyNameLength = 128;
        /// <summary>
        /// Only compared against seekable archive lengths in UploadAsync.
        /// </summary>
        private const long MaxZipBytes = 52428800L;

        /// <summary>
        /// Public, so callers can build addresses that pass validation but are never accepted as
        /// collaborators.
        /// </summary>
        public const string UnresolvableEmailDomain = "example.invalid";

        /// <summary>
        /// Mutable record held only in the survey list and changed only under the client's lock.
        /// DeployingUntilUtc, PendingDeploymentError and DeploymentError carry the deployment cycle
        /// between UploadAsync and ResolveStatus.
        /// </summary>
        private class FakeHostedSurvey
        {
            public Guid Id { get; set; }

            public string Name { get; set; }

            public Guid LighthouseProjectId { get; set; }

            public string OwnerContactId { get; set; }

            public string OwnerEmail { get; set; }

            public DateTimeOffset CreatedDate { get; set; }

            public DateTimeOffset? LastPublishTime { get; set; }

            public string LastUserWhoPublished { get; set; }

            public HostedSurveyDeploymentStatus Status { get; set; }

            public bool CapiEnabled { get; set; }

            public string CapiAccessCode { get; set; }

            public DateTimeOffset? DeployingUntilUtc { get; set; }

            public string PendingDeploymentError { get; set; }

            public string DeploymentError { get; set; }

            public List<string> Collaborators { get; set; } = new List<string>();

            /// <summary>
            /// Uses the same trimmed, case-insensitive comparison as IsSameAddress, so padded or
            /// differently cased addresses count as shared.
            /// </summary>
            public bool IsSharedWith(string email)
                => Collaborators.Any(collaborator => IsSameAddress(collaborator, email));

            /// <summary>
            /// Lazily finishes a deployment when it is read, and writes the outcome back so it
            /// persists. Only Deploying changes. For example, with a 20-second duration and an
            /// upload at time T, a read at T+5 returns Deploying, and a read at T+21 stores and
            /// returns Live, or DeployFailed if an error was pending.
            /// </summary>
            public HostedSurveyDeploymentStatus ResolveStatus(TimeSpan deploymentDuration)
            {
                if (Status != HostedSurveyDeploymentStatus.Deploying)
                    return Status;

                // The duration is the one current at read time, so setting DeploymentDuration to
                // zero after an upload ends every pending deployment on its next read. A missing
                // deadline also ends it.
                if (deploymentDuration > TimeSpan.Zero
                    && DeployingUntilUtc.HasValue
                    && DateTimeOffset.UtcNow < DeployingUntilUtc.Value)
                {
                    return Status;
                }

                // The pending error becomes the visible DeploymentError, and the deadline is
                // cleared, so the outcome is fixed and the error is not applied twice.
                Status = PendingDeploymentError == null
                    ? HostedSurveyDeploymentStatus.Live
                    : HostedSurveyDeploymentStatus.DeployFailed;
                DeploymentError = PendingDeploymentError;
                PendingDeploymentError = null;
                DeployingUntilUtc = null;

                return Status;
            }

            /// <summary>
            /// Calls ResolveStatus, so producing a model can mutate the record; callers invoke it
            /// under the client's lock.
            /// </summary>
            public HostedSurveyModel ToModel(TimeSpan deploymentDuration)
                => new HostedSurveyModel
                {
                    Id = Id,
                    HostedSurveyName = Name,
                    LighthouseProjectId = LighthouseProjectId,
                    CreatedDate = CreatedDate,
                    Status = ResolveStatus(deploymentDuration),
                    DeploymentError = DeploymentError,
                    LastPublishTime = LastPublishTime,
                    LastUserWhoPublished = LastUserWhoPublished,
                    CapiEnabled = CapiEnabled,
                    CapiAccessCode = CapiAccessCode
                };

            /// <summary>
            /// The list view carries only id, name, project and resolved status, and it also
            /// advances deployments as it builds each item.
            /// </summary>
            public HostedSurveyListItemModel ToListItem(TimeSpan deploymentDuration)
                => new HostedSurveyListItemModel
                {
                    Id = Id,
                    HostedSurveyName = Name,
                    LighthouseProjectId = LighthouseProjectId,
                    Status = ResolveStatus(deploymentDuration)
                };
        }
    }
}
