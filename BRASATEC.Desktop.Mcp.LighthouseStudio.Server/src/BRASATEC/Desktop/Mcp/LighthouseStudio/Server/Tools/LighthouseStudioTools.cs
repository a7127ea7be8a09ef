/*
 * Exposes Lighthouse Studio editing operations as MCP tools. Each public tool method packs its
 * parameters into a Newtonsoft JObject and hands it, with a snake_case command name, to the
 * private ExecuteToolAsync. That method serializes the object to compact JSON and forwards it to
 * the shared LighthousePipeClient. Optional parameters become JSON keys only when the caller
 * supplies them, so the receiving side can tell "leave unchanged" from an explicit value. Results
 * come back to the MCP caller as plain strings, and ExecuteToolAsync turns any exception from the
 * pipe call into a string starting with "ERROR:". ListInstancesAsync and SelectInstanceAsync
 * differ: they call the client directly, with no JSON packing and no error wrapper.
 */
using System.ComponentModel;
using BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using Newtonsoft.Json.Linq;

namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Server.Tools;

/// <summary>
/// The McpServerToolType attribute marks the class so the MCP server library can find its
/// McpServerTool methods. The Description texts on methods and parameters are what the MCP client
/// sees as tool and argument documentation, so editing them changes the instructions a model
/// receives without changing any behaviour here.
/// </summary>
[McpServerToolType]
public class LighthouseStudioTools
{
    /// <summary>
    /// The only field in the class; every tool call goes through this client. Any notion of which
    /// Lighthouse Studio instance is targeted therefore lives in the client, not in this class.
    /// </summary>
    private readonly LighthousePipeClient _client;

    /// <summary>
    /// Receives the client through constructor injection. This class neither creates nor disposes
    /// it, so the client's lifetime belongs to whoever registered it with the container.
    /// </summary>
    public LighthouseStudioTools(LighthousePipeClient client)
    {
        _client = client;
    }

    /// <summary>
    /// Parameterless tools send a fresh empty JObject, which serializes to {}. The command name
    /// alone selects the operation, and the string the client returns is passed straight back to
    /// the MCP caller.
    /// </summary>
    [McpServerTool]
    [Description("Gets the version of the currently running Lighthouse Studio instance.")]
    public Task<string> GetVersionAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("get_version", new JObject(), cancellationToken);

    /// <summary>
    /// Sends {} like get_version. Nothing here reads or reshapes the reply, so the name, path and
    /// question count named in the Description are whatever the receiving side puts in its string.
    /// </summary>
    [McpServerTool]
    [Description("Gets information about the currently open Lighthouse Studio project, including its name, file path, and the number of survey questions it contains.")]
    public Task<string> GetProjectInfoAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("get_project_info", new JObject(), cancellationToken);

    /// <summary>
    /// Sends save_project with no arguments. A failed pipe call returns the ERROR string rather
    /// than throwing, so a caller must inspect the returned text to know whether the save went
    /// through.
    /// </summary>
    [McpServerTool]
    [Description("Saves the currently open Lighthouse Studio project to disk.")]
    public Task<string> SaveProjectAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("save_project", new JObject(), cancellationToken);

    /// <summary>
    /// Calls the client directly instead of going through ExecuteToolAsync, so nothing catches
    /// here. An exception from the client reaches the MCP server layer instead of being turned into
    /// the "ERROR:" string the other tools return.
    /// </summary>
    [McpServerTool]
    [Description("Lists the running Lighthouse Studio instances, with each one's process id and the project it has open. With a single instance running the other tools target it automatically; when several are running, use this then select_instance to pick the one to work with.")]
    public Task<string> ListInstancesAsync(CancellationToken cancellationToken = default) =>
        _client.ListInstancesAsync(cancellationToken);

    /// <summary>
    /// Also bypasses ExecuteToolAsync and passes the raw process id to the client. The lasting
    /// selection the Description promises must be kept by the client, since this class stores
    /// nothing but _client.
    /// </summary>
    [McpServerTool]
    [Description("Points all following tool calls at one running Lighthouse Studio instance. Needed only when more than one instance is running; use list_instances to see them. The selection lasts until that instance exits.")]
    public Task<string> SelectInstanceAsync(
        [Description("Process id of the Lighthouse Studio instance to work with, as reported by list_instances.")]
        int processId,
        CancellationToken cancellationToken = default) =>
        _client.SelectInstanceAsync(processId, cancellationToken);

    /// <summary>
    /// Per the Descriptions, the indexes this listing shows are the ones that DeletePageBreakAsync,
    /// MoveQuestionAsync and every insertAt parameter take. That makes it the usual first call
    /// before any index-based edit.
    /// </summary>
    [McpServerTool]
    [Description("Lists all survey questions in the currently open Lighthouse Studio project, showing each question's variable name, type, and question text.")]
    public Task<string> ListQuestionsAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("list_questions", new JObject(), cancellationToken);

    /// <summary>
    /// Sends a single key, name, under get_question. The summary's content is produced by the
    /// receiving side, since this method only forwards the name and returns the reply string.
    /// </summary>
    [McpServerTool]
    [Description("Gets detailed information about a single question by name, including its type, text, settings, and skips.")]
    public Task<string> GetQuestionAsync(
        [Description("The question name.")]
        string name,
        CancellationToken cancellationToken = default)
    {
        // Unlike the optional fields elsewhere, the name key is written unconditionally. A null
        // name therefore goes out as a JSON null value rather than being left out of the request.
        var args = new JObject { ["name"] = name };
        return ExecuteToolAsync("get_question", args, cancellationToken);
    }

    /// <summary>
    /// Uses the same {"name": ...} request shape as GetQuestionAsync; only the command name
    /// differs, which selects the raw definition instead of the summary.
    /// </summary>
    [McpServerTool]
    [Description("Dumps a question's raw runtime definition -- the exact structure Lighthouse Studio generates for the survey engine, including every variable, response code, and setting. Use it to diagnose structural problems that get_question's summary does not show.")]
    public Task<string> GetQuestionDefinitionAsync(
        [Description("The question name.")]
        string name,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["name"] = name };
        return ExecuteToolAsync("get_question_definition", args, cancellationToken);
    }

    /// <summary>
    /// The 20-character limit in the Description, against 24 for question types that create no
    /// list, leaves room for the four-character List suffix: a 20-character name plus "List" makes
    /// 24.
    /// </summary>
    [McpServerTool]
    [Description("Adds a new select question (radio buttons, checkboxes, or dropdown) to the survey.")]
    public Task<string> AddSelectQuestionAsync(
        [Description("Unique question name (e.g. Q1). Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- a response list named <name>List is created with it and must also fit in 24.")]
        string name,
        [Description("The question text displayed to respondents.")]
        string questionText,
        [Description("Response options as a JSON array of objects with 'text' (and optional 'otherSpecify', 'exclusive' boolean fields).")]
        string itemsJson,
        [Description("Input type: RadioButton, Checkbox, or Dropdown. Defaults to RadioButton.")]
        string type = "RadioButton",
        [Description("Whether to randomize response order.")]
        bool randomize = false,
        [Description("Whether a response is required.")]
        bool required = true,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // itemsJson is parsed here, before the try block in ExecuteToolAsync, so malformed JSON
        // makes JToken.Parse throw out of this method instead of producing the ERROR string.
        // JToken.Parse accepts any JSON value, so a non-array is forwarded as it is. type,
        // randomize and required are always sent, using their C# defaults when the caller omits
        // them.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["items"] = JToken.Parse(itemsJson),
            ["type"] = type,
            ["randomize"] = randomize,
            ["required"] = required
        };
        // insertAt is added only when given. A caller's 0 is sent as "insertAt": 0, meaning the
        // first position, while null leaves the key out, which the Description defines as
        // appending. Because the key is added last, insertAt 2 serializes as {..., "required":
        // true, "insertAt": 2}.
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_select_question", args, cancellationToken);
    }

    /// <summary>
    /// A single-field question with no derived list, so the Description allows the full 24
    /// characters for the name instead of the 20 the list-creating types allow.
    /// </summary>
    [McpServerTool]
    [Description("Adds a new open-end (free text) question to the survey.")]
    public Task<string> AddOpenEndQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("The question text displayed to respondents.")]
        string questionText,
        [Description("Whether to allow multiple lines.")]
        bool multipleLines = false,
        [Description("Whether a response is required.")]
        bool required = true,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // No JSON is parsed in this method, so nothing here can throw before the request reaches
        // ExecuteToolAsync. Any failure after that point comes back as a returned string.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["multipleLines"] = multipleLines,
            ["required"] = required
        };
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_open_end_question", args, cancellationToken);
    }

    /// <summary>
    /// minimum and maximum are nullable doubles, so an absent bound can be told apart from a bound
    /// of 0; allowDecimals and required are plain bools and always go out.
    /// </summary>
    [McpServerTool]
    [Description("Adds a numeric question to the survey.")]
    public Task<string> AddNumericQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("The question text displayed to respondents.")]
        string questionText,
        [Description("Minimum allowed value.")]
        double? minimum = null,
        [Description("Maximum allowed value.")]
        double? maximum = null,
        [Description("Whether decimal values are allowed.")]
        bool allowDecimals = false,
        [Description("Whether a response is required.")]
        bool required = true,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // The always-present keys come first. The optional bounds and position are appended after
        // them by the HasValue checks below, so they appear last in the serialized JSON.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["allowDecimals"] = allowDecimals,
            ["required"] = required
        };
        // Each bound is added on its own. minimum 0 with no maximum sends "minimum": 0 and no
        // "maximum" key, and the reverse sends only the maximum.
        if (minimum.HasValue) args["minimum"] = minimum.Value;
        if (maximum.HasValue) args["maximum"] = maximum.Value;
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_numeric_question", args, cancellationToken);
    }

    /// <summary>
    /// Uses the same 20-character budget as AddSelectQuestionAsync, because a list named with the
    /// four-character List suffix is created from the name and 20 + 4 = 24.
    /// </summary>
    [McpServerTool]
    [Description("Adds a constant sum question where respondents allocate a total across items.")]
    public Task<string> AddConstantSumQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- a list named <name>List is created with it and must also fit in 24.")]
        string name,
        [Description("The question text displayed to respondents.")]
        string questionText,
        [Description("Items as a JSON array of objects with 'text' (and optional 'otherSpecify', 'exclusive' boolean fields).")]
        string itemsJson,
        [Description("The total that responses must sum to (e.g. 100).")]
        double? total = null,
        [Description("Whether to randomize item order.")]
        bool randomize = false,
        [Description("Whether a response is required.")]
        bool required = true,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // Parses itemsJson inline, so malformed JSON throws from this method before any request is
        // made. randomize and required are always sent.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["items"] = JToken.Parse(itemsJson),
            ["randomize"] = randomize,
            ["required"] = required
        };
        // total is optional: when null no "total" key is sent. The example value of 100 in the
        // Description is only guidance; it is not applied as a default in this method.
        if (total.HasValue) args["total"] = total.Value;
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_constant_sum_question", args, cancellationToken);
    }

    /// <summary>
    /// The ranking type defaults to DragToContainer. Like the other list-creating questions, the
    /// name budget is 20 so that the List suffix still fits in 24.
    /// </summary>
    [McpServerTool]
    [Description("Adds a ranking question where respondents order items by preference.")]
    public Task<string> AddRankingQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- a list named <name>List is created with it and must also fit in 24.")]
        string name,
        [Description("The question text displayed to respondents.")]
        string questionText,
        [Description("Items as a JSON array of objects with 'text' (and optional 'otherSpecify', 'exclusive' boolean fields).")]
        string itemsJson,
        [Description("Ranking type: DragToContainer, SortVertically, SortHorizontally, Numeric, or Dropdown.")]
        string type = "DragToContainer",
        [Description("Whether to randomize item order.")]
        bool randomize = false,
        [Description("Whether a response is required.")]
        bool required = true,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // type is always sent, so omitting it sends "DragToContainer" explicitly rather than
        // leaving the choice to the receiving side. The value is not checked against the five
        // names in the Description.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["items"] = JToken.Parse(itemsJson),
            ["type"] = type,
            ["randomize"] = randomize,
            ["required"] = required
        };
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_ranking_question", args, cancellationToken);
    }

    /// <summary>
    /// Rows and Cols are both four characters, so the same 20 + 4 = 24 budget applies here as for
    /// the List suffix on single-list questions.
    /// </summary>
    [McpServerTool]
    [Description("Adds a grid/matrix question with rows and columns.")]
    public Task<string> AddGridQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- lists named <name>Rows and <name>Cols are created with it and must also fit in 24.")]
        string name,
        [Description("The question text.")]
        string questionText,
        [Description("Row labels as a JSON array of objects with 'text'.")]
        string rowItemsJson,
        [Description("Column labels as a JSON array of objects with 'text'.")]
        string columnItemsJson,
        [Description("Cell input type: RadioButton, Checkbox, Numeric, or OpenEnd.")]
        string type = "RadioButton",
        [Description("Which axis defines variables: Rows or Columns.")]
        string direction = "Rows",
        [Description("Whether to randomize row order.")]
        bool randomizeRows = false,
        [Description("Whether to randomize column order.")]
        bool randomizeColumns = false,
        [Description("Whether a response is required.")]
        bool required = true,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // Row JSON is parsed before column JSON. If either is malformed the exception propagates
        // and no request is sent. direction and both randomize flags are always included with
        // their defaults.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["rowItems"] = JToken.Parse(rowItemsJson),
            ["columnItems"] = JToken.Parse(columnItemsJson),
            ["type"] = type,
            ["direction"] = direction,
            ["randomizeRows"] = randomizeRows,
            ["randomizeColumns"] = randomizeColumns,
            ["required"] = required
        };
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_grid_question", args, cancellationToken);
    }

    /// <summary>
    /// The limit is 19 because the longest derived suffixes, Right and Scale, have five characters:
    /// 19 + 5 = 24, whereas Left would allow 20.
    /// </summary>
    [McpServerTool]
    [Description("Adds a semantic differential question with left/right anchors and a scale.")]
    public Task<string> AddSemanticDifferentialQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 19 characters max -- lists named <name>Left, <name>Right and <name>Scale are created with it and must also fit in 24.")]
        string name,
        [Description("The question text.")]
        string questionText,
        [Description("Left-side anchor labels as a JSON array of objects with 'text'.")]
        string leftSideItemsJson,
        [Description("Right-side anchor labels as a JSON array of objects with 'text'.")]
        string rightSideItemsJson,
        [Description("Input type: Slider or RadioButton.")]
        string type = "Slider",
        [Description("Whether to randomize row order.")]
        bool randomizeRows = false,
        [Description("Whether a response is required.")]
        bool required = true,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // Only the two anchor arrays are supplied, under leftSideItems and rightSideItems. The
        // caller passes no scale items, so the Scale list named in the Description is not filled
        // from this request.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["leftSideItems"] = JToken.Parse(leftSideItemsJson),
            ["rightSideItems"] = JToken.Parse(rightSideItemsJson),
            ["type"] = type,
            ["randomizeRows"] = randomizeRows,
            ["required"] = required
        };
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_semantic_differential_question", args, cancellationToken);
    }

    /// <summary>
    /// Termination question: qualified chooses a complete versus a non-qualified ending, and url is
    /// an optional redirect that is sent only when non-null.
    /// </summary>
    [McpServerTool]
    [Description("Adds a termination point that ends the interview.")]
    public Task<string> AddTerminationQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("Text displayed when the respondent is terminated.")]
        string questionText,
        [Description("Whether this is a qualified (complete) termination.")]
        bool qualified = false,
        [Description("Redirect URL after termination.")]
        string? url = null,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // qualified is always sent, so omitting it forwards an explicit false rather than a
        // missing key.
        var args = new JObject
        {
            ["name"] = name,
            ["questionText"] = questionText,
            ["qualified"] = qualified
        };
        // The url check is against null only, so an empty string is forwarded as "url": "".
        // Compare GenerateTestDataAsync and UploadToHostingAsync, which use IsNullOrEmpty and drop
        // empty strings.
        if (url != null) args["url"] = url;
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_termination_question", args, cancellationToken);
    }

    /// <summary>
    /// The smallest question shape: only a name, display text and an optional position are sent,
    /// because no response is collected.
    /// </summary>
    [McpServerTool]
    [Description("Adds an explanatory text block (no response collected) to the survey.")]
    public Task<string> AddTextQuestionAsync(
        [Description("Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("The text to display.")]
        string questionText,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // Both keys are written unconditionally, so a null questionText is sent as JSON null
        // rather than omitted.
        var args = new JObject { ["name"] = name, ["questionText"] = questionText };
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_text_question", args, cancellationToken);
    }

    /// <summary>
    /// The only add tool without a name. With insertAt omitted the request is {}, and where the
    /// break lands is decided by the receiving side.
    /// </summary>
    [McpServerTool]
    [Description("Adds a page break to the survey.")]
    public Task<string> AddPageBreakAsync(
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject();
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_page_break", args, cancellationToken);
    }

    /// <summary>
    /// The break is identified by position, not by name. An index read from list_questions goes
    /// stale once an earlier item is inserted, moved or deleted, so it should be re-read after such
    /// edits.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a single page break at a given 0-based survey index. Use list_questions to find the index of a page break (shown as type PageBreak).")]
    public Task<string> DeletePageBreakAsync(
        [Description("0-based survey index of the page break to delete, as shown by list_questions.")]
        int index,
        CancellationToken cancellationToken = default)
    {
        // The index is sent as given; negative or out-of-range values are not checked here.
        var args = new JObject { ["index"] = index };
        return ExecuteToolAsync("delete_page_break", args, cancellationToken);
    }

    /// <summary>
    /// Replaces many add and delete calls with one command; the three mode strings are passed
    /// through untouched, without any check against the list in the Description.
    /// </summary>
    [McpServerTool]
    [Description("Rebuilds the survey's page breaks in one operation. mode 'one_per_page' places exactly one page break between every pair of items so each question sits on its own page, with no break before the first item or after the last. 'remove_all' strips every page break. 'normalize' only removes leading, trailing, and consecutive (duplicate) page breaks. Prefer this over adding or deleting page breaks one at a time.")]
    public Task<string> PaginateSurveyAsync(
        [Description("Pagination mode: one_per_page, remove_all, or normalize. Defaults to one_per_page.")]
        string? mode = null,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject();
        // AddIfSet skips a null mode, so the default call sends {} and the one_per_page default is
        // not written here. Passing "" would send an empty mode string, because AddIfSet only
        // filters null.
        AddIfSet(args, "mode", mode);
        return ExecuteToolAsync("paginate_survey", args, cancellationToken);
    }

    /// <summary>
    /// Sends verify_survey with no arguments; a clean result and a list of issues both arrive as
    /// the returned string, so the caller reads the text to tell them apart.
    /// </summary>
    [McpServerTool]
    [Description("Runs Lighthouse's survey verification and returns any errors, warnings, or info messages (e.g. undefined references, empty lists, invalid skips). Returns a success message when no issues are found.")]
    public Task<string> VerifySurveyAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("verify_survey", new JObject(), cancellationToken);

    /// <summary>
    /// Sends finalize_survey with no arguments. The check for an existing termination question
    /// happens on the receiving side; this method holds no survey state of its own.
    /// </summary>
    [McpServerTool]
    [Description("Ensures the survey ends with a termination (end-of-survey) question: appends one only if the last non-page-break item is not already a termination question, otherwise makes no change. Idempotent and safe to call repeatedly. Call this as the final step after all questions and exercises have been created.")]
    public Task<string> FinalizeSurveyAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("finalize_survey", new JObject(), cancellationToken);

    /// <summary>
    /// The ranges in the parameter Descriptions (1 to 1000, 1 to 100, 0 to 100) are not checked in
    /// this method, so any int, including a negative one, is sent as given.
    /// </summary>
    [McpServerTool]
    [Description("Runs simulated respondents through the survey with random answers, using the same survey engine real respondents get. Exercises skip logic, randomization, and page flow end to end, and reports any errors the run hits; the generated records land in the project's local Test Survey data. The survey must pass verification first. Each respondent takes real time, so start small (the default 10) and scale up only if needed.")]
    public Task<string> GenerateTestDataAsync(
        [Description("How many respondents to generate, 1 to 1000. Defaults to 10.")]
        int numRespondents = 10,
        [Description("Percent of non-required questions each respondent answers, 1 to 100. Defaults to 70.")]
        int answerRate = 70,
        [Description("Percent of respondents who finish the survey rather than dropping out partway, 0 to 100. Defaults to 100.")]
        int completionRate = 100,
        [Description("Question name to start every respondent at, skipping everything before it. Omit to start at the beginning.")]
        string? startQuestion = null,
        CancellationToken cancellationToken = default)
    {
        // The three counts are always sent, using 10, 70 and 100 when the caller omits them, so
        // the request never leaves them to a receiving-side default.
        var args = new JObject
        {
            ["numRespondents"] = numRespondents,
            ["answerRate"] = answerRate,
            ["completionRate"] = completionRate
        };
        // Uses IsNullOrEmpty, unlike the null-only checks elsewhere, so startQuestion "" is
        // dropped and behaves the same as omitting it.
        if (!string.IsNullOrEmpty(startQuestion)) args["startQuestion"] = startQuestion;
        return ExecuteToolAsync("generate_test_data", args, cancellationToken);
    }

    /// <summary>
    /// confirm has no default, so the MCP caller must supply it. It is always sent, which lets the
    /// receiving side see an explicit false rather than a missing key; this method does not stop
    /// the call when confirm is false.
    /// </summary>
    [McpServerTool]
    [Description("Re-uploads the survey files to this project's existing hosted survey on Sawtooth Hosting, replacing what is deployed there. A live survey stays live and serves the new files straight away; only a survey that has never been published deploys first. The project must already have been published once from the Publishing Manager; this tool cannot create a new hosted survey or change its details, and the survey must pass verification. Replacing a deployed survey affects live respondents, so ask the user before calling this and pass confirm=true only with their approval.")]
    public Task<string> UploadToHostingAsync(
        [Description("Must be true. Confirms the user approved replacing the deployed survey files.")]
        bool confirm,
        [Description("Hosted survey name to upload to. Only needed when more than one hosted survey came from this project.")]
        string? surveyName = null,
        CancellationToken cancellationToken = default)
    {
        // surveyName goes through IsNullOrEmpty, so an empty name is treated as not given and no
        // "surveyName" key appears in the request.
        var args = new JObject { ["confirm"] = confirm };
        if (!string.IsNullOrEmpty(surveyName)) args["surveyName"] = surveyName;
        return ExecuteToolAsync("upload_to_hosting", args, cancellationToken);
    }

    /// <summary>
    /// A variable's full input name is the question name, an underscore and the variable name; for
    /// example, FFQ1 and choice give FFQ1_choice. This method does not inspect the HTML for
    /// matching inputs; it forwards html and variables as received.
    /// </summary>
    [McpServerTool]
    [Description("Adds a Free Format question: custom HTML with named data variables, for layouts the standard question types cannot produce. The HTML must contain a form input element for every variable, with the input's name attribute equal to the variable's full name -- the question name, an underscore, then the variable name (e.g. FFQ1_choice).")]
    public Task<string> AddFreeFormatQuestionAsync(
        [Description("Unique question name. Letters and numbers only, starting with a letter, 24 characters max.")]
        string name,
        [Description("The question's HTML, containing an input element per variable.")]
        string html,
        [Description("Variables as a JSON array. Each: {name (letters and numbers, without the question-name prefix), type (Radio|Checkbox|Combo|Text|TextArea|Numeric|Hidden), required?, dataType? (Text|Integer|Numeric, for Radio/Combo/Hidden), numChecks?/minChecks?/maxChecks? (Checkbox), minValue?/maxValue?/naValue?/allowDecimals? (Numeric), minChars?/maxChars? (Text/TextArea)}.")]
        string variablesJson,
        [Description("Text shown above the custom HTML.")]
        string? questionText = null,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // variablesJson is parsed here, so malformed JSON throws before sending. html is forwarded
        // as a plain string with no escaping or parsing.
        var args = new JObject
        {
            ["name"] = name,
            ["html"] = html,
            ["variables"] = JToken.Parse(variablesJson)
        };
        // questionText is added only when non-null, so "" is sent and null omits the key.
        if (questionText != null) args["questionText"] = questionText;
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_free_format_question", args, cancellationToken);
    }

    /// <summary>
    /// The quota cells carry their logic as strings. This method neither parses nor checks the
    /// expressions; it only parses the surrounding JSON array.
    /// </summary>
    [McpServerTool]
    [Description("Adds a quota question that limits how many respondents qualify for each cell. Each cell has a qualification logic expression (CalvaVel boolean, e.g. 'Q1 = 2') and a limit; respondents who qualify for no open cell are skipped to the disqualified question. Place it after the questions its logic references.")]
    public Task<string> AddQuotaQuestionAsync(
        [Description("Unique question name. Letters and numbers only, starting with a letter, 24 characters max.")]
        string name,
        [Description("Quota cells as a JSON array. Each: {name (unique across the project, letters and numbers), limit (respondent count), logic (CalvaVel boolean; omit only when alwaysQualify is true), alwaysQualify?}.")]
        string cellsJson,
        [Description("When a respondent counts against the cell limit: Completes (default) or InProcess.")]
        string? countMethod = null,
        [Description("Question to skip non-qualifying respondents to. Defaults to the survey's last termination question.")]
        string? disqualifiedQuestion = null,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // cellsJson is parsed inline. countMethod and disqualifiedQuestion are left out when null,
        // so the Completes default and the last-termination fallback in the Descriptions are not
        // applied in this method.
        var args = new JObject { ["name"] = name, ["cells"] = JToken.Parse(cellsJson) };
        if (countMethod != null) args["countMethod"] = countMethod;
        if (disqualifiedQuestion != null) args["disqualifiedQuestion"] = disqualifiedQuestion;
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_quota_question", args, cancellationToken);
    }

    /// <summary>
    /// Only the path string travels over the pipe; this method does not open, read or check the
    /// file at sourcePath.
    /// </summary>
    [McpServerTool]
    [Description("Copies a file from disk into the project's graphics folder, which is uploaded with the survey. Use it for images, CSS, and JavaScript assets, then reference the file in survey HTML with [%GraphicsPath()%], e.g. <img src='[%GraphicsPath()%]logo.png'>.")]
    public Task<string> AddGraphicAsync(
        [Description("Full path of the file to copy.")]
        string sourcePath,
        [Description("Name to store it under. Defaults to the source file's name.")]
        string? fileName = null,
        [Description("Replace an existing file of the same name. Defaults to false.")]
        bool overwrite = false,
        CancellationToken cancellationToken = default)
    {
        // overwrite is always sent, so an omitted value goes out as an explicit false. fileName is
        // optional and omitted when null.
        var args = new JObject { ["sourcePath"] = sourcePath, ["overwrite"] = overwrite };
        if (fileName != null) args["fileName"] = fileName;
        return ExecuteToolAsync("add_graphic", args, cancellationToken);
    }

    /// <summary>
    /// Sends list_graphics with no arguments and returns the reply string unchanged.
    /// </summary>
    [McpServerTool]
    [Description("Lists the files in the project's graphics folder, which are uploaded with the survey and referenced in survey HTML with [%GraphicsPath()%].")]
    public Task<string> ListGraphicsAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("list_graphics", new JObject(), cancellationToken);

    /// <summary>
    /// name identifies the question and is always sent. The other three are optional, so a call
    /// with only name sends {"name": ...} and requests no property change.
    /// </summary>
    [McpServerTool]
    [Description("Updates properties of an existing question. Only provided properties are changed.")]
    public Task<string> UpdateQuestionAsync(
        [Description("The name of the question to update.")]
        string name,
        [Description("New question text.")]
        string? questionText = null,
        [Description("Whether a response is required.")]
        bool? required = null,
        [Description("Whether to randomize response options.")]
        bool? randomize = null,
        CancellationToken cancellationToken = default)
    {
        // required and randomize are bool?, so false is an explicit change and is sent, whereas
        // null leaves the key out.
        var args = new JObject { ["name"] = name };
        if (questionText != null) args["questionText"] = questionText;
        if (required.HasValue) args["required"] = required.Value;
        if (randomize.HasValue) args["randomize"] = randomize.Value;
        return ExecuteToolAsync("update_question", args, cancellationToken);
    }

    /// <summary>
    /// Sends the target index as given, with no range check here; indexes match those from
    /// list_questions, per the Descriptions.
    /// </summary>
    [McpServerTool]
    [Description("Moves a question to a new 0-based index position in the survey.")]
    public Task<string> MoveQuestionAsync(
        [Description("The question name to move.")]
        string name,
        [Description("The target 0-based index.")]
        int toIndex,
        CancellationToken cancellationToken = default)
    {
        // Both keys are always present; a null name would be sent as JSON null.
        var args = new JObject { ["name"] = name, ["toIndex"] = toIndex };
        return ExecuteToolAsync("move_question", args, cancellationToken);
    }

    /// <summary>
    /// Deletion is by variable name only; no confirmation is asked for here, unlike
    /// UploadToHostingAsync.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a question from the survey by its variable name.")]
    public Task<string> DeleteQuestionAsync(
        [Description("The variable name of the question to delete.")]
        string name,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["name"] = name };
        return ExecuteToolAsync("delete_question", args, cancellationToken);
    }

    /// <summary>
    /// Sends list_lists with no arguments; the reply includes which questions reference each list,
    /// per the Description.
    /// </summary>
    [McpServerTool]
    [Description("Lists all predefined lists in the project with their items and which questions reference them.")]
    public Task<string> ListListsAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("list_lists", new JObject(), cancellationToken);

    /// <summary>
    /// Looks up a single list by name with the same {"name": ...} shape used by the question
    /// lookups.
    /// </summary>
    [McpServerTool]
    [Description("Gets detailed information about a single list by name.")]
    public Task<string> GetListAsync(
        [Description("The list name.")]
        string name,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["name"] = name };
        return ExecuteToolAsync("get_list", args, cancellationToken);
    }

    /// <summary>
    /// Standalone list: no suffix is added to the name here, so the full 24-character budget in the
    /// Description applies.
    /// </summary>
    [McpServerTool]
    [Description("Adds a standalone predefined list to the project.")]
    public Task<string> AddListAsync(
        [Description("Unique list name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("Items as a JSON array of objects with 'text' (and optional 'otherSpecify', 'exclusive').")]
        string itemsJson,
        CancellationToken cancellationToken = default)
    {
        // itemsJson is parsed in the initializer, so a malformed array throws before anything is
        // sent.
        var args = new JObject { ["name"] = name, ["items"] = JToken.Parse(itemsJson) };
        return ExecuteToolAsync("add_list", args, cancellationToken);
    }

    /// <summary>
    /// Only renames the list. Both the current and new names are always sent, and the new name's
    /// rules are not checked in this method.
    /// </summary>
    [McpServerTool]
    [Description("Renames a predefined or constructed list.")]
    public Task<string> UpdateListAsync(
        [Description("Current list name.")]
        string name,
        [Description("New list name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string newName,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["name"] = name, ["newName"] = newName };
        return ExecuteToolAsync("update_list", args, cancellationToken);
    }

    /// <summary>
    /// Deletes by name with a one-key request; a null name is sent as JSON null.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a list from the project by name.")]
    public Task<string> DeleteListAsync(
        [Description("The list name to delete.")]
        string name,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["name"] = name };
        return ExecuteToolAsync("delete_list", args, cancellationToken);
    }

    /// <summary>
    /// The items array and insertAt travel in one request, so several items can be placed at one
    /// position with a single call.
    /// </summary>
    [McpServerTool]
    [Description("Adds one or more items to an existing predefined list.")]
    public Task<string> AddListItemAsync(
        [Description("The predefined list name.")]
        string listName,
        [Description("Items as a JSON array of objects with 'text' (and optional 'otherSpecify', 'exclusive').")]
        string itemsJson,
        [Description("0-based position to insert. Omit to append at end.")]
        int? insertAt = null,
        CancellationToken cancellationToken = default)
    {
        // listName and items are always present; the position key is appended afterwards only when
        // given.
        var args = new JObject
        {
            ["listName"] = listName,
            ["items"] = JToken.Parse(itemsJson)
        };
        if (insertAt.HasValue) args["insertAt"] = insertAt.Value;
        return ExecuteToolAsync("add_list_item", args, cancellationToken);
    }

    /// <summary>
    /// listName and index locate the item; each other property is optional and changes only when
    /// supplied.
    /// </summary>
    [McpServerTool]
    [Description("Updates properties of a list item at a given index.")]
    public Task<string> UpdateListItemAsync(
        [Description("The predefined list name.")]
        string listName,
        [Description("0-based index of the item to update.")]
        int index,
        [Description("New display text.")]
        string? text = null,
        [Description("Whether this is an other-specify item.")]
        bool? otherSpecify = null,
        [Description("Whether this is an exclusive item.")]
        bool? exclusive = null,
        CancellationToken cancellationToken = default)
    {
        // listName and index are always sent. text uses a null check, so "" is forwarded as empty
        // text, while null leaves the text key out.
        var args = new JObject { ["listName"] = listName, ["index"] = index };
        if (text != null) args["text"] = text;
        if (otherSpecify.HasValue) args["otherSpecify"] = otherSpecify.Value;
        if (exclusive.HasValue) args["exclusive"] = exclusive.Value;
        return ExecuteToolAsync("update_list_item", args, cancellationToken);
    }

    /// <summary>
    /// Moves one item within one list; both indexes are required and sent unchecked.
    /// </summary>
    [McpServerTool]
    [Description("Moves a list item from one index to another within a predefined list.")]
    public Task<string> MoveListItemAsync(
        [Description("The predefined list name.")]
        string listName,
        [Description("0-based index of the item to move.")]
        int fromIndex,
        [Description("0-based target index.")]
        int toIndex,
        CancellationToken cancellationToken = default)
    {
        // All three keys are written unconditionally because the method takes no optional
        // parameters.
        var args = new JObject
        {
            ["listName"] = listName,
            ["fromIndex"] = fromIndex,
            ["toIndex"] = toIndex
        };
        return ExecuteToolAsync("move_list_item", args, cancellationToken);
    }

    /// <summary>
    /// The item to delete is addressed by list name and 0-based index; indexes after it shift, so
    /// any cached index for a later item is no longer valid.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a list item at a given index from a predefined list.")]
    public Task<string> DeleteListItemAsync(
        [Description("The predefined list name.")]
        string listName,
        [Description("0-based index of the item to delete.")]
        int index,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["listName"] = listName, ["index"] = index };
        return ExecuteToolAsync("delete_list_item", args, cancellationToken);
    }

    /// <summary>
    /// A constructed list needs a parent predefined list; the script is optional and omitted when
    /// null.
    /// </summary>
    [McpServerTool]
    [Description("Adds a constructed list that dynamically filters a parent predefined list using BRASATEC Script logic.")]
    public Task<string> AddConstructedListAsync(
        [Description("Unique constructed list name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("Name of the parent predefined list.")]
        string parentListName,
        [Description("BRASATEC Script logic for the constructed list.")]
        string? script = null,
        CancellationToken cancellationToken = default)
    {
        // name and parentListName are always sent; script is appended only when non-null, so ""
        // sends an empty script.
        var args = new JObject { ["name"] = name, ["parentListName"] = parentListName };
        if (script != null) args["script"] = script;
        return ExecuteToolAsync("add_constructed_list", args, cancellationToken);
    }

    /// <summary>
    /// Both the parent list and the script are optional here. A call with only name sends {"name":
    /// ...} and asks for no change.
    /// </summary>
    [McpServerTool]
    [Description("Updates the parent list or script of an existing constructed list.")]
    public Task<string> UpdateConstructedListAsync(
        [Description("The constructed list name.")]
        string name,
        [Description("New parent predefined list name.")]
        string? parentListName = null,
        [Description("New BRASATEC Script logic.")]
        string? script = null,
        CancellationToken cancellationToken = default)
    {
        // Each optional key uses a null check, so empty strings are forwarded rather than treated
        // as absent.
        var args = new JObject { ["name"] = name };
        if (parentListName != null) args["parentListName"] = parentListName;
        if (script != null) args["script"] = script;
        return ExecuteToolAsync("update_constructed_list", args, cancellationToken);
    }

    /// <summary>
    /// Sends list_exercises with no arguments; conjoint and MaxDiff exercises come back in one
    /// reply.
    /// </summary>
    [McpServerTool]
    [Description("Lists all conjoint and MaxDiff exercises in the project.")]
    public Task<string> ListExercisesAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("list_exercises", new JObject(), cancellationToken);

    /// <summary>
    /// For ACBC the Description's name budget works as follows: a 6-character exercise name plus a
    /// 12-character attribute name uses 18 of 24 characters, leaving 6 for the suffix, which fits
    /// Levels.
    /// </summary>
    [McpServerTool]
    [Description("Adds a conjoint analysis exercise (ACA, ACBC, CBC, or CVA) with attributes and levels. ACBC stores its attributes as project lists named <name>Atts and <name><attribute>Levels; the tool creates those itself and reports them back, so do not create or rename them separately. ACA, CBC, and CVA keep their attributes inside the exercise and create no lists.")]
    public Task<string> AddConjointExerciseAsync(
        [Description("Unique exercise name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, and unique across the project. 24 characters max for ACA/CBC/CVA; for ACBC keep it short -- the exercise name and each attribute name are run together with a suffix to name a list, and the result must fit in 24 (e.g. a 6-character name leaves 12 for the longest attribute name).")]
        string name,
        [Description("Exercise type: ACA, ACBC, CBC, or CVA.")]
        string exerciseType,
        [Description("JSON object mapping attribute names to level arrays, e.g. {\"Brand\":[\"Apple\",\"Samsung\"]}. For ACBC, attribute names should be letters and numbers only -- illegal characters are stripped when the level list is named, so two attributes that differ only by punctuation collide.")]
        string attributesJson,
        [Description("Concepts per task (CBC only, default 3).")]
        int? conceptsPerTask = null,
        [Description("Pairs per stage (ACA only, default 3).")]
        int? numPairs = null,
        [Description("Number of tasks (CVA only).")]
        int? numTasks = null,
        [Description("Use pairwise comparison (CVA only).")]
        bool pairwise = false,
        CancellationToken cancellationToken = default)
    {
        // attributesJson is expected to be a JSON object, but JToken.Parse accepts any JSON value
        // and it is forwarded as is. pairwise is always sent, even for the non-CVA types.
        var args = new JObject
        {
            ["name"] = name,
            ["exerciseType"] = exerciseType,
            ["attributes"] = JToken.Parse(attributesJson),
            ["pairwise"] = pairwise
        };
        // Each per-type count is sent only when given, independent of exerciseType, so a CBC call
        // that passes numPairs still forwards it.
        if (conceptsPerTask.HasValue) args["conceptsPerTask"] = conceptsPerTask.Value;
        if (numPairs.HasValue) args["numPairs"] = numPairs.Value;
        if (numTasks.HasValue) args["numTasks"] = numTasks.Value;
        return ExecuteToolAsync("add_conjoint_exercise", args, cancellationToken);
    }

    /// <summary>
    /// The limit is 19 because the Items suffix has five characters: 19 + 5 = 24.
    /// </summary>
    [McpServerTool]
    [Description("Adds a MaxDiff (best-worst scaling) exercise.")]
    public Task<string> AddMaxDiffExerciseAsync(
        [Description("Unique exercise name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 19 characters max -- a list named <name>Items is created with it and must also fit in 24.")]
        string name,
        [Description("Items as a JSON array of strings.")]
        string itemsJson,
        [Description("Number of items shown per task (default 5).")]
        int itemsPerTask = 5,
        CancellationToken cancellationToken = default)
    {
        // itemsPerTask is always sent, as 5 when omitted. Items here are a JSON array of plain
        // strings, not the {"text": ...} objects the other item arrays use.
        var args = new JObject { ["name"] = name, ["items"] = JToken.Parse(itemsJson), ["itemsPerTask"] = itemsPerTask };
        return ExecuteToolAsync("add_maxdiff_exercise", args, cancellationToken);
    }

    /// <summary>
    /// exerciseType is required alongside the name. MaxDiff is listed here as a valid type, while
    /// AddConjointExerciseAsync accepts only the four conjoint types.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a conjoint or MaxDiff exercise by name.")]
    public Task<string> DeleteExerciseAsync(
        [Description("The exercise name to delete.")]
        string name,
        [Description("Exercise type: ACA, ACBC, CBC, CVA, or MaxDiff.")]
        string exerciseType,
        CancellationToken cancellationToken = default)
    {
        // Both keys are always present; the type string is not checked against the five listed
        // values.
        var args = new JObject { ["name"] = name, ["exerciseType"] = exerciseType };
        return ExecuteToolAsync("delete_exercise", args, cancellationToken);
    }

    /// <summary>
    /// Skips are read per question; the reply's order is the one DeleteSkipAsync indexes into.
    /// </summary>
    [McpServerTool]
    [Description("Gets all skip logic rules for a question.")]
    public Task<string> GetSkipsAsync(
        [Description("The question name.")]
        string questionName,
        CancellationToken cancellationToken = default)
    {
        // Uses questionName as the key, not name as the question lookups do.
        var args = new JObject { ["questionName"] = questionName };
        return ExecuteToolAsync("get_skips", args, cancellationToken);
    }

    /// <summary>
    /// skipType and skipToType default to PostSkip and NamedQuestion, so a call with only
    /// questionName still sends both.
    /// </summary>
    [McpServerTool]
    [Description("Adds a skip logic rule to a question.")]
    public Task<string> AddSkipAsync(
        [Description("The question to add the skip to.")]
        string questionName,
        [Description("PreSkip or PostSkip. Defaults to PostSkip.")]
        string skipType = "PostSkip",
        [Description("NamedQuestion, NextQuestion, EndOfBlock, NextLoopIteration, or EndOfLoop.")]
        string skipToType = "NamedQuestion",
        [Description("Target question name (when skipToType is NamedQuestion).")]
        string? skipTo = null,
        [Description("BRASATEC Script boolean expression for the skip condition.")]
        string? logic = null,
        [Description("If true, always skip (no logic needed).")]
        bool alwaysSkip = false,
        [Description("Optional comment.")]
        string? comment = null,
        CancellationToken cancellationToken = default)
    {
        // skipType, skipToType and alwaysSkip are always sent. skipTo, logic and comment go out
        // only when non-null, so with skipToType NextQuestion the caller can leave skipTo out.
        var args = new JObject
        {
            ["questionName"] = questionName,
            ["skipType"] = skipType,
            ["skipToType"] = skipToType,
            ["alwaysSkip"] = alwaysSkip
        };
        if (skipTo != null) args["skipTo"] = skipTo;
        if (logic != null) args["logic"] = logic;
        if (comment != null) args["comment"] = comment;
        return ExecuteToolAsync("add_skip", args, cancellationToken);
    }

    /// <summary>
    /// Skips are addressed by 0-based index within one question; removing one shifts the indexes of
    /// those after it.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a skip logic rule from a question by its 0-based index.")]
    public Task<string> DeleteSkipAsync(
        [Description("The question name.")]
        string questionName,
        [Description("0-based index of the skip to delete.")]
        int index,
        CancellationToken cancellationToken = default)
    {
        // Both keys are always sent; the index is not range-checked here.
        var args = new JObject { ["questionName"] = questionName, ["index"] = index };
        return ExecuteToolAsync("delete_skip", args, cancellationToken);
    }

    /// <summary>
    /// Sends list_blocks with no arguments; block sets are later addressed by their position in
    /// this listing.
    /// </summary>
    [McpServerTool]
    [Description("Lists all randomized block sets in the survey.")]
    public Task<string> ListBlocksAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("list_blocks", new JObject(), cancellationToken);

    /// <summary>
    /// randomize defaults to true here, unlike the question tools, where randomize defaults to
    /// false.
    /// </summary>
    [McpServerTool]
    [Description("Adds a new randomized block set.")]
    public Task<string> AddBlockAsync(
        [Description("JSON array of block ranges, each with 'startQuestion' and 'endQuestion'.")]
        string blocksJson,
        [Description("Whether to randomize block order.")]
        bool randomize = true,
        [Description("Optional constructed list name for list-based block randomization.")]
        string? constructedList = null,
        CancellationToken cancellationToken = default)
    {
        // blocksJson is parsed before sending, so malformed JSON throws here. constructedList is
        // appended only when non-null.
        var args = new JObject
        {
            ["blocks"] = JToken.Parse(blocksJson),
            ["randomize"] = randomize
        };
        if (constructedList != null) args["constructedList"] = constructedList;
        return ExecuteToolAsync("add_block", args, cancellationToken);
    }

    /// <summary>
    /// Block sets are removed by 0-based index, so deleting one shifts the indexes of the sets
    /// after it.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a randomized block set by its 0-based index.")]
    public Task<string> DeleteBlockAsync(
        [Description("0-based index of the block set to delete.")]
        int index,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["index"] = index };
        return ExecuteToolAsync("delete_block", args, cancellationToken);
    }

    /// <summary>
    /// Sends list_loops with no arguments and returns the reply unchanged.
    /// </summary>
    [McpServerTool]
    [Description("Lists all loops in the survey.")]
    public Task<string> ListLoopsAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("list_loops", new JObject(), cancellationToken);

    /// <summary>
    /// A loop ties a list to a range of questions named by their first and last questions.
    /// </summary>
    [McpServerTool]
    [Description("Adds a loop that repeats a range of questions for each item in a list.")]
    public Task<string> AddLoopAsync(
        [Description("Unique loop name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("Name of the list to loop over.")]
        string listName,
        [Description("First question in the loop range.")]
        string startQuestion,
        [Description("Last question in the loop range.")]
        string endQuestion,
        CancellationToken cancellationToken = default)
    {
        // All four strings are sent unconditionally, so a null startQuestion or endQuestion
        // appears as a JSON null rather than being dropped.
        var args = new JObject
        {
            ["name"] = name,
            ["listName"] = listName,
            ["startQuestion"] = startQuestion,
            ["endQuestion"] = endQuestion
        };
        return ExecuteToolAsync("add_loop", args, cancellationToken);
    }

    /// <summary>
    /// Loops are deleted by name, unlike blocks, which are deleted by index.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a loop by its name.")]
    public Task<string> DeleteLoopAsync(
        [Description("The loop name to delete.")]
        string name,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["name"] = name };
        return ExecuteToolAsync("delete_loop", args, cancellationToken);
    }

    /// <summary>
    /// Reads every settings group in one call; the update tools below each write only one group.
    /// </summary>
    [McpServerTool]
    [Description("Gets the project's survey settings: style, colors, logo, fonts, page and question layout, navigation buttons, global page header/footer and HTML head, browser behavior, privacy, time zone, and security settings.")]
    public Task<string> GetSurveySettingsAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("get_survey_settings", new JObject(), cancellationToken);

    /// <summary>
    /// Six tools (style, layout, navigation, global content, behavior and security) send the same
    /// update_survey_settings command, each with its own keys. Because only supplied keys are sent,
    /// one call changes one group without touching the others.
    /// </summary>
    [McpServerTool]
    [Description("Updates the survey's style and colors. Only provided properties are changed. Colors are hex strings such as '#4472C4'; pass an empty string to clear a color and fall back to the style default.")]
    public Task<string> UpdateSurveyStyleAsync(
        [Description("Style engine: DefaultStyle, CustomStyle, or NoStyle.")]
        string? surveyStyle = null,
        [Description("Name of the custom style (used when surveyStyle is CustomStyle).")]
        string? customStyle = null,
        [Description("Primary survey color (used when surveyStyle is DefaultStyle).")]
        string? surveyColor = null,
        [Description("Logo graphic markup or file reference shown at the top of every page.")]
        string? logo = null,
        [Description("Text shown in the browser title bar / tab.")]
        string? browserTitle = null,
        [Description("Background color of the whole screen.")]
        string? screenBackgroundColor = null,
        [Description("Background color of the survey page.")]
        string? pageBackgroundColor = null,
        [Description("Background color behind each question.")]
        string? questionBackgroundColor = null,
        [Description("First alternating row color for grids.")]
        string? altColor1 = null,
        [Description("Second alternating row color for grids.")]
        string? altColor2 = null,
        CancellationToken cancellationToken = default)
    {
        // Starts empty, so calling with no arguments sends {}. For example, surveyColor "#4472C4"
        // with screenBackgroundColor "" gives
        // {"surveyColor":"#4472C4","screenBackgroundColor":""}, where the empty string is the
        // clear request the Description describes.
        var args = new JObject();
        AddIfSet(args, "surveyStyle", surveyStyle);
        AddIfSet(args, "customStyle", customStyle);
        AddIfSet(args, "surveyColor", surveyColor);
        AddIfSet(args, "logo", logo);
        AddIfSet(args, "browserTitle", browserTitle);
        AddIfSet(args, "screenBackgroundColor", screenBackgroundColor);
        AddIfSet(args, "pageBackgroundColor", pageBackgroundColor);
        AddIfSet(args, "questionBackgroundColor", questionBackgroundColor);
        AddIfSet(args, "altColor1", altColor1);
        AddIfSet(args, "altColor2", altColor2);
        return ExecuteToolAsync("update_survey_settings", args, cancellationToken);
    }

    /// <summary>
    /// Pixel values are taken as strings rather than ints so that "" can be sent to clear them;
    /// AddIfSet's null-only check lets the empty string through.
    /// </summary>
    [McpServerTool]
    [Description("Updates the survey's page and question layout. Only provided properties are changed. Widths, borders, indents, and spacing are integer strings interpreted as pixels; pass an empty string to clear them.")]
    public Task<string> UpdateSurveyLayoutAsync(
        [Description("Survey font family.")]
        string? fontFace = null,
        [Description("Page width in pixels.")]
        string? pageWidth = null,
        [Description("Page border width in pixels.")]
        string? pageBorder = null,
        [Description("Page alignment: LEFT, CENTER, RIGHT, or DEFAULT.")]
        string? pageAlign = null,
        [Description("Question width in pixels.")]
        string? questionWidth = null,
        [Description("Question indent in pixels.")]
        string? questionIndentWidth = null,
        [Description("Question alignment: LEFT, CENTER, RIGHT, or DEFAULT.")]
        string? questionAlign = null,
        [Description("Vertical space between questions in pixels.")]
        string? spaceBetweenQuestions = null,
        CancellationToken cancellationToken = default)
    {
        // Keys are added in parameter order, which is the order they appear in the serialized
        // request.
        var args = new JObject();
        AddIfSet(args, "fontFace", fontFace);
        AddIfSet(args, "pageWidth", pageWidth);
        AddIfSet(args, "pageBorder", pageBorder);
        AddIfSet(args, "pageAlign", pageAlign);
        AddIfSet(args, "questionWidth", questionWidth);
        AddIfSet(args, "questionIndentWidth", questionIndentWidth);
        AddIfSet(args, "questionAlign", questionAlign);
        AddIfSet(args, "spaceBetweenQuestions", spaceBetweenQuestions);
        return ExecuteToolAsync("update_survey_settings", args, cancellationToken);
    }

    /// <summary>
    /// Mixes string and bool? settings. AddIfSet is overloaded on both types, and each call binds
    /// by the argument's static type, so the bool? flags go through the HasValue overload.
    /// </summary>
    [McpServerTool]
    [Description("Updates the survey's navigation buttons and graphical select options. Only provided properties are changed.")]
    public Task<string> UpdateSurveyNavigationAsync(
        [Description("Navigation style: Buttons or Graphics.")]
        string? navButtonStyle = null,
        [Description("Text on the next/submit button.")]
        string? submitButtonText = null,
        [Description("Whether to show a previous button (Buttons style).")]
        bool? usePreviousButtonText = null,
        [Description("Text on the previous button.")]
        string? previousButtonText = null,
        [Description("Graphic for the next/submit button (Graphics style).")]
        string? submitButtonGraphic = null,
        [Description("Whether to show a previous button (Graphics style).")]
        bool? usePreviousButtonGraphic = null,
        [Description("Graphic for the previous button (Graphics style).")]
        string? previousButtonGraphic = null,
        [Description("Navigation graphic width in pixels.")]
        string? navGraphicWidth = null,
        [Description("Navigation graphic height in pixels.")]
        string? navGraphicHeight = null,
        [Description("Navigation button alignment: LEFT, CENTER, RIGHT, or DEFAULT.")]
        string? submitAlign = null,
        [Description("Whether radio buttons and checkboxes are drawn as graphics.")]
        bool? useGraphicalSelect = null,
        [Description("Whether the selected response is highlighted.")]
        bool? useSelectionHighlight = null,
        [Description("Highlight color for the selected response, e.g. '#4472C4'.")]
        string? selectionHighlightColor = null,
        CancellationToken cancellationToken = default)
    {
        // A single call can switch navButtonStyle and set both the text and graphic fields; this
        // method does not check which fields match the chosen style.
        var args = new JObject();
        AddIfSet(args, "navButtonStyle", navButtonStyle);
        AddIfSet(args, "submitButtonText", submitButtonText);
        AddIfSet(args, "usePreviousButtonText", usePreviousButtonText);
        AddIfSet(args, "previousButtonText", previousButtonText);
        AddIfSet(args, "submitButtonGraphic", submitButtonGraphic);
        AddIfSet(args, "usePreviousButtonGraphic", usePreviousButtonGraphic);
        AddIfSet(args, "previousButtonGraphic", previousButtonGraphic);
        AddIfSet(args, "navGraphicWidth", navGraphicWidth);
        AddIfSet(args, "navGraphicHeight", navGraphicHeight);
        AddIfSet(args, "submitAlign", submitAlign);
        AddIfSet(args, "useGraphicalSelect", useGraphicalSelect);
        AddIfSet(args, "useSelectionHighlight", useSelectionHighlight);
        AddIfSet(args, "selectionHighlightColor", selectionHighlightColor);
        return ExecuteToolAsync("update_survey_settings", args, cancellationToken);
    }

    /// <summary>
    /// The header, footer and head markup are forwarded as raw strings. Nothing here escapes or
    /// validates the HTML.
    /// </summary>
    [McpServerTool]
    [Description("Updates the survey's global page header, page footer, and HTML head. Only provided properties are changed.")]
    public Task<string> UpdateSurveyGlobalContentAsync(
        [Description("HTML shown at the top of every survey page.")]
        string? pageHeader = null,
        [Description("HTML shown at the bottom of every survey page.")]
        string? pageFooter = null,
        [Description("Markup injected into the HTML <head> of every page.")]
        string? htmlHead = null,
        [Description("Whether to emit a custom HTML doctype.")]
        bool? useCustomHtmlDocType = null,
        [Description("The custom HTML doctype to emit.")]
        string? customDocType = null,
        [Description("Whether to omit the standard meta tags.")]
        bool? removeMetaTags = null,
        CancellationToken cancellationToken = default)
    {
        // customDocType is sent even when useCustomHtmlDocType is false or omitted, since each key
        // is decided independently.
        var args = new JObject();
        AddIfSet(args, "pageHeader", pageHeader);
        AddIfSet(args, "pageFooter", pageFooter);
        AddIfSet(args, "htmlHead", htmlHead);
        AddIfSet(args, "useCustomHtmlDocType", useCustomHtmlDocType);
        AddIfSet(args, "customDocType", customDocType);
        AddIfSet(args, "removeMetaTags", removeMetaTags);
        return ExecuteToolAsync("update_survey_settings", args, cancellationToken);
    }

    /// <summary>
    /// Every option is nullable, so false is an explicit change and null leaves that setting out of
    /// the request.
    /// </summary>
    [McpServerTool]
    [Description("Updates the survey's browser behavior, privacy, and time zone settings. Only provided properties are changed.")]
    public Task<string> UpdateSurveyBehaviorAsync(
        [Description("Whether respondents may type a comma as the decimal separator.")]
        bool? allowCommaAsDecimal = null,
        [Description("Whether unsupported browsers are blocked.")]
        bool? requireModernBrowsers = null,
        [Description("Whether the browser back button is disabled.")]
        bool? disableBrowserBackButton = null,
        [Description("Whether the respondent's user agent is stored.")]
        bool? saveUserAgent = null,
        [Description("Whether the respondent's IP address is stored.")]
        bool? saveIpAddress = null,
        [Description("Whether per-page timings are stored.")]
        bool? saveTimePerPage = null,
        [Description("Windows time zone id used to stamp respondent data, e.g. 'Mountain Standard Time'.")]
        string? timeZoneId = null,
        CancellationToken cancellationToken = default)
    {
        // timeZoneId is forwarded as a string; this method does not check it against known time
        // zone ids.
        var args = new JObject();
        AddIfSet(args, "allowCommaAsDecimal", allowCommaAsDecimal);
        AddIfSet(args, "requireModernBrowsers", requireModernBrowsers);
        AddIfSet(args, "disableBrowserBackButton", disableBrowserBackButton);
        AddIfSet(args, "saveUserAgent", saveUserAgent);
        AddIfSet(args, "saveIpAddress", saveIpAddress);
        AddIfSet(args, "saveTimePerPage", saveTimePerPage);
        AddIfSet(args, "timeZoneId", timeZoneId);
        return ExecuteToolAsync("update_survey_settings", args, cancellationToken);
    }

    /// <summary>
    /// Unlike the other settings tools, the values arrive as one JSON object under
    /// securitySettings. The keys are whatever the caller writes, and none of the names listed in
    /// the Description are checked here.
    /// </summary>
    [McpServerTool]
    [Description("Merges keys into the survey's security settings, leaving keys that are not supplied unchanged. Known keys: EnableEmbedding, EmbeddingDomains, EnableRemoteResources, RemoteResourceDomains, UseCSRFToken, EnableCustomHeaders, CustomHeaders, UseHeadersInLocalhost, EnableCookiesOverHttp, SecurityHeadersBuilderData. Boolean values are the strings 'True' and 'False'.")]
    public Task<string> UpdateSurveySecuritySettingsAsync(
        [Description("JSON object of security setting names to string values.")]
        string securitySettingsJson,
        CancellationToken cancellationToken = default)
    {
        // JToken.Parse runs before the try in ExecuteToolAsync, so an invalid securitySettingsJson
        // throws from this method instead of returning the ERROR string.
        var args = new JObject { ["securitySettings"] = JToken.Parse(securitySettingsJson) };
        return ExecuteToolAsync("update_survey_settings", args, cancellationToken);
    }

    /// <summary>
    /// Sends get_progress_bar_settings with no arguments; the progress bar has its own get and
    /// update commands, separate from update_survey_settings.
    /// </summary>
    [McpServerTool]
    [Description("Gets the survey's progress bar settings: position, alignment, start and end percentages, width, colors, and the percent-of-questions-seen method.")]
    public Task<string> GetProgressBarSettingsAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("get_progress_bar_settings", new JObject(), cancellationToken);

    /// <summary>
    /// startPercent and endPercent are strings so they can hold an expression as well as a number;
    /// width and percentToSee are strings for the same empty-to-clear reason as the layout values.
    /// </summary>
    [McpServerTool]
    [Description("Updates the survey's progress bar settings. Only provided properties are changed. Set position to None to hide the progress bar. Colors are hex strings such as '#4472C4'; pass an empty string to clear a color.")]
    public Task<string> UpdateProgressBarSettingsAsync(
        [Description("Where the progress bar appears: None, Top, or Bottom.")]
        string? position = null,
        [Description("Progress bar alignment: LEFT, CENTER, RIGHT, or DEFAULT.")]
        string? align = null,
        [Description("Percentage the bar starts at (may be CalvaVel).")]
        string? startPercent = null,
        [Description("Percentage the bar ends at (may be CalvaVel).")]
        string? endPercent = null,
        [Description("Progress bar width in pixels.")]
        string? width = null,
        [Description("Color behind the progress bar area.")]
        string? backgroundColor = null,
        [Description("Color of the unfilled portion of the bar.")]
        string? barBackgroundColor = null,
        [Description("Color of the filled portion of the bar.")]
        string? barColor = null,
        [Description("Color of the progress text.")]
        string? textColor = null,
        [Description("Whether progress is computed from the percentage of questions the respondent will see.")]
        bool? usePercentToSee = null,
        [Description("Percentage of questions a respondent is expected to see.")]
        string? percentToSee = null,
        CancellationToken cancellationToken = default)
    {
        // Starts empty, so a call with no arguments sends {} to update_progress_bar_settings.
        var args = new JObject();
        AddIfSet(args, "position", position);
        AddIfSet(args, "align", align);
        AddIfSet(args, "startPercent", startPercent);
        AddIfSet(args, "endPercent", endPercent);
        AddIfSet(args, "width", width);
        AddIfSet(args, "backgroundColor", backgroundColor);
        AddIfSet(args, "barBackgroundColor", barBackgroundColor);
        AddIfSet(args, "barColor", barColor);
        AddIfSet(args, "textColor", textColor);
        AddIfSet(args, "usePercentToSee", usePercentToSee);
        AddIfSet(args, "percentToSee", percentToSee);
        return ExecuteToolAsync("update_progress_bar_settings", args, cancellationToken);
    }

    /// <summary>
    /// Sends get_survey_access with no arguments; the identifiers, link variables and merged fields
    /// all come back in one reply.
    /// </summary>
    [McpServerTool]
    [Description("Gets the project's questionnaire access configuration: whether respondents may supply their own IDs, whether cookie restart is allowed, and every access field (unique identifiers, link variables passed in on the survey URL, and merged fields stored alongside the identifiers).")]
    public Task<string> GetSurveyAccessAsync(CancellationToken cancellationToken = default) =>
        ExecuteToolAsync("get_survey_access", new JObject(), cancellationToken);

    /// <summary>
    /// Only the two top-level access flags are handled here; access fields have their own add,
    /// update and delete tools.
    /// </summary>
    [McpServerTool]
    [Description("Updates the project's questionnaire access options. Only provided properties are changed.")]
    public Task<string> UpdateSurveyAccessAsync(
        [Description("Whether respondents may use IDs that are not predefined in Lighthouse Studio.")]
        bool? allowExternalRespondentIds = null,
        [Description("Whether a returning respondent may restart from a cookie.")]
        bool? allowCookieRestart = null,
        CancellationToken cancellationToken = default)
    {
        // Both flags go through the bool? overload, so each is sent only when the caller gives a
        // value.
        var args = new JObject();
        AddIfSet(args, "allowExternalRespondentIds", allowExternalRespondentIds);
        AddIfSet(args, "allowCookieRestart", allowCookieRestart);
        return ExecuteToolAsync("update_survey_access", args, cancellationToken);
    }

    /// <summary>
    /// The Identifier-only options are accepted for any fieldType, and the MergedField rule in the
    /// Description is not checked here.
    /// </summary>
    [McpServerTool]
    [Description("Adds a questionnaire access field. Identifier fields are unique respondent IDs; LinkVariable fields are passed in on the survey URL; MergedField fields hold extra data stored with each identifier and require at least one Identifier field to exist.")]
    public Task<string> AddSurveyAccessFieldAsync(
        [Description("Unique field name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string name,
        [Description("Field kind: Identifier, LinkVariable, or MergedField.")]
        string fieldType,
        [Description("Data type: Text, Integer (whole number), or Numeric (decimal number).")]
        string dataType = "Text",
        [Description("Label shown on the login page (Identifier only).")]
        string? displayLabel = null,
        [Description("Whether the value is masked as it is typed (Identifier only).")]
        bool? masked = null,
        [Description("Whether the value is matched case-sensitively (Identifier only).")]
        bool? caseSensitive = null,
        [Description("Optional comment describing the field.")]
        string? comment = null,
        CancellationToken cancellationToken = default)
    {
        // dataType is always sent, as Text when omitted; the optional options follow via AddIfSet
        // in parameter order.
        var args = new JObject { ["name"] = name, ["fieldType"] = fieldType, ["dataType"] = dataType };
        AddIfSet(args, "displayLabel", displayLabel);
        AddIfSet(args, "masked", masked);
        AddIfSet(args, "caseSensitive", caseSensitive);
        AddIfSet(args, "comment", comment);
        return ExecuteToolAsync("add_survey_access_field", args, cancellationToken);
    }

    /// <summary>
    /// name finds the field and newName renames it. The field type cannot be passed at all,
    /// matching the Description's delete-and-re-add rule.
    /// </summary>
    [McpServerTool]
    [Description("Updates a questionnaire access field found by name. Only provided properties are changed. The field type cannot be changed; delete the field and add it back instead.")]
    public Task<string> UpdateSurveyAccessFieldAsync(
        [Description("The current field name.")]
        string name,
        [Description("New field name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project.")]
        string? newName = null,
        [Description("New data type: Text, Integer, or Numeric.")]
        string? dataType = null,
        [Description("New login page label (Identifier only).")]
        string? displayLabel = null,
        [Description("Whether the value is masked as it is typed (Identifier only).")]
        bool? masked = null,
        [Description("Whether the value is matched case-sensitively (Identifier only).")]
        bool? caseSensitive = null,
        [Description("New comment.")]
        string? comment = null,
        CancellationToken cancellationToken = default)
    {
        // Only name is required, so a call with just the name sends {"name": ...} and requests no
        // change.
        var args = new JObject { ["name"] = name };
        AddIfSet(args, "newName", newName);
        AddIfSet(args, "dataType", dataType);
        AddIfSet(args, "displayLabel", displayLabel);
        AddIfSet(args, "masked", masked);
        AddIfSet(args, "caseSensitive", caseSensitive);
        AddIfSet(args, "comment", comment);
        return ExecuteToolAsync("update_survey_access_field", args, cancellationToken);
    }

    /// <summary>
    /// The refusal described for the last Identifier field happens on the receiving side; this
    /// method sends the name unconditionally.
    /// </summary>
    [McpServerTool]
    [Description("Deletes a questionnaire access field by name. Deleting the last Identifier field is refused while merged fields still exist.")]
    public Task<string> DeleteSurveyAccessFieldAsync(
        [Description("The field name to delete.")]
        string name,
        CancellationToken cancellationToken = default)
    {
        var args = new JObject { ["name"] = name };
        return ExecuteToolAsync("delete_survey_access_field", args, cancellationToken);
    }

    /// <summary>
    /// Treats only null as absent. An empty string is forwarded, and the settings tools rely on
    /// that to ask for a value to be cleared.
    /// </summary>
    private static void AddIfSet(JObject args, string name, string? value)
    {
        if (value != null) args[name] = value;
    }

    /// <summary>
    /// Nullable-bool overload: HasValue decides inclusion, so false is sent and only null is
    /// skipped.
    /// </summary>
    private static void AddIfSet(JObject args, string name, bool? value)
    {
        if (value.HasValue) args[name] = value.Value;
    }

    /// <summary>
    /// Serializes args with Formatting.None, producing single-line JSON with no indentation. The
    /// client receives the string, not the JObject, so later changes to args cannot affect the sent
    /// request.
    /// </summary>
    private async Task<string> ExecuteToolAsync(string toolName, JObject args, CancellationToken cancellationToken)
    {
        try
        {
            // The await inside try is what routes a faulted or cancelled client task into the
            // catch; returning the task without awaiting would let the exception escape to the
            // caller.
            return await _client.ExecuteToolAsync(toolName, args.ToString(Newtonsoft.Json.Formatting.None), cancellationToken);
        }
        catch (Exception ex)
        {
            // Every exception, including an OperationCanceledException from the token, becomes
            // this text. The wording blames the connection whatever the actual cause, so callers
            // tell failure from success by the "ERROR:" prefix.
            return "ERROR: Could not connect to Lighthouse Studio. Make sure it is running. (" + ex.Message + ")";
        }
    }
}
