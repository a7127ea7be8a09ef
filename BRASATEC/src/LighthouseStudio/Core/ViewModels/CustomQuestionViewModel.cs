/*
 * Runs a dialog in which a custom question is edited inside a WebView2 page served by the local
 * test server. The question's survey and UI settings are held as JSON elements, and the page reads
 * and writes them through a message handler. The constructor loads the question from the project.
 * SetWebView must be called before the Advanced or OK commands run, because it captures the
 * dispatcher and builds the handler they use. Both commands subscribe to the first save signal,
 * ask the page to save, and continue only once the page's save message has copied the JSON back
 * into the question. Page requests for lists read or create predefined lists in the project.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Text.Json;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    using global::LighthouseStudio.Core.Classes.Extensions;
    using global::LighthouseStudio.Core.Classes.JsonConverters;
    using global::LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion;
    using global::LighthouseStudio.Core.Classes.ReactiveUtils;
    using global::LighthouseStudio.Core.Classes.WebView;

    using Microsoft.Web.WebView2.Wpf;

    using Prism.Commands;
    using Prism.Mvvm;

    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
    using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Desktop.LocalServer.LighthouseStudio;
    using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
    using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Interfaces;

    public class CustomQuestionViewModel : BindableBase {
        private readonly ILighthouseProject _project;
        /// <summary>
        /// Both this and the dispatcher below stay null until SetWebView is called.
        /// </summary>
        private MessageHandler _messageHandler;
        private Dispatcher _uiDispatcher;
        /// <summary>
        /// Only OkButton sets this to true, and OnExit passes it on as the dialog result, so an
        /// exit started by the page closes with true only after OK.
        /// </summary>
        private bool _shouldSave;
        public string CustomQuestionVersion = "0";
        /// <summary>
        /// Gets a null value from OnSave once the question has been updated; the commands wait for
        /// its first value.
        /// </summary>
        private readonly Subject<object> _onSave = new();
        /// <summary>
        /// Position of the question in the project's QuestionManager, also used to find the same
        /// question inside a project clone.
        /// </summary>
        private readonly int _questionIndex = -1;

        public CustomQuestionViewModel(ILighthouseProject project, int questionIndex) {
            _project = project;
            _questionIndex = questionIndex;

            this.AdvancedCommand = new DelegateCommand(this.AdvancedButton);
            this.OkCommand = new DelegateCommand(this.OkButton);
            this.CancelCommand = new DelegateCommand(this.CancelButton);

            // Must run before the page asks for variables, because the getters in SetWebView
            // return the properties filled here; the cast throws InvalidCastException if the
            // question at this index is not a CustomQuestion.
            this.ReadQuestion();
            this.GetVersions();
        }

        /// <summary>
        /// Always points at the index file named with ".0", which is one of the names GetVersions
        /// can match.
        /// </summary>
        public string Source =>
            $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/build/system/custom-question/index.0.html";

        public JsonElement SurveyVariables { get; set; }

        public JsonElement UIVariables { get; set; }

        public string JSCode { get; set; }

        public string QuestName { get; set; }

        private void ReadQuestion() {
            // Reloads all four properties from the question; it is called again after the Advanced
            // dialog so the page sees edits made there.
            this.Question = (CustomQuestion) _project.QuestionManager[_questionIndex];

            // The stored settings are parsed as JSON into elements that are handed to the page
            // unchanged.
            this.SurveyVariables = JsonSerializer.Deserialize<JsonElement>(this.Question.SurveySettings);
            this.UIVariables = JsonSerializer.Deserialize<JsonElement>(this.Question.UISettings);
            this.JSCode = this.Question.JSCode;
            this.QuestName = this.Question.Name;
        }

        private void UpdateQuestion() {
            // Only the two settings are written back; JSCode and QuestName are never copied to the
            // question here.
            this.Question.SurveySettings = this.SurveyVariables;
            this.Question.UISettings = this.UIVariables;
        }

        /// <summary>
        /// Forces a save round trip first so the question holds the page's latest settings, then
        /// shows the settings form on a project clone; only a true result merges the clone,
        /// re-reads the question and reloads the browser.
        /// </summary>
        private async void AdvancedButton() {
            // The task is taken before the event is sent, so a save reply that comes back at once
            // is still observed.
            var onSaveTask = _onSave.OnFirstValue();

            _messageHandler.SendEvent(new OnSaveEvent());

            // Because of ConfigureAwait(false), the rest may run off the UI thread, which is why
            // the form is built inside the dispatcher's Invoke.
            await onSaveTask.ConfigureAwait(false);

            // Cloned after the save, so the clone already has the page's settings; a cancelled
            // form leaves the real project untouched.
            var projectClone = _project.Clone();

            if (
                _uiDispatcher.Invoke(
                    () => {
                        var form = new FreeFormatQuestionSettingsForm();

                        form.Initialize((CustomQuestion) projectClone.QuestionManager[_questionIndex], projectClone);

                        var shouldRefresh =
                            LighthouseApplicationSingleton.Instance.DialogService.Show(form, true)
                                .GetValueOrDefault();

                        if (shouldRefresh) {
                            _project.UpdateFromClone(projectClone, true);
                        }

                        return shouldRefresh;
                    }
                )
            ) {
                // Reached only when the form returned true.
                this.ReadQuestion();
                _messageHandler.RefreshBrowser();
            }
        }

        /// <summary>
        /// Same save round trip as AdvancedButton, then closes the dialog with a true result.
        /// </summary>
        private async void OkButton() {
            var onSaveTask = _onSave.OnFirstValue();

            // Set before the event, so an exit sent by the page during the save still closes with
            // true.
            _shouldSave = true;

            _messageHandler.SendEvent(new OnSaveEvent());

            await onSaveTask.ConfigureAwait(false);

            // The continuation may be on a pool thread, so the window is touched through the
            // dispatcher.
            _uiDispatcher.Invoke(() => { LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true; });
        }

        /// <summary>
        /// No save is requested, so settings held only in this view model never reach the question;
        /// list and free-format changes the page already sent were applied to the project directly
        /// and remain.
        /// </summary>
        private void CancelButton() {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
        }

        public DelegateCommand AdvancedCommand { get; }

        public DelegateCommand OkCommand { get; }

        public DelegateCommand CancelCommand { get; }

        private CustomQuestion Question { get; set; }

        /// <summary>
        /// Cuts the name so that name plus suffix fits 24 characters: with "List", 24 - 4 = 20, so
        /// "Q1" gives "Q1List" and a 30-character name keeps its first 20 characters plus "List".
        /// The project's name manager then supplies a unique list name from that base.
        /// </summary>
        private string GetNewListName(string questName, string listSuffix = "List") {
            var baseName = questName.Substring(0, Math.Min(24 - listSuffix.Length, questName.Length)) + listSuffix;

            _project.NameManager.TryGetUnique(baseName, NameType.List, out _, out var uniqueName);

            return uniqueName;
        }

        /// <summary>
        /// An empty name creates and adds a list under a generated name, which the lookup below
        /// then finds; an unknown name creates and adds a list under that exact name; a null name
        /// throws NullReferenceException at Length.
        /// </summary>
        private IQList GetListOrCreateNew(string name) {
            if (name.Length == 0) {
                name = this.GetNewListName(this.QuestName);

                var newList = new PredefinedList(name);

                _project.ListManager.Add(newList);
            }

            // Exact, case-sensitive match, first hit wins.
            IQList list = _project.ListManager.FirstOrDefault(item => item.Name == name);

            if (list == null) {
                list = new PredefinedList(name);

                _project.ListManager.Add(list);
            }

            return list;
        }

        /// <summary>
        /// Wires every page message to this view model; the handler's delegates are only called
        /// after this runs.
        /// </summary>
        public void SetWebView(WebView2 webView) {
            _uiDispatcher = webView.Dispatcher;

            _messageHandler = new MessageHandler(webView) {
                OnGetUIVariables = () => this.UIVariables,
                OnGetSurveyVariables = () => this.SurveyVariables,
                OnOpenDialog = data => Task.FromResult(
                    // For now this just passes through to the syntax editor and then back to the calling function
                    // I setup this structure of name and data in case in the future we want to do different things depending on the dialog type
                    new OpenDialogMessage<string> {
                        Name = data.Name,
                        Data = this.OpenSyntaxEditor(data.Data)
                    }
                ),
                OnGetListNames = () => JsonSerializer.SerializeToElement(
                    _project.ListManager.Select(item => item.Name)
                ),
                OnGetListItems = name => {
                    // Because of GetListOrCreateNew, a read with an empty or unknown name adds a
                    // list to the project.
                    var requestedList = this.GetListOrCreateNew(name);

                    // The cast requires the found list to be usable as a List<ListItem>; the
                    // shared options are used so the page gets the same item format that
                    // OnSetListItems parses.
                    return JsonSerializer.SerializeToElement<DataModel<List<ListItem>>>(new DataModel<List<ListItem>>() {
                            Name = requestedList.Name,
                            Data = (List<ListItem>) requestedList
                        },
                        JsonSerializerSingleton.Options
                    );

                },
                OnSetListItems = data => {
                    // The payload has a Name and a raw JSON Data, and the items are parsed from
                    // Data as a second step.
                    var variable = JsonSerializer.Deserialize<ListItemsVariable>(data);

                    var listItems = JsonSerializer.Deserialize<List<ListItem>>(variable.Data, JsonSerializerSingleton.Options);

                    // Throws InvalidCastException if the named list exists but is not a
                    // PredefinedList.
                    var predefinedList = (PredefinedList) GetListOrCreateNew(variable.Name);

                    // Replaces the contents rather than merging: the list is cleared and the items
                    // are added back in the page's order.
                    predefinedList.Clear();

                    foreach (var listItem in listItems) {
                        predefinedList.Add(listItem);
                    }
                },
                OnSetSurveyVariables = data => {
                    this.SurveyVariables = data;
                },
                OnSetUIVariables = data => {
                    this.UIVariables = data;
                },
                OnSetFreeFormatVariables = data => {
                    // Deserializing to an interface type relies on a converter for
                    // IFreeFormatVariable in the shared options.
                    var variables = JsonSerializer.Deserialize<List<IFreeFormatVariable>>(data, JsonSerializerSingleton.Options);

                    foreach (var variable in variables) {
                        // Each incoming name gets the question name as prefix, so "color" on
                        // question "Q5" is stored as "Q5_color".
                        variable.Name = Question.Name + "_" + variable.Name;
                    }

                    this.Question.SetVariableList(variables);
                },
                OnSetIncludeScripts = data => {

                },
                OnHostReady = () => {
                    // The question's stored script is run in the page once the host reports ready.
                    _messageHandler.EvaluateJS(this.JSCode);
                },
                OnSave = () => {
                    // At the start of OnSave we need to consume any changes from the browser
                    UpdateQuestion();

                    // Completes the tasks that AdvancedButton and OkButton are awaiting.
                    _onSave.OnNext(null);
                },
                OnExit = () => {
                    // A close started by the page gives true only if OK was pressed first.
                    LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = _shouldSave;
                }
            };
        }

        /// <summary>
        /// The new instance first re-reads the question from the cloned project, and then the
        /// initializer overwrites JSCode and both settings with this instance's current values,
        /// which may be newer than the question's. The clone has no message handler until
        /// SetWebView is called on it.
        /// </summary>
        public CustomQuestionViewModel Clone() {
            return new CustomQuestionViewModel(_project.Clone(), _questionIndex) {
                JSCode = this.JSCode,
                SurveyVariables = this.SurveyVariables,
                UIVariables = this.UIVariables
            };
        }

        /// <summary>
        /// Collects the version part of every index.&lt;version&gt;.html in the script library's
        /// custom-question folder, so "index.abc.html" gives "abc". Files the glob finds but whose
        /// middle part is not all word characters, such as "index.a-b.html", map to null and are
        /// filtered out.
        /// </summary>
        private string[] GetVersions() {
            var path = Path.Combine(LocalWebServerFactory.LocalScriptLibraryPath, "system", "custom-question");
            var regex = @"index\.(\w+)\.html$";
            Regex rg = new Regex(regex);

            return Directory.GetFiles(path, "index.*.html")
                .Select(
                    path => {
                        var match = rg.Match(path);
                        if (!match.Success) {
                            return null;
                        }

                        return match.Groups[1].ToString();
                    }
                )
                .Where(version => !string.IsNullOrEmpty(version))
                .ToArray();
        }

        #region WebView interactions

        /// <summary>
        /// Shows the HTML syntax editor modally on the UI thread and blocks the caller until it
        /// closes; it returns the edited text on OK and the original text otherwise.
        /// </summary>
        private string OpenSyntaxEditor(string text) {
            return _uiDispatcher.Invoke(
                () => {
                    var syntaxEditorForm = new SyntaxEditorForm(_project, LighthouseApplicationSingleton.Instance.DialogService) { EditText = text, Language = LanguageSyntaxSingletons.HtmlLanguage };

                    var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm, true).GetValueOrDefault();
                    if (dialogResult) {
                        return syntaxEditorForm.EditText;
                    }

                    return text;
                }
            );
        }

        /// <summary>
        /// Message names exchanged with the page, matched exactly in GetVariable and SetVariable.
        /// </summary>
        [ExcludeFromCodeCoverage]
        internal static class VariableName {
            public const string SURVEY_VARIABLES = "SURVEY_VARIABLES";
            public const string UI_VARIABLES = "UI_VARIABLES";
            public const string LIST_NAMES = "LIST_NAMES";
            public const string LIST_ITEMS = "LIST_ITEMS";
            public const string FREE_FORMAT_VARIABLES = "FREE_FORMAT_VARIABLES";
            public const string INCLUDE_SCRIPTS = "INCLUDE_SCRIPTS";
        }

        [ExcludeFromCodeCoverage]
        internal class IncludeScriptsVariable {
            public string Name { get; set; }

            public string[] Data { get; set; }
        }

        /// <summary>
        /// Payload of LIST_ITEMS messages; Data is kept as a raw element so that the items can be
        /// parsed later with the shared options.
        /// </summary>
        [ExcludeFromCodeCoverage]
        internal class ListItemsVariable {
            public string Name { get; set; }

            public JsonElement Data { get; set; }
        }

        /// <summary>
        /// Event sent to the page to ask for a save; the commands then wait until the handler's
        /// Save is called.
        /// </summary>
        [ExcludeFromCodeCoverage]
        internal class OnSaveEvent : DataModel<object> {
            public string Name = "ON_SAVE";
            public object Data;
        }

        /// <summary>
        /// Turns the base handler's message calls into calls on delegates set by SetWebView; a
        /// delegate left unset throws NullReferenceException when its message arrives.
        /// </summary>
        internal class MessageHandler : WebViewMessageHandler {
            public delegate void VoidDelegate();

            public delegate JsonElement OnGetDataDelegate();

            public delegate void OnSetDataDelegate(JsonElement data);

            public delegate Task<OpenDialogMessage<string>> OnOpenDialogDelegate(OpenDialogMessage<string> data);

            public delegate JsonElement OnGetListItemsDelegate(string name);

            public VoidDelegate OnHostReady { get; set; }

            public OnGetDataDelegate OnGetListNames { get; set; }

            public OnOpenDialogDelegate OnOpenDialog { get; set; }

            public OnGetListItemsDelegate OnGetListItems { get; set; }

            public OnSetDataDelegate OnSetSurveyVariables { get; set; }

            public OnSetDataDelegate OnSetUIVariables { get; set; }

            public OnSetDataDelegate OnSetListItems { get; set; }

            public OnGetDataDelegate OnGetSurveyVariables { get; set; }

            public OnGetDataDelegate OnGetUIVariables { get; set; }

            public OnSetDataDelegate OnSetFreeFormatVariables { get; set; }

            public OnSetDataDelegate OnSetIncludeScripts { get; set; }

            public VoidDelegate OnSave { get; set; }

            public VoidDelegate OnExit { get; set; }

            public MessageHandler(WebView2 webView) : base(webView) { }

            /// <summary>
            /// An unknown name is answered with the same name and a default JsonElement, whose
            /// ValueKind is Undefined.
            /// </summary>
            public override DataModel<JsonElement> GetVariable(DataModel<JsonElement> variable) {
                JsonElement jsonElement = default;
                switch (variable.Name) {
                    case VariableName.SURVEY_VARIABLES:
                        jsonElement = this.OnGetSurveyVariables();

                        break;
                    case VariableName.UI_VARIABLES:
                        jsonElement = this.OnGetUIVariables();

                        break;
                    case VariableName.LIST_NAMES:
                        jsonElement = this.OnGetListNames();

                        break;
                    case VariableName.LIST_ITEMS: {
                        // A LIST_ITEMS request carries the wanted list name inside its Data.
                        var data = JsonSerializer.Deserialize<ListItemsVariable>(variable.Data);
                        jsonElement = this.OnGetListItems(data.Name);
                        break;
                    }
                }

                return new DataModel<JsonElement> {
                    Name = variable.Name,
                    Data = jsonElement
                };
            }

            /// <summary>
            /// Returns false for any name it does not handle, including LIST_NAMES, which the page
            /// can read but not set; it returns true otherwise.
            /// </summary>
            public override bool SetVariable(DataModel<JsonElement> variable) {
                switch (variable.Name) {
                    case VariableName.SURVEY_VARIABLES: {
                        this.OnSetSurveyVariables(variable.Data);
                        break;
                    }
                    case VariableName.UI_VARIABLES: {
                        this.OnSetUIVariables(variable.Data);
                        break;
                    }
                    case VariableName.LIST_ITEMS: {
                        this.OnSetListItems(variable.Data);
                        break;
                    }
                    case VariableName.FREE_FORMAT_VARIABLES: {
                        this.OnSetFreeFormatVariables(variable.Data);
                        break;
                    }
                    case VariableName.INCLUDE_SCRIPTS: {
                        this.OnSetIncludeScripts(variable.Data);
                        break;
                    }
                    default: {
                        return false;
                    }
                }

                return true;
            }

            public override void Ready() { }

            public override void HostReady() { this.OnHostReady(); }

            /// <summary>
            /// Runs on the thread pool, so this call returns at once while the modal editor is
            /// open; the result is sent back later through OnOpenDialogComplete.
            /// </summary>
            public override void OpenDialog(OpenDialogMessage<JsonElement> data) {
                Task.Run(
                    async () => {
                        // For a JSON string, ToString gives the text without quotes; other kinds
                        // give their raw JSON.
                        var task = await this.OnOpenDialog(
                                new OpenDialogMessage<string> {
                                    Name = data.Name, Data = data.Data.ToString()
                                }
                            )
                            .ConfigureAwait(false);

                        var message = new OpenDialogMessage<JsonElement> {
                            Name = data.Name, Data = JsonSerializer.SerializeToElement(task.Data)
                        };
                        this.OnOpenDialogComplete(message);
                    }
                );
            }

            public override void Save() { this.OnSave(); }

            public override void Exit() { this.OnExit(); }
        }

        #endregion
    }
}
