/*
 * Chat window logic that sends prompts to a chosen AI provider, lets the model call project tools,
 * and keeps the exchange so follow-up questions have context. The constructor reads the saved
 * provider, endpoint, model and directions, decrypts the stored API key and starts loading the
 * model list, and CloseExecute writes these back with the key encrypted again. SendExecute builds
 * each request from the instruction files, Custom Directions, the remembered _conversationMessages
 * and the new user message. It then loops through tool calls run by LighthouseAITools until the
 * model answers. ChatHistory holds the display copy of the conversation. Attached files are read
 * into memory when picked, and the window can also register the MCP server with Claude Desktop or
 * with ChatGPT and Codex.
 */
using LighthouseStudio.Core.Classes.Mcp;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions.Security;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.AI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    /// <summary>
    /// Holds two parallel records of the chat: ChatHistory for display and _conversationMessages
    /// for the provider. ClearConversationExecute is the only shown method that empties both.
    /// </summary>
    internal class AiPromptWindowViewModel : BindableBase
    {
        /// <summary>
        /// Setting keys shared by the constructor, which reads them, and CloseExecute, which writes
        /// them; renaming one orphans the value saved under the old key.
        /// </summary>
        private const string AIIsModelExpandedKey = "AIIsModelExpanded";
        private const string AIProviderKey = "AIProvider";
        /// <summary>
        /// The value stored under this key is the API key after _dataProtectionService.Encrypt,
        /// never the plain text.
        /// </summary>
        private const string AIProviderApiKey = nameof(AIProviderApiKey);
        private const string AIProviderEndpointKey = "AIProviderEndpoint";
        private const string AIProviderDeploymentModelKey = "AIProviderDeploymentModel";
        private const string AISelectedModelKey = "AISelectedModel";
        private const string AICustomDirectionsKey = "AICustomDirections";

        /// <summary>
        /// The model can chain several tool calls before it answers; this keeps a confused model
        /// from looping forever.
        /// </summary>
        private const int MaxToolRoundTrips = 20;

        private readonly ILighthouseProject _project;
        private readonly IAIModelProviderFactory _modelProviderFactory;
        private readonly IAIClientFactory _clientFactory;
        private readonly IDataProtectionService _dataProtectionService;
        private readonly Func<string> _userApplicationDataFolderProvider;
        private readonly Func<string> _applicationFolderProvider;
        private readonly LighthouseMcpInstaller _mcpInstaller;
        private readonly LighthouseCodexMcpInstaller _codexMcpInstaller;
        private readonly IList<AIToolDefinition> _toolDefinitions;

        /// <summary>
        /// The messages of the conversation so far, in the order they were sent. This is what gets
        /// sent to the provider, so leaving it out means every question starts a fresh conversation.
        /// </summary>
        private readonly List<AIChatMessage> _conversationMessages = new List<AIChatMessage>();

        /// <summary>
        /// Saved model id waiting for a model list to match against. LoadModelsAsync clears it only
        /// after a non-empty list arrives, so an empty or failed load keeps it for the next try.
        /// </summary>
        private string _pendingModelId;

        /// <summary>
        /// Status text shared by both MCP install commands, so the latest install attempt replaces
        /// the previous message.
        /// </summary>
        private string _mcpServerMessage;
        /// <summary>
        /// Becomes true after the first successful send and is passed to the window as its
        /// DialogResult on close.
        /// </summary>
        private bool _dialogResult;
        public string AgentInstructionsFilePath { get; }
        internal string CompanyInstructionsFilePath { get; }
        public DelegateCommand OpenAgentInstructionsFileCommand { get; }

        /// <summary>
        /// Production entry point; it binds both folder lookups to the application singleton and
        /// delegates to the internal constructor.
        /// </summary>
        public AiPromptWindowViewModel(ILighthouseProject project, IAIModelProviderFactory modelProviderFactory, IAIClientFactory clientFactory, IDataProtectionService dataProtectionService)
            : this(project, modelProviderFactory, clientFactory, dataProtectionService,
                   () => LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(),
                   () => LighthouseApplicationSingleton.Instance.GetApplicationFolder())
        {
        }

        /// <summary>
        /// The folder providers are functions rather than strings, so the paths are resolved only
        /// when a method asks for them. This lets callers substitute their own folders.
        /// </summary>
        internal AiPromptWindowViewModel(ILighthouseProject project, IAIModelProviderFactory modelProviderFactory, IAIClientFactory clientFactory, IDataProtectionService dataProtectionService, Func<string> userApplicationDataFolderProvider, Func<string> applicationFolderProvider = null)
        {
            _project = project ?? throw new ArgumentNullException(nameof(project));
            _modelProviderFactory = modelProviderFactory ?? throw new ArgumentNullException(nameof(modelProviderFactory));
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            _dataProtectionService = dataProtectionService ?? throw new ArgumentNullException(nameof(dataProtectionService));
            _userApplicationDataFolderProvider = userApplicationDataFolderProvider ?? throw new ArgumentNullException(nameof(userApplicationDataFolderProvider));
            // Only the application folder provider is optional; when it is null, it falls back to
            // the singleton, like the public constructor.
            _applicationFolderProvider = applicationFolderProvider ?? (() => LighthouseApplicationSingleton.Instance.GetApplicationFolder());
            // Both installers get their own bundle built on the same application folder and
            // version lookups. Only the Claude Desktop installer also gets the roaming
            // ApplicationData folder.
            _mcpInstaller = new LighthouseMcpInstaller(new LighthouseMcpBundle(_applicationFolderProvider, () => LighthouseApplicationSingleton.Instance.Version), () => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            _codexMcpInstaller = new LighthouseCodexMcpInstaller(new LighthouseMcpBundle(_applicationFolderProvider, () => LighthouseApplicationSingleton.Instance.Version));

            Providers = new List<string>(_modelProviderFactory.GetModelProviderNames());
            // Tool definitions are fetched once and sent unchanged with every chat request in
            // SendExecute.
            _toolDefinitions = LighthouseAITools.GetToolDefinitions();

            AttachCommand = new DelegateCommand(AttachExecute);
            RemoveAttachmentCommand = new DelegateCommand<AIChatAttachment>(RemoveAttachmentExecute);
            OpenAgentInstructionsFileCommand = new DelegateCommand(OpenAgentInstructionsFileExecute);
            InstallMcpServerCommand = new DelegateCommand(InstallMcpServerExecute);
            InstallCodexMcpServerCommand = new DelegateCommand(InstallCodexMcpServerExecute);
            // Commands that observe IsBusy re-evaluate whenever a send starts or ends. ChatHistory
            // is not observed, so AddChatHistoryMessage raises this command's CanExecuteChanged by
            // hand.
            ClearConversationCommand = new DelegateCommand(ClearConversationExecute, CanClearConversationExecute)
                .ObservesProperty(() => IsBusy);
            // The lambda discards the task, so errors stay inside LoadModelsAsync, which reports
            // them through Response.
            LoadModelsCommand = new DelegateCommand(async () => await LoadModelsAsync(), CanLoadModels)
                .ObservesProperty(() => SelectedProvider)
                .ObservesProperty(() => ApiKey)
                .ObservesProperty(() => Endpoint)
                .ObservesProperty(() => IsEndpointRequired)
                .ObservesProperty(() => IsApiKeyRequired)
                .ObservesProperty(() => IsLoadingModels);
            // Every input that CanSendExecute reads is observed, so the Send button updates as the
            // user types.
            SendCommand = new DelegateCommand(SendExecute, CanSendExecute)
                .ObservesProperty(() => SelectedModel)
                .ObservesProperty(() => ApiKey)
                .ObservesProperty(() => Endpoint)
                .ObservesProperty(() => EndpointDeploymentModel)
                .ObservesProperty(() => IsEndpointRequired)
                .ObservesProperty(() => IsApiKeyRequired)
                .ObservesProperty(() => Prompt)
                .ObservesProperty(() => IsBusy);
            CloseCommand = new DelegateCommand(CloseExecute, CanCloseExecute)
                .ObservesProperty(() => IsBusy);

            // Settings are loaded before any GetSetting call below, so they reflect what is stored
            // now.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

            AgentInstructionsFilePath = GetAgentInstructionsFilePath();
            CompanyInstructionsFilePath = GetCompanyInstructionsFilePath();
            McpServerToolTip = GetMcpServerToolTip();
            CodexMcpServerToolTip = GetCodexMcpServerToolTip();

            IsModelExpanded = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(AIIsModelExpandedKey, true);

            // The provider name is kept in a local until it can be checked against Providers
            // below.
            string savedProvider = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(AIProviderKey, string.Empty);
            string encryptedApiKey = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(AIProviderApiKey, string.Empty);
            Endpoint = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(AIProviderEndpointKey, string.Empty);
            EndpointDeploymentModel = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(AIProviderDeploymentModelKey, string.Empty);
            _pendingModelId = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(AISelectedModelKey, string.Empty);
            CustomDirections = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(AICustomDirectionsKey, string.Empty);

            // A saved provider that is no longer offered falls back to the first one. Setting
            // SelectedProvider clears any models and selection, which is harmless here because
            // none are loaded yet.
            if (!string.IsNullOrEmpty(savedProvider) && Providers.Contains(savedProvider))
                SelectedProvider = savedProvider;
            else if (Providers.Count > 0)
                SelectedProvider = Providers[0];

            // The key is decrypted after the provider is chosen but before CanLoadModels runs, so
            // a provider that needs a key can load models right away.
            ApiKey = _dataProtectionService.Decrypt(encryptedApiKey);

            // Loading starts without being awaited, so the constructor returns at once. It runs
            // only for providers that list models, because CanLoadModels rejects endpoint
            // providers.
            if (CanLoadModels())
                LoadModelsAsync();
        }

        /// <summary>
        /// The path is built from the user application data folder; the file itself is created only
        /// on demand by EnsureAgentInstructionsFileExists.
        /// </summary>
        private string GetAgentInstructionsFilePath()
        {
            return AiPromptInstructions.GetUserFilePath(_userApplicationDataFolderProvider());
        }

        /// <summary>
        /// The company instructions ship with the installation, unlike the agent instructions
        /// which live in the user's application data folder.
        /// </summary>
        private string GetCompanyInstructionsFilePath()
        {
            return AiPromptInstructions.GetCompanyFilePath(_applicationFolderProvider());
        }

        private void EnsureAgentInstructionsFileExists()
        {
            AiPromptInstructions.EnsureUserFileExists(AgentInstructionsFilePath);
        }

        /// <summary>
        /// Called on every send, so edits to the file take effect from the next question without
        /// reopening the window.
        /// </summary>
        private string ReadAgentInstructions()
        {
            return AiPromptInstructions.ReadUserInstructions(AgentInstructionsFilePath);
        }

        private string ReadCompanyInstructions()
        {
            return AiPromptInstructions.ReadCompanyInstructions(CompanyInstructionsFilePath);
        }

        /// <summary>
        /// Creates the agent instructions file if needed, then opens it in the application Windows
        /// associates with its type.
        /// </summary>
        private void OpenAgentInstructionsFileExecute()
        {
            try
            {
                // Creating the file first means the shell has something to open even on first use.
                EnsureAgentInstructionsFileExists();

                // UseShellExecute is required to open a document path through its file association
                // rather than run it as a program.
                Process.Start(new ProcessStartInfo(AgentInstructionsFilePath)
                {
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                // Failures are shown in the response area instead of being thrown; the inner
                // exception's message is preferred because it usually names the real cause.
                Response = "Failed to open instructions file: " + (ex.InnerException?.Message ?? ex.Message);
            }
        }

        /// <summary>
        /// Not observed by any command; it is read-only state for the view.
        /// </summary>
        public bool CanInstallMcpServer => _mcpInstaller.CanInstall;

        public string McpServerToolTip { get; }

        public string McpServerMessage
        {
            get => _mcpServerMessage;
            private set => SetProperty(ref _mcpServerMessage, value);
        }

        public DelegateCommand InstallMcpServerCommand { get; }

        public bool CanInstallCodexMcpServer => _codexMcpInstaller.CanInstall;

        public string CodexMcpServerToolTip { get; }

        public DelegateCommand InstallCodexMcpServerCommand { get; }

        /// <summary>
        /// Checks run from most to least basic: a missing server makes the desktop check
        /// irrelevant, so it wins.
        /// </summary>
        private string GetMcpServerToolTip()
        {
            if (!_mcpInstaller.IsServerAvailable)
                return "The MCP server is not part of this installation, so it cannot be installed in Claude Desktop.";

            if (!_mcpInstaller.CanInstall)
                return "Claude Desktop was not found on this computer. Install it, then come back here.";

            return "Gives Claude Desktop the tools this window uses. Lighthouse Studio must be running with this project open for them to work.";
        }

        /// <summary>
        /// Both install paths report success only through McpServerMessage; the user still has to
        /// confirm or restart in Claude Desktop.
        /// </summary>
        private void InstallMcpServerExecute()
        {
            try
            {
                // The wording depends on how the installer registered the server. A Bundle install
                // hands over to Claude Desktop for confirmation, and any other method edits its
                // settings directly.
                McpServerMessage = _mcpInstaller.Install() == LighthouseMcpInstallMethod.Bundle
                    ? "Claude Desktop should now be asking you to confirm the install. Restart it afterwards if the tools do not appear."
                    : "Added to Claude Desktop's settings. Restart Claude Desktop for the tools to appear.";
            }
            catch (Exception ex)
            {
                McpServerMessage = "Could not install the MCP server: " + (ex.InnerException?.Message ?? ex.Message);
            }
        }

        /// <summary>
        /// Unlike the Claude tooltip, this one makes no check that the target applications are
        /// installed.
        /// </summary>
        private string GetCodexMcpServerToolTip()
        {
            if (!_codexMcpInstaller.IsServerAvailable)
                return "The MCP server is not part of this installation, so it cannot be installed in ChatGPT or Codex.";

            return "Adds these tools to the settings shared by ChatGPT Desktop and Codex. Lighthouse Studio must be running with this project open for them to work.";
        }

        /// <summary>
        /// Install's return value is not used, so one success message covers every outcome that
        /// does not throw.
        /// </summary>
        private void InstallCodexMcpServerExecute()
        {
            try
            {
                _codexMcpInstaller.Install();
                McpServerMessage = "Added to ChatGPT and Codex settings. Restart those applications for the tools to appear.";
            }
            catch (Exception ex)
            {
                McpServerMessage = "Could not install the MCP server: " + (ex.InnerException?.Message ?? ex.Message);
            }
        }

        public ObservableCollection<AiPromptChatMessageViewModel> ChatHistory { get; } = new ObservableCollection<AiPromptChatMessageViewModel>();

        /// <summary>
        /// Computed from ChatHistory, so anything that changes the collection must raise its change
        /// notification itself.
        /// </summary>
        public bool HasChatHistory => ChatHistory.Count > 0;

        public DelegateCommand ClearConversationCommand { get; }

        /// <summary>
        /// Returns the new entry so the caller can update its text later; SendExecute uses this to
        /// replace the placeholder in place.
        /// </summary>
        private AiPromptChatMessageViewModel AddChatHistoryMessage(string senderName, string text, bool isFromUser, IReadOnlyList<AIChatAttachment> attachments = null, bool isError = false)
        {
            var message = new AiPromptChatMessageViewModel(senderName, text, isFromUser, attachments, isError);

            ChatHistory.Add(message);
            RaisePropertyChanged(nameof(HasChatHistory));
            ClearConversationCommand.RaiseCanExecuteChanged();

            return message;
        }

        /// <summary>
        /// Clears both the visible history and the messages resent to the provider. Without the
        /// second Clear, the next question would still carry the old context.
        /// </summary>
        private void ClearConversationExecute()
        {
            ChatHistory.Clear();
            _conversationMessages.Clear();
            Response = null;
            RaisePropertyChanged(nameof(HasChatHistory));
            ClearConversationCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Disabled while a send is running, because SendExecute appends to _conversationMessages
        /// when it finishes.
        /// </summary>
        private bool CanClearConversationExecute()
        {
            return HasChatHistory && !IsBusy;
        }

        public bool IsBusy
        {
            get => _isBusy;
            private set => SetProperty(ref _isBusy, value);
        }
        private bool _isBusy;

        public bool IsLoadingModels
        {
            get => _isLoadingModels;
            private set => SetProperty(ref _isLoadingModels, value);
        }
        private bool _isLoadingModels;

        public string Prompt
        {
            get => _prompt;
            set => SetProperty(ref _prompt, value);
        }
        private string _prompt;

        public DelegateCommand AttachCommand { get; }

        /// <summary>
        /// Adds each picked file as an attachment held in memory; files are read now, not at send
        /// time.
        /// </summary>
        private void AttachExecute()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "All supported files|*.docx;*.pdf;*.txt;*.png;*.jpg;*.jpeg;*.gif;*.webp|" +
                         "Word Documents (*.docx)|*.docx|" +
                         "PDF Files (*.pdf)|*.pdf|" +
                         "Text Files (*.txt)|*.txt|" +
                         "Images (*.png;*.jpg;*.jpeg;*.gif;*.webp)|*.png;*.jpg;*.jpeg;*.gif;*.webp|" +
                         "All files (*.*)|*.*",
                Multiselect = true
            };

            // ShowDialog returns a nullable bool, so cancel and close both compare unequal to
            // true.
            if (dialog.ShowDialog() != true)
                return;

            foreach (string filePath in dialog.FileNames)
            {
                try
                {
                    // Duplicates are checked on the full path, case-insensitively. Picking the
                    // same file again through a different relative form or letter case is still
                    // skipped.
                    string normalizedPath = Path.GetFullPath(filePath);
                    if (Attachments.Any(a => string.Equals(a.FilePath, normalizedPath, StringComparison.OrdinalIgnoreCase)))
                        continue;

                    // Each file has its own try block, so one unreadable file does not stop the
                    // rest. Only the last failure remains in Response.
                    AIChatAttachment attachment = CreateAttachment(filePath);
                    if (attachment != null)
                        Attachments.Add(attachment);
                }
                catch (Exception ex)
                {
                    Response = "Failed to attach '" + Path.GetFileName(filePath) + "': " + ex.Message;
                }
            }
        }

        /// <summary>
        /// Chooses the MIME type from the extension, lowercased so that .PNG and .png match. Word
        /// files become plain text, and every other file is sent as its raw bytes.
        /// </summary>
        private static AIChatAttachment CreateAttachment(string filePath)
        {
            string fullPath = Path.GetFullPath(filePath);
            string fileName = Path.GetFileName(fullPath);
            string extension = Path.GetExtension(fullPath).ToLowerInvariant();

            switch (extension)
            {
                // A .docx file is sent as its extracted text encoded as UTF-8 and labelled
                // text/plain, not as the zipped file.
                case ".docx":
                    string extractedText = ExtractDocxText(fullPath);
                    byte[] textBytes = Encoding.UTF8.GetBytes(extractedText);

                    return new AIChatAttachment(fileName, "text/plain", textBytes, fullPath);

                case ".pdf":
                    return new AIChatAttachment(fileName, "application/pdf", File.ReadAllBytes(fullPath), fullPath);

                case ".txt":
                    return new AIChatAttachment(fileName, "text/plain", File.ReadAllBytes(fullPath), fullPath);

                case ".png":
                    return new AIChatAttachment(fileName, "image/png", File.ReadAllBytes(fullPath), fullPath);

                case ".jpg":
                case ".jpeg":
                    return new AIChatAttachment(fileName, "image/jpeg", File.ReadAllBytes(fullPath), fullPath);

                case ".gif":
                    return new AIChatAttachment(fileName, "image/gif", File.ReadAllBytes(fullPath), fullPath);

                case ".webp":
                    return new AIChatAttachment(fileName, "image/webp", File.ReadAllBytes(fullPath), fullPath);

                // Extensions without a case, including files picked through the All files filter,
                // are labelled text/plain whatever their content is.
                default:
                    return new AIChatAttachment(fileName, "text/plain", File.ReadAllBytes(fullPath), fullPath);
            }
        }

        /// <summary>
        /// Reads only the main document part of the Word package and joins the text of each
        /// paragraph onto its own line. Headers, footers and notes are not read.
        /// </summary>
        private static string ExtractDocxText(string filePath)
        {
            var documentText = new StringBuilder();

            // The package is opened read-only and disposed before returning, so the file is not
            // left locked.
            using (Package package = Package.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                Uri uri = new Uri("/word/document.xml", UriKind.Relative);

                // A package without the main document part yields a placeholder message instead of
                // an exception.
                if (!package.PartExists(uri))
                    return "[Could not read document content]";

                using (Stream stream = package.GetPart(uri).GetStream())
                {
                    var doc = new XmlDocument();
                    doc.Load(stream);

                    var ns = new XmlNamespaceManager(doc.NameTable);
                    ns.AddNamespace("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");

                    // The search for paragraphs is document-wide, so paragraphs inside tables are
                    // included in document order.
                    XmlNodeList paragraphs = doc.SelectNodes("//w:p", ns);
                    if (paragraphs != null)
                    {
                        foreach (XmlNode para in paragraphs)
                        {
                            XmlNodeList runs = para.SelectNodes(".//w:t", ns);
                            // Paragraphs with no text runs are skipped, so empty paragraphs add no
                            // blank lines. For example, "Hi", an empty paragraph and "Bye" give
                            // "Hi" and "Bye" on two lines.
                            if (runs != null && runs.Count > 0)
                            {
                                foreach (XmlNode run in runs)
                                    documentText.Append(run.InnerText);
                                // The line break is added once per paragraph, after all of its
                                // runs, because a paragraph's text can be split over many runs.
                                documentText.AppendLine();
                            }
                        }
                    }
                }
            }

            // A document whose paragraphs hold no text returns a placeholder, so the attachment is
            // never empty.
            return documentText.Length > 0 ? documentText.ToString() : "[Document contains no text]";
        }

        public DelegateCommand<AIChatAttachment> RemoveAttachmentCommand { get; }

        /// <summary>
        /// Null is ignored because the command parameter comes from the view binding.
        /// </summary>
        private void RemoveAttachmentExecute(AIChatAttachment attachment)
        {
            if (attachment != null)
                Attachments.Remove(attachment);
        }

        /// <summary>
        /// Shows the latest answer, progress or error; SendExecute also copies each value into the
        /// assistant's chat history entry.
        /// </summary>
        public string Response
        {
            get => _response;
            private set => SetProperty(ref _response, value);
        }
        private string _response;

        public ObservableCollection<AIChatAttachment> Attachments { get; } = new ObservableCollection<AIChatAttachment>();

        public ObservableCollection<AIModel> AvailableModels { get; } = new ObservableCollection<AIModel>();

        /// <summary>
        /// Saved on close. ModelResetMessage forces it to true so the user sees why the model
        /// changed.
        /// </summary>
        public bool IsModelExpanded
        {
            get => _isModelExpanded;
            set => SetProperty(ref _isModelExpanded, value);
        }
        private bool _isModelExpanded;

        public IList<string> Providers { get; }

        /// <summary>
        /// The changes below run only when the value really changes, because SetProperty returns
        /// false when the value is the same.
        /// </summary>
        public string SelectedProvider
        {
            get => _selectedProvider;
            set
            {
                // Models belong to one provider, so the list and the selection are cleared, and
                // the computed requirement flags are announced so observing commands re-evaluate.
                if (SetProperty(ref _selectedProvider, value))
                {
                    AvailableModels.Clear();
                    SelectedModel = null;
                    RaisePropertyChanged(nameof(IsEndpointRequired));
                    RaisePropertyChanged(nameof(IsApiKeyRequired));
                }
            }
        }
        private string _selectedProvider;

        public string ApiKey
        {
            get => _apiKey;
            set => SetProperty(ref _apiKey, value);
        }
        private string _apiKey;

        /// <summary>
        /// Counts as required when no provider is chosen, which keeps CanLoadModels and
        /// CanSendExecute false until one is.
        /// </summary>
        public bool IsApiKeyRequired => string.IsNullOrWhiteSpace(SelectedProvider) || _modelProviderFactory.RequiresApiKey(SelectedProvider);

        public string Endpoint
        {
            get => _endpoint;
            set => SetProperty(ref _endpoint, value);
        }
        private string _endpoint;

        public string EndpointDeploymentModel
        {
            get => _endpointDeploymentModel;
            set => SetProperty(ref _endpointDeploymentModel, value);
        }
        private string _endpointDeploymentModel;

        /// <summary>
        /// Unlike IsApiKeyRequired, a blank provider counts as not requiring an endpoint.
        /// </summary>
        public bool IsEndpointRequired => !string.IsNullOrWhiteSpace(SelectedProvider) && _modelProviderFactory.RequiresEndpoint(SelectedProvider);

        public DelegateCommand LoadModelsCommand { get; }

        /// <summary>
        /// Endpoint providers are excluded because they have no model list; for them the typed
        /// deployment name serves as the model.
        /// </summary>
        private bool CanLoadModels()
        {
            return !IsLoadingModels && !string.IsNullOrWhiteSpace(SelectedProvider) && !IsEndpointRequired && (!IsApiKeyRequired || !string.IsNullOrWhiteSpace(ApiKey));
        }

        /// <summary>
        /// Fills AvailableModels for the current provider and restores the saved model if it is
        /// still offered.
        /// </summary>
        private async Task LoadModelsAsync()
        {
            IsLoadingModels = true;
            Response = null;

            try
            {
                // Inputs are copied before the background call, so edits made while it runs do not
                // mix into this request.
                string provider = SelectedProvider;
                string apiKey = ApiKey?.Trim();
                string endpoint = Endpoint?.Trim();

                // The provider call runs on a worker thread. ConfigureAwait(true) returns to the
                // calling context, which matters because the code below changes bound collections.
                IEnumerable<AIModel> models = await Task.Run(() => _modelProviderFactory.GetModels(provider, apiKey, endpoint)).ConfigureAwait(true);

                AvailableModels.Clear();

                foreach (AIModel m in models)
                    AvailableModels.Add(m);

                // The message from an earlier load is cleared before deciding whether a new one is
                // needed.
                ModelResetMessage = null;

                if (AvailableModels.Count > 0)
                {
                    // Ids are compared case-insensitively. A saved id of "Model-A" matches a
                    // listed "model-a".
                    AIModel match = string.IsNullOrEmpty(_pendingModelId)
                        ? null
                        : AvailableModels.FirstOrDefault(m => string.Equals(m.Id, _pendingModelId, StringComparison.OrdinalIgnoreCase));

                    if (match != null)
                    {
                        SelectedModel = match;
                    }
                    else
                    {
                        // Without a match, the first model is selected. The message below appears
                        // only if a model had been saved, so a first run with no saved model stays
                        // silent.
                        SelectedModel = AvailableModels[0];

                        if (!string.IsNullOrEmpty(_pendingModelId))
                            ModelResetMessage = $"Previously selected model \"{_pendingModelId}\" is no longer available. The model has been reset to \"{SelectedModel.Id}\".";
                    }

                    // The saved id is used once only; later reloads keep the user's current choice
                    // rather than reapplying it.
                    _pendingModelId = null;
                }
            }
            catch (Exception ex)
            {
                // Errors become a message in Response. The finally block still clears
                // IsLoadingModels, so the Load command becomes usable again.
                Response = "Failed to load models: " + (ex.InnerException?.Message ?? ex.Message);
            }
            finally
            {
                IsLoadingModels = false;
            }
        }

        public AIModel SelectedModel
        {
            get => _selectedModel;
            set => SetProperty(ref _selectedModel, value);
        }
        private AIModel _selectedModel;

        public string ModelResetMessage
        {
            get => _modelResetMessage;
            private set
            {
                // The setter runs only on a real change to a non-empty message, so clearing the
                // message never collapses the panel.
                if (SetProperty(ref _modelResetMessage, value) && !string.IsNullOrEmpty(_modelResetMessage))
                    IsModelExpanded = true;
            }
        }
        private string _modelResetMessage;

        public string CustomDirections
        {
            get => _customDirections;
            set => SetProperty(ref _customDirections, value);
        }
        private string _customDirections;

        public DelegateCommand SendCommand { get; }

        /// <summary>
        /// Endpoint providers need a typed deployment name in place of a selected model, plus an
        /// endpoint. Every provider needs a key if it requires one, and a non-blank prompt.
        /// </summary>
        private bool CanSendExecute()
        {
            if (IsBusy)
                return false;

            bool hasResolvableModel;

            if (IsEndpointRequired)
            {
                hasResolvableModel = !string.IsNullOrWhiteSpace(EndpointDeploymentModel);
            }
            else
            {
                hasResolvableModel = SelectedModel != null;
            }

            return hasResolvableModel
                && (!IsApiKeyRequired || !string.IsNullOrWhiteSpace(ApiKey))
                && (!IsEndpointRequired || !string.IsNullOrWhiteSpace(Endpoint))
                && !string.IsNullOrWhiteSpace(Prompt);
        }

        /// <summary>
        /// Returns null when neither source gives a model; CanSendExecute normally keeps Send
        /// disabled in that case.
        /// </summary>
        private AIModel ResolveModel()
        {
            if (SelectedModel != null)
                return SelectedModel;

            // Endpoint providers have no model list, so the deployment name the user typed is the model.
            if (IsEndpointRequired && !string.IsNullOrWhiteSpace(EndpointDeploymentModel))
                return new AIModel(SelectedProvider, EndpointDeploymentModel.Trim());

            return null;
        }

        /// <summary>
        /// Runs one question through the tool loop. On success, the new messages are remembered; on
        /// a caught failure, the user's prompt and attachments are put back.
        /// </summary>
        private async void SendExecute()
        {
            IsBusy = true;
            Response = null;

            // This token is passed to every ChatAsync call in this send and disposed in the
            // finally block.
            var cts = new CancellationTokenSource();
            // The prompt and attachments are captured before the inputs are cleared below, so the
            // finally block can restore them.
            string prompt = Prompt.Trim();
            // A copy is taken because Attachments is cleared next; null, not an empty list, means
            // no attachments.
            IReadOnlyList<AIChatAttachment> attachments = Attachments.Count > 0 ? Attachments.ToList().AsReadOnly() : null;
            var userMessage = AIChatMessage.FromUser(prompt, attachments);
            AiPromptChatMessageViewModel assistantHistoryMessage = null;
            bool sent = false;

            Prompt = string.Empty;
            Attachments.Clear();

            try
            {
                AddChatHistoryMessage("You", prompt, true, attachments);
                // The placeholder entry is updated in place during the loop and on error, so the
                // reply appears where the question left off.
                assistantHistoryMessage = AddChatHistoryMessage("AI", "Processing...", false);

                // A failure here surfaces as AIClientCreationFailedException in the handler below.
                IAIClient client = _clientFactory.CreateClient(ResolveModel(), ApiKey?.Trim(), Endpoint?.Trim());

                // A new executor per send, bound to the open project, runs the tool calls the
                // model asks for.
                var executor = new LighthouseAITools(_project);

                // The conversation so far, then the new question. The tool round trips below are appended to
                // this as they happen, so by the end of the loop it holds everything worth remembering.
                var messages = new List<AIChatMessage>();

                // These are sent as System role messages: the company instructions first, then the agent
                // instructions, then the Custom Directions.
                string companyInstructions = ReadCompanyInstructions();
                // Blank instruction sources are skipped, so a missing or empty file adds no empty
                // System message.
                if (!string.IsNullOrWhiteSpace(companyInstructions))
                    messages.Add(AIChatMessage.FromSystem(companyInstructions));

                string agentInstructions = ReadAgentInstructions();
                if (!string.IsNullOrWhiteSpace(agentInstructions))
                    messages.Add(AIChatMessage.FromSystem(agentInstructions));

                if (!string.IsNullOrWhiteSpace(CustomDirections))
                    messages.Add(AIChatMessage.FromSystem(CustomDirections.Trim()));

                // Past turns follow the System messages and precede the new question, keeping each
                // reply in order.
                messages.AddRange(_conversationMessages);
                messages.Add(userMessage);

                var log = new StringBuilder();

                // Each round sends everything so far. The round ends either with a final answer or
                // with tool calls whose results are appended for the next round.
                for (int round = 0; round < MaxToolRoundTrips; round++)
                {
                    // Progress is shown below the text gathered so far, so the user sees tool
                    // activity while waiting.
                    Response = log.Length > 0 ? log + "\nProcessing..." : "Processing...";
                    assistantHistoryMessage.Text = Response;

                    var response = await client.ChatAsync(messages, _toolDefinitions, cts.Token).ConfigureAwait(true);
                    // The assistant turn is appended before its tool results, so each result
                    // follows the call it answers.
                    messages.Add(response.ToAssistantMessage());

                    // A reply that needs no tool results ends the loop. If every round asks for
                    // tools, the loop stops after MaxToolRoundTrips and the remembered messages
                    // end with tool results.
                    if (!response.RequiresToolResults)
                    {
                        if (response.Text != null)
                            log.AppendLine(response.Text);
                        break;
                    }

                    if (response.Text != null)
                        log.AppendLine(response.Text);

                    // Tool calls in one reply run in order on this thread, and each result is also
                    // written to the visible log.
                    foreach (AIToolCall call in response.ToolCalls)
                    {
                        log.AppendLine("[Tool: " + call.Name + "]");

                        string toolResult = executor.ExecuteTool(call);

                        log.AppendLine(toolResult);
                        // Each result carries the call's id so the provider can pair it with the
                        // request.
                        messages.Add(AIChatMessage.FromToolResult(call.Id, toolResult));
                    }
                }

                // The final text includes the model's replies, every tool name and every tool
                // result, not only the last answer.
                Response = log.ToString();
                assistantHistoryMessage.Text = Response;

                // Skipping the old count works because System messages are filtered out first. For
                // example, with 4 remembered messages, 2 System messages, 1 question, 1 tool call,
                // 1 result and 1 answer, 8 remain, and skipping 4 adds the new 4.
                _conversationMessages.AddRange(messages.Where(m => m.Role != AIChatMessageRole.System).Skip(_conversationMessages.Count));

                // Setting sent here, after the conversation is stored, stops the finally block
                // from restoring the prompt.
                _dialogResult = true;
                sent = true;
            }
            catch (OperationCanceledException)
            {
                // Each handler shows the error in place of the placeholder and leaves
                // _conversationMessages unchanged, so the failed question is not remembered.
                SetAssistantError("Request was cancelled.", assistantHistoryMessage);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // IO and access errors are reported as instruction file failures, since reading
                // those files is the file access in this method.
                SetAssistantError("Failed to read instructions file: " + (ex.InnerException?.Message ?? ex.Message), assistantHistoryMessage);
            }
            catch (AIClientCreationFailedException ex)
            {
                SetAssistantError("Failed to create AI client: " + (ex.InnerException?.Message ?? ex.Message), assistantHistoryMessage);
            }
            catch (AIClientException ex)
            {
                SetAssistantError("AI error: " + (ex.InnerException?.Message ?? ex.Message), assistantHistoryMessage);
            }
            finally
            {
                // After a caught failure, the prompt and attachments return to the inputs so the
                // user can retry without retyping.
                if (!sent)
                {
                    Prompt = prompt;
                    Attachments.Clear();
                    if (attachments != null)
                    {
                        foreach (AIChatAttachment a in attachments)
                            Attachments.Add(a);
                    }
                }

                // The finally block also clears IsBusy, which re-enables Close, Clear and Send
                // through their observers.
                cts?.Dispose();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Keeps Response and the chat history entry in step and marks the entry as an error for
        /// display.
        /// </summary>
        private void SetAssistantError(string text, AiPromptChatMessageViewModel assistantHistoryMessage)
        {
            Response = text;

            // The placeholder is null only when the failure happened before it was added; then a
            // separate error entry is added instead.
            if (assistantHistoryMessage != null)
            {
                assistantHistoryMessage.Text = text;
                assistantHistoryMessage.IsError = true;
            }
            else
            {
                AddChatHistoryMessage("AI", text, false, null, true);
            }
        }

        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// Closing is blocked during a send so the window cannot close while a reply is still
        /// awaited.
        /// </summary>
        private bool CanCloseExecute()
        {
            return !IsBusy;
        }

        /// <summary>
        /// Saves the AI settings, then closes the current dialog window with the recorded result.
        /// </summary>
        private void CloseExecute()
        {
            // Settings are reloaded first, then only the AI keys are overwritten before saving.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(AIIsModelExpandedKey, IsModelExpanded);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(AIProviderKey, SelectedProvider);
            // The key is encrypted before storage; the constructor reverses this with Decrypt on
            // the next open.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(AIProviderApiKey, _dataProtectionService.Encrypt(ApiKey));
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(AIProviderEndpointKey, Endpoint ?? string.Empty);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(AIProviderDeploymentModelKey, EndpointDeploymentModel ?? string.Empty);
            // The id of the chosen model is saved, and the next load tries to select it again
            // through _pendingModelId.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(AISelectedModelKey, SelectedModel?.Id ?? string.Empty);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(AICustomDirectionsKey, CustomDirections ?? string.Empty);
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();

            // Nothing is closed when the dialog service has no current window, though the settings
            // are still saved.
            if (LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow != null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = _dialogResult;
                LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
            }
        }
    }
}
