/*
 * Describes the survey-editing operations an AI client may call on the open Lighthouse Studio
 * project. These cover questions, page breaks, lists, conjoint and MaxDiff exercises, skips,
 * blocks, loops, style and progress-bar settings, access fields, test data, hosting and saving.
 * The method keeps no state and builds a new list on every call, so a caller may change the
 * returned list without affecting later calls. Each input schema is plain JSON text. The verbatim
 * literals double every quote and carry their tabs and line breaks as JSON whitespace, while each
 * tool with no input uses a compact escaped string that declares an empty object.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.AI;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
	public partial class LighthouseAITools
	{
		// Returns every Lighthouse tool with a manual schema: each definition pairs a
		// snake_case tool name and a description with a JSON Schema of its input
		// properties.
		public static IList<AIToolDefinition> GetToolDefinitions()
		{
			// The name limits in the descriptions leave room for the lists that a tool derives
			// from the name, all capped at 24 characters. A select, constant-sum or ranking name
			// of 20 plus the four-character List suffix makes 24, as do grid names with Rows or
			// Cols. Semantic differential and MaxDiff allow 19 because Right, Scale and Items take
			// five. For ACBC, a six-character exercise name plus a twelve-character attribute and
			// the six-character Levels suffix also reaches 24. A schema whose required array is
			// empty lets the call omit every property.
			return new List<AIToolDefinition>
			{
				new AIToolDefinition("list_questions", "Lists all questions currently in the survey with their name, type, question text, and 0-based index.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("get_question", "Gets detailed information about a single question by name, including its type, text, settings, list items, and skips.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The question name""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("get_question_definition", "Dumps a question's raw runtime definition -- the exact structure Lighthouse Studio generates for the survey engine, including every variable, response code, and setting. Use it to diagnose structural problems that get_question's summary does not show.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The question name""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("add_select_question", "Adds a select (radio button, checkbox, or dropdown) question to the survey.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name (e.g. Q1). Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- a response list named <name>List is created with it and must also fit in 24""},
							""questionText"":{""type"":""string"",""description"":""The question text displayed to the respondent""},
							""type"":{""type"":""string"",""enum"":[""RadioButton"",""Checkbox"",""Dropdown""],""description"":""Input type. Defaults to RadioButton""},
							""items"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""},""otherSpecify"":{""type"":""boolean""},""exclusive"":{""type"":""boolean""}},""required"":[""text""]},""description"":""Response options""},
							""randomize"":{""type"":""boolean"",""description"":""Whether to randomize response order""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required. Defaults to true""},
							""minimum"":{""type"":""integer"",""description"":""Minimum number of checkboxes required (Checkbox type only)""},
							""maximum"":{""type"":""integer"",""description"":""Maximum number of checkboxes allowed (Checkbox type only)""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText"",""items""]
					}"),

				new AIToolDefinition("add_open_end_question", "Adds an open-ended (free text) question to the survey.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""questionText"":{""type"":""string"",""description"":""The question text displayed to the respondent""},
							""multipleLines"":{""type"":""boolean"",""description"":""Whether to allow multiple lines of text""},
							""minimum"":{""type"":""integer"",""description"":""Minimum number of characters""},
							""maximum"":{""type"":""integer"",""description"":""Maximum number of characters""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required. Defaults to true""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText""]
					}"),

				new AIToolDefinition("add_numeric_question", "Adds a numeric question to the survey.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""questionText"":{""type"":""string"",""description"":""The question text displayed to the respondent""},
							""minimum"":{""type"":""number"",""description"":""Minimum allowed value""},
							""maximum"":{""type"":""number"",""description"":""Maximum allowed value""},
							""allowDecimals"":{""type"":""boolean"",""description"":""Whether decimal values are allowed""},
							""dontKnow"":{""type"":""number"",""description"":""Value to represent don't know / refuse""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required. Defaults to true""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText""]
					}"),

				new AIToolDefinition("add_constant_sum_question", "Adds a constant sum question where respondents allocate a total across items.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- a list named <name>List is created with it and must also fit in 24""},
							""questionText"":{""type"":""string"",""description"":""The question text displayed to the respondent""},
							""items"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""},""otherSpecify"":{""type"":""boolean""},""exclusive"":{""type"":""boolean""}},""required"":[""text""]},""description"":""Items to allocate across""},
							""randomize"":{""type"":""boolean"",""description"":""Whether to randomize item order""},
							""total"":{""type"":""number"",""description"":""The total that responses must sum to (e.g. 100)""},
							""allowDecimals"":{""type"":""boolean"",""description"":""Whether decimal values are allowed""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required. Defaults to true""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText"",""items""]
					}"),

				new AIToolDefinition("add_ranking_question", "Adds a ranking question where respondents order items by preference.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- a list named <name>List is created with it and must also fit in 24""},
							""questionText"":{""type"":""string"",""description"":""The question text displayed to the respondent""},
							""type"":{""type"":""string"",""enum"":[""DragToContainer"",""SortVertically"",""SortHorizontally"",""Numeric"",""Dropdown""],""description"":""Ranking input type. Defaults to DragToContainer""},
							""items"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""},""otherSpecify"":{""type"":""boolean""},""exclusive"":{""type"":""boolean""}},""required"":[""text""]},""description"":""Items to rank""},
							""randomize"":{""type"":""boolean"",""description"":""Whether to randomize item order""},
							""partial"":{""type"":""integer"",""description"":""Number of items to rank for drag-and-drop partial ranking""},
							""minimum"":{""type"":""integer"",""description"":""Minimum number of items to rank (non-drag types)""},
							""maximum"":{""type"":""integer"",""description"":""Maximum number of items to rank (non-drag types)""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required. Defaults to true""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText"",""items""]
					}"),

				new AIToolDefinition("add_grid_question", "Adds a grid/matrix question with rows and columns.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 20 characters max -- lists named <name>Rows and <name>Cols are created with it and must also fit in 24""},
							""questionText"":{""type"":""string"",""description"":""The question text (used as Header2)""},
							""type"":{""type"":""string"",""enum"":[""RadioButton"",""Checkbox"",""Numeric"",""OpenEnd""],""description"":""Cell input type. Defaults to RadioButton""},
							""direction"":{""type"":""string"",""enum"":[""Rows"",""Columns""],""description"":""Which axis defines the variables. Defaults to Rows""},
							""rowItems"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""},""otherSpecify"":{""type"":""boolean""},""exclusive"":{""type"":""boolean""}},""required"":[""text""]},""description"":""Row labels""},
							""columnItems"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""},""otherSpecify"":{""type"":""boolean""},""exclusive"":{""type"":""boolean""}},""required"":[""text""]},""description"":""Column labels""},
							""randomizeRows"":{""type"":""boolean"",""description"":""Whether to randomize row order""},
							""randomizeColumns"":{""type"":""boolean"",""description"":""Whether to randomize column order""},
							""minimum"":{""type"":""number"",""description"":""Minimum value (Numeric/Checkbox) or min chars (OpenEnd)""},
							""maximum"":{""type"":""number"",""description"":""Maximum value (Numeric/Checkbox) or max chars (OpenEnd)""},
							""dontKnow"":{""type"":""number"",""description"":""Don't know value (Numeric type only)""},
							""allowDecimals"":{""type"":""boolean"",""description"":""Allow decimal values (Numeric type only)""},
							""multipleLines"":{""type"":""boolean"",""description"":""Allow multiple lines (OpenEnd type only)""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required. Defaults to true""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText"",""rowItems"",""columnItems""]
					}"),

				new AIToolDefinition("add_semantic_differential_question", "Adds a semantic differential question with left/right anchors and a scale.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 19 characters max -- lists named <name>Left, <name>Right and <name>Scale are created with it and must also fit in 24""},
							""questionText"":{""type"":""string"",""description"":""The question text (used as Header2)""},
							""type"":{""type"":""string"",""enum"":[""Slider"",""RadioButton""],""description"":""Input type. Defaults to Slider""},
							""leftSideItems"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""}},""required"":[""text""]},""description"":""Left-side anchor labels""},
							""rightSideItems"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""}},""required"":[""text""]},""description"":""Right-side anchor labels""},
							""scaleItems"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""}},""required"":[""text""]},""description"":""Scale point labels (optional, omit for no anchor text)""},
							""left"":{""type"":""integer"",""description"":""Custom left scale point value""},
							""right"":{""type"":""integer"",""description"":""Custom right scale point value""},
							""randomizeRows"":{""type"":""boolean"",""description"":""Whether to randomize row order""},
							""randomizeColumns"":{""type"":""string"",""enum"":[""None"",""Columns"",""IndividualItems""],""description"":""Column randomization. Defaults to None""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required. Defaults to true""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText"",""leftSideItems"",""rightSideItems""]
					}"),

				new AIToolDefinition("add_termination_question", "Adds a termination point to the survey that ends the interview.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""questionText"":{""type"":""string"",""description"":""The text displayed when the respondent is terminated""},
							""qualified"":{""type"":""boolean"",""description"":""Whether this is a qualified (complete) or disqualified (incomplete) termination""},
							""url"":{""type"":""string"",""description"":""Redirect URL after termination""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText""]
					}"),

				new AIToolDefinition("add_text_question", "Adds an explanatory text block (no response collected) to the survey.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""questionText"":{""type"":""string"",""description"":""The text to display""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the question. Omit to append at end""}
						},
						""required"":[""name"",""questionText""]
					}"),

				new AIToolDefinition("add_page_break", "Adds a page break to the survey. To lay out an entire survey one question per page, prefer paginate_survey instead of placing breaks individually.",
					@"{
						""type"":""object"",
						""properties"":{
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert the page break. Omit to append at end""}
						},
						""required"":[]
					}"),

				new AIToolDefinition("delete_page_break", "Deletes a single page break at a given 0-based survey index. Use list_questions to find the index of a page break (shown as type PageBreak).",
					@"{
						""type"":""object"",
						""properties"":{
							""index"":{""type"":""integer"",""description"":""0-based survey index of the page break to delete, as shown by list_questions""}
						},
						""required"":[""index""]
					}"),

				new AIToolDefinition("paginate_survey", "Rebuilds the survey's page breaks in one operation. mode 'one_per_page' places exactly one page break between every pair of items so each question sits on its own page, with no break before the first item or after the last. 'remove_all' strips every page break. 'normalize' only removes leading, trailing, and consecutive (duplicate) page breaks. Prefer this over adding or deleting page breaks one at a time.",
					@"{
						""type"":""object"",
						""properties"":{
							""mode"":{""type"":""string"",""enum"":[""one_per_page"",""remove_all"",""normalize""],""description"":""Pagination mode. Defaults to one_per_page""}
						},
						""required"":[]
					}"),

				new AIToolDefinition("verify_survey", "Runs Lighthouse's survey verification and returns any errors, warnings, or info messages (e.g. undefined references, empty lists, invalid skips). Returns a success message when no issues are found.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("finalize_survey", "Ensures the survey ends with a termination (end-of-survey) question: appends one only if the last non-page-break item is not already a termination question, otherwise makes no change. Idempotent and safe to call repeatedly. Call this as the final step after all questions and exercises have been created.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("generate_test_data", "Runs simulated respondents through the survey with random answers, using the same survey engine real respondents get. Exercises skip logic, randomization, and page flow end to end, and reports any errors the run hits; the generated records land in the project's local Test Survey data. The survey must pass verification first. Each respondent takes real time, so start small (the default 10) and scale up only if needed.",
					@"{
						""type"":""object"",
						""properties"":{
							""numRespondents"":{""type"":""integer"",""description"":""How many respondents to generate, 1 to 1000. Defaults to 10.""},
							""answerRate"":{""type"":""integer"",""description"":""Percent of non-required questions each respondent answers, 1 to 100. Defaults to 70.""},
							""completionRate"":{""type"":""integer"",""description"":""Percent of respondents who finish the survey rather than dropping out partway, 0 to 100. Defaults to 100.""},
							""startQuestion"":{""type"":""string"",""description"":""Question name to start every respondent at, skipping everything before it. Omit to start at the beginning.""}
						},
						""required"":[]
					}"),

				new AIToolDefinition("upload_to_hosting", "Re-uploads the survey files to this project's existing hosted survey on Sawtooth Hosting, replacing what is deployed there. A live survey stays live and serves the new files straight away; only a survey that has never been published deploys first. The project must already have been published once from the Publishing Manager; this tool cannot create a new hosted survey or change its details, and the survey must pass verification. Replacing a deployed survey affects live respondents, so call this only after the user has approved it.",
					@"{
						""type"":""object"",
						""properties"":{
							""confirm"":{""type"":""boolean"",""description"":""Must be true. Confirms the user approved replacing the deployed survey files.""},
							""surveyName"":{""type"":""string"",""description"":""Hosted survey name to upload to. Only needed when more than one hosted survey came from this project.""}
						},
						""required"":[""confirm""]
					}"),

				new AIToolDefinition("add_free_format_question", "Adds a Free Format question: custom HTML with named data variables, for layouts the standard question types cannot produce. The HTML must contain a form input element for every variable, with the input's name attribute equal to the variable's full name -- the question name, an underscore, then the variable name (e.g. FFQ1_choice). Variable types: Radio, Checkbox, Combo, Text, TextArea, Numeric, Hidden.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only, starting with a letter, 24 characters max.""},
							""questionText"":{""type"":""string"",""description"":""Text shown above the custom HTML.""},
							""html"":{""type"":""string"",""description"":""The question's HTML, containing an input element per variable.""},
							""variables"":{""type"":""array"",""description"":""The data variables. Each: {name (letters and numbers, without the question-name prefix), type (Radio|Checkbox|Combo|Text|TextArea|Numeric|Hidden), required?, dataType? (Text|Integer|Numeric, for Radio/Combo/Hidden), numChecks?/minChecks?/maxChecks? (Checkbox), minValue?/maxValue?/naValue?/allowDecimals? (Numeric), minChars?/maxChars? (Text/TextArea)}.""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert. Omit to append at end.""}
						},
						""required"":[""name"",""html"",""variables""]
					}"),

				new AIToolDefinition("add_quota_question", "Adds a quota question that limits how many respondents qualify for each cell. Each cell has a qualification logic expression (CalvaVel boolean, e.g. 'Q1 = 2') and a limit; respondents who qualify for no open cell are skipped to the disqualified question. Place it after the questions its logic references.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique question name. Letters and numbers only, starting with a letter, 24 characters max.""},
							""cells"":{""type"":""array"",""description"":""The quota cells. Each: {name (unique across the project, letters and numbers), limit (respondent count), logic (CalvaVel boolean; omit only when alwaysQualify is true), alwaysQualify?}.""},
							""countMethod"":{""type"":""string"",""description"":""When a respondent counts against the cell limit: Completes (default) or InProcess.""},
							""disqualifiedQuestion"":{""type"":""string"",""description"":""Question to skip non-qualifying respondents to. Defaults to the survey's last termination question.""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert. Omit to append at end.""}
						},
						""required"":[""name"",""cells""]
					}"),

				new AIToolDefinition("add_graphic", "Copies a file from disk into the project's graphics folder, which is uploaded with the survey. Use it for images, CSS, and JavaScript assets, then reference the file in survey HTML with [%GraphicsPath()%], e.g. <img src='[%GraphicsPath()%]logo.png'>.",
					@"{
						""type"":""object"",
						""properties"":{
							""sourcePath"":{""type"":""string"",""description"":""Full path of the file to copy.""},
							""fileName"":{""type"":""string"",""description"":""Name to store it under. Defaults to the source file's name.""},
							""overwrite"":{""type"":""boolean"",""description"":""Replace an existing file of the same name. Defaults to false.""}
						},
						""required"":[""sourcePath""]
					}"),

				new AIToolDefinition("list_graphics", "Lists the files in the project's graphics folder, which are uploaded with the survey and referenced in survey HTML with [%GraphicsPath()%].",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("update_question", "Updates properties of an existing question. Only provided properties are changed.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The name of the question to update""},
							""questionText"":{""type"":""string"",""description"":""New question text""},
							""required"":{""type"":""boolean"",""description"":""Whether a response is required""},
							""randomize"":{""type"":""boolean"",""description"":""Whether to randomize response options (select/ranking/constant-sum only)""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("move_question", "Moves a question to a new 0-based index position in the survey.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The question name to move""},
							""toIndex"":{""type"":""integer"",""description"":""The target 0-based index""}
						},
						""required"":[""name"",""toIndex""]
					}"),

				new AIToolDefinition("delete_question", "Deletes a question from the survey by name.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The name of the question to delete""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("list_lists", "Lists all predefined lists in the project with their items and which questions reference them.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("get_list", "Gets detailed information about a single list by name, including all items and their properties.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The list name""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("add_list", "Adds a standalone predefined list to the project (not tied to a question).",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique list name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""items"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""},""otherSpecify"":{""type"":""boolean""},""exclusive"":{""type"":""boolean""}},""required"":[""text""]},""description"":""List items""}
						},
						""required"":[""name"",""items""]
					}"),

				new AIToolDefinition("update_list", "Renames a predefined or constructed list.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Current list name""},
							""newName"":{""type"":""string"",""description"":""New list name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""}
						},
						""required"":[""name"",""newName""]
					}"),

				new AIToolDefinition("delete_list", "Deletes a list from the project by name.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The list name to delete""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("add_list_item", "Adds one or more items to an existing predefined list.",
					@"{
						""type"":""object"",
						""properties"":{
							""listName"":{""type"":""string"",""description"":""The predefined list name""},
							""items"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""text"":{""type"":""string""},""otherSpecify"":{""type"":""boolean""},""exclusive"":{""type"":""boolean""}},""required"":[""text""]},""description"":""Items to add""},
							""insertAt"":{""type"":""integer"",""description"":""0-based position to insert. Omit to append at end""}
						},
						""required"":[""listName"",""items""]
					}"),

				new AIToolDefinition("update_list_item", "Updates properties of a list item at a given index in a predefined list.",
					@"{
						""type"":""object"",
						""properties"":{
							""listName"":{""type"":""string"",""description"":""The predefined list name""},
							""index"":{""type"":""integer"",""description"":""0-based index of the item to update""},
							""text"":{""type"":""string"",""description"":""New display text""},
							""otherSpecify"":{""type"":""boolean"",""description"":""Whether this is an other-specify item""},
							""exclusive"":{""type"":""boolean"",""description"":""Whether this is an exclusive item""}
						},
						""required"":[""listName"",""index""]
					}"),

				new AIToolDefinition("move_list_item", "Moves a list item from one index to another within a predefined list.",
					@"{
						""type"":""object"",
						""properties"":{
							""listName"":{""type"":""string"",""description"":""The predefined list name""},
							""fromIndex"":{""type"":""integer"",""description"":""0-based index of the item to move""},
							""toIndex"":{""type"":""integer"",""description"":""0-based target index""}
						},
						""required"":[""listName"",""fromIndex"",""toIndex""]
					}"),

				new AIToolDefinition("delete_list_item", "Deletes a list item at a given index from a predefined list.",
					@"{
						""type"":""object"",
						""properties"":{
							""listName"":{""type"":""string"",""description"":""The predefined list name""},
							""index"":{""type"":""integer"",""description"":""0-based index of the item to delete""}
						},
						""required"":[""listName"",""index""]
					}"),

				new AIToolDefinition("add_constructed_list", "Adds a constructed list to the project. A constructed list dynamically filters a parent predefined list using BRASATEC Script logic.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique constructed list name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""parentListName"":{""type"":""string"",""description"":""Name of the parent predefined list""},
							""script"":{""type"":""string"",""description"":""BRASATEC Script logic for the constructed list (e.g. 'Begin Unverified\nADD(parentList)\nEnd Unverified')""}
						},
						""required"":[""name"",""parentListName""]
					}"),

				new AIToolDefinition("update_constructed_list", "Updates the parent list or script of an existing constructed list.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The constructed list name""},
							""parentListName"":{""type"":""string"",""description"":""New parent predefined list name""},
							""script"":{""type"":""string"",""description"":""New BRASATEC Script logic""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("list_exercises", "Lists all conjoint and MaxDiff exercises currently in the project.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("add_conjoint_exercise", "Adds an ACA, ACBC, CBC, or CVA conjoint analysis exercise to the project with attributes and levels. ACBC stores its attributes as project lists named <name>Atts and <name><attribute>Levels; the tool creates those itself and reports them back, so do not create or rename them separately. ACA, CBC, and CVA keep their attributes inside the exercise and create no lists.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique exercise name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, and unique across the project. 24 characters max for ACA/CBC/CVA; for ACBC keep it short -- the exercise name and each attribute name are run together with a suffix to name a list, and the result must fit in 24 (a 6-character name leaves 12 for the longest attribute name)""},
							""exerciseType"":{""type"":""string"",""enum"":[""ACA"",""ACBC"",""CBC"",""CVA""],""description"":""The type of conjoint exercise""},
							""attributes"":{""type"":""object"",""additionalProperties"":{""type"":""array"",""items"":{""type"":""string""}},""description"":""Dictionary of attribute names to arrays of level labels. Example: {\""Brand\"":[\""Apple\"",\""Samsung\""],\""Price\"":[\""$499\"",\""$999\""]}. For ACBC, attribute names should be letters and numbers only -- illegal characters are stripped when the level list is named, so two attributes that differ only by punctuation collide""},
							""conceptsPerTask"":{""type"":""integer"",""description"":""Number of concepts per task (CBC only)""},
							""numPairs"":{""type"":""integer"",""description"":""Number of pairs per stage (ACA only)""},
							""numTasks"":{""type"":""integer"",""description"":""Number of tasks (CVA only)""},
							""pairwise"":{""type"":""boolean"",""description"":""Whether to use pairwise comparison (CVA only, defaults to false)""}
						},
						""required"":[""name"",""exerciseType"",""attributes""]
					}"),

				new AIToolDefinition("add_maxdiff_exercise", "Adds a MaxDiff (best-worst scaling) exercise to the project.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique exercise name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, unique across the project, and 19 characters max -- a list named <name>Items is created with it and must also fit in 24""},
							""items"":{""type"":""array"",""items"":{""type"":""string""},""description"":""The items to be evaluated""},
							""itemsPerTask"":{""type"":""integer"",""description"":""Number of items shown per task (default 5)""}
						},
						""required"":[""name"",""items""]
					}"),

				new AIToolDefinition("delete_exercise", "Deletes a conjoint or MaxDiff exercise from the project by name.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The exercise name to delete""},
							""exerciseType"":{""type"":""string"",""enum"":[""ACA"",""ACBC"",""CBC"",""CVA"",""MaxDiff""],""description"":""The type of exercise""}
						},
						""required"":[""name"",""exerciseType""]
					}"),

				new AIToolDefinition("get_skips", "Gets all skip logic rules for a question.",
					@"{
						""type"":""object"",
						""properties"":{
							""questionName"":{""type"":""string"",""description"":""The question name""}
						},
						""required"":[""questionName""]
					}"),

				new AIToolDefinition("add_skip", "Adds a skip logic rule to a question.",
					@"{
						""type"":""object"",
						""properties"":{
							""questionName"":{""type"":""string"",""description"":""The question to add the skip to""},
							""skipType"":{""type"":""string"",""enum"":[""PreSkip"",""PostSkip""],""description"":""Whether this is a pre-skip or post-skip. Defaults to PostSkip""},
							""skipToType"":{""type"":""string"",""enum"":[""NamedQuestion"",""NextQuestion"",""EndOfBlock"",""NextLoopIteration"",""EndOfLoop""],""description"":""What kind of target to skip to. Defaults to NamedQuestion""},
							""skipTo"":{""type"":""string"",""description"":""Target question name (required when skipToType is NamedQuestion)""},
							""logic"":{""type"":""string"",""description"":""CalvaVel boolean expression for the skip condition. Use CalvaVel operators, not C/JavaScript ones: '=' for equals (never '=='), '<>' for not-equal, and the words 'and'/'or'/'not'. Example: Q6=1 or Q6=2""},
							""alwaysSkip"":{""type"":""boolean"",""description"":""If true, always skip (no logic needed). Defaults to false""},
							""comment"":{""type"":""string"",""description"":""Optional comment for the skip rule""}
						},
						""required"":[""questionName""]
					}"),

				new AIToolDefinition("delete_skip", "Deletes a skip logic rule from a question by its 0-based index.",
					@"{
						""type"":""object"",
						""properties"":{
							""questionName"":{""type"":""string"",""description"":""The question name""},
							""index"":{""type"":""integer"",""description"":""0-based index of the skip to delete (use get_skips to see indices)""}
						},
						""required"":[""questionName"",""index""]
					}"),

				new AIToolDefinition("list_blocks", "Lists all randomized block sets in the survey, showing which question ranges each block covers.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("add_block", "Adds a new randomized block set. Each block is defined by a pair of question names (start and end of the block range).",
					@"{
						""type"":""object"",
						""properties"":{
							""blocks"":{""type"":""array"",""items"":{""type"":""object"",""properties"":{""startQuestion"":{""type"":""string""},""endQuestion"":{""type"":""string""}},""required"":[""startQuestion"",""endQuestion""]},""description"":""Array of block ranges, each with a start and end question name""},
							""randomize"":{""type"":""boolean"",""description"":""Whether to randomize the block order. Defaults to true""},
							""constructedList"":{""type"":""string"",""description"":""Optional constructed list name for list-based block randomization""}
						},
						""required"":[""blocks""]
					}"),

				new AIToolDefinition("delete_block", "Deletes a randomized block set by its 0-based index.",
					@"{
						""type"":""object"",
						""properties"":{
							""index"":{""type"":""integer"",""description"":""0-based index of the block set to delete (use list_blocks to see indices)""}
						},
						""required"":[""index""]
					}"),

				new AIToolDefinition("list_loops", "Lists all loops in the survey, showing their names, list references, and anchor question ranges.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("add_loop", "Adds a loop to the survey. A loop repeats a range of questions for each item in a list.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique loop name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""listName"":{""type"":""string"",""description"":""Name of the list to loop over""},
							""startQuestion"":{""type"":""string"",""description"":""First question in the loop range""},
							""endQuestion"":{""type"":""string"",""description"":""Last question in the loop range""}
						},
						""required"":[""name"",""listName"",""startQuestion"",""endQuestion""]
					}"),

				new AIToolDefinition("delete_loop", "Deletes a loop from the survey by its name.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The loop name to delete""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("get_survey_settings", "Gets the project's survey settings: style, colors, logo, fonts, page and question layout, navigation buttons, graphical select, global page header/footer and HTML head, browser behavior, privacy, time zone, and security settings.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("update_survey_settings", "Updates the project's survey settings. Only provided properties are changed. Colors are hex strings such as '#4472C4'; pass an empty string to clear a color and fall back to the style default. Widths, borders, indents, and spacing are integer strings interpreted as pixels; pass an empty string to clear them.",
					@"{
						""type"":""object"",
						""properties"":{
							""surveyStyle"":{""type"":""string"",""enum"":[""DefaultStyle"",""CustomStyle"",""NoStyle""],""description"":""Which style engine renders the survey""},
							""customStyle"":{""type"":""string"",""description"":""Name of the custom style (only used when surveyStyle is CustomStyle)""},
							""surveyColor"":{""type"":""string"",""description"":""Primary survey color (only used when surveyStyle is DefaultStyle)""},
							""logo"":{""type"":""string"",""description"":""Logo graphic markup or file reference shown at the top of every page""},
							""browserTitle"":{""type"":""string"",""description"":""Text shown in the browser title bar / tab""},
							""screenBackgroundColor"":{""type"":""string"",""description"":""Background color of the whole screen""},
							""pageBackgroundColor"":{""type"":""string"",""description"":""Background color of the survey page""},
							""questionBackgroundColor"":{""type"":""string"",""description"":""Background color behind each question""},
							""altColor1"":{""type"":""string"",""description"":""First alternating row color for grids""},
							""altColor2"":{""type"":""string"",""description"":""Second alternating row color for grids""},
							""fontFace"":{""type"":""string"",""description"":""Survey font family""},
							""pageWidth"":{""type"":""string"",""description"":""Page width in pixels""},
							""pageBorder"":{""type"":""string"",""description"":""Page border width in pixels""},
							""pageAlign"":{""type"":""string"",""enum"":[""LEFT"",""CENTER"",""RIGHT"",""DEFAULT""],""description"":""Horizontal alignment of the page""},
							""questionWidth"":{""type"":""string"",""description"":""Question width in pixels""},
							""questionIndentWidth"":{""type"":""string"",""description"":""Question indent in pixels""},
							""questionAlign"":{""type"":""string"",""enum"":[""LEFT"",""CENTER"",""RIGHT"",""DEFAULT""],""description"":""Horizontal alignment of questions""},
							""spaceBetweenQuestions"":{""type"":""string"",""description"":""Vertical space between questions in pixels""},
							""navButtonStyle"":{""type"":""string"",""enum"":[""Buttons"",""Graphics""],""description"":""Whether navigation uses text buttons or graphics""},
							""submitButtonText"":{""type"":""string"",""description"":""Text on the next/submit button""},
							""usePreviousButtonText"":{""type"":""boolean"",""description"":""Whether to show a previous button (Buttons style)""},
							""previousButtonText"":{""type"":""string"",""description"":""Text on the previous button""},
							""submitButtonGraphic"":{""type"":""string"",""description"":""Graphic for the next/submit button (Graphics style)""},
							""usePreviousButtonGraphic"":{""type"":""boolean"",""description"":""Whether to show a previous button (Graphics style)""},
							""previousButtonGraphic"":{""type"":""string"",""description"":""Graphic for the previous button (Graphics style)""},
							""navGraphicWidth"":{""type"":""string"",""description"":""Navigation graphic width in pixels""},
							""navGraphicHeight"":{""type"":""string"",""description"":""Navigation graphic height in pixels""},
							""submitAlign"":{""type"":""string"",""enum"":[""LEFT"",""CENTER"",""RIGHT"",""DEFAULT""],""description"":""Horizontal alignment of the navigation buttons""},
							""useGraphicalSelect"":{""type"":""boolean"",""description"":""Whether radio buttons and checkboxes are drawn as graphics""},
							""useSelectionHighlight"":{""type"":""boolean"",""description"":""Whether the selected response is highlighted""},
							""selectionHighlightColor"":{""type"":""string"",""description"":""Highlight color for the selected response""},
							""pageHeader"":{""type"":""string"",""description"":""HTML shown at the top of every survey page""},
							""pageFooter"":{""type"":""string"",""description"":""HTML shown at the bottom of every survey page""},
							""htmlHead"":{""type"":""string"",""description"":""Markup injected into the HTML <head> of every page""},
							""useCustomHtmlDocType"":{""type"":""boolean"",""description"":""Whether to emit a custom HTML doctype""},
							""customDocType"":{""type"":""string"",""description"":""The custom HTML doctype to emit""},
							""removeMetaTags"":{""type"":""boolean"",""description"":""Whether to omit the standard meta tags""},
							""allowCommaAsDecimal"":{""type"":""boolean"",""description"":""Whether respondents may type a comma as the decimal separator""},
							""requireModernBrowsers"":{""type"":""boolean"",""description"":""Whether unsupported browsers are blocked""},
							""disableBrowserBackButton"":{""type"":""boolean"",""description"":""Whether the browser back button is disabled""},
							""saveUserAgent"":{""type"":""boolean"",""description"":""Whether the respondent's user agent is stored""},
							""saveIpAddress"":{""type"":""boolean"",""description"":""Whether the respondent's IP address is stored""},
							""saveTimePerPage"":{""type"":""boolean"",""description"":""Whether per-page timings are stored""},
							""timeZoneId"":{""type"":""string"",""description"":""Windows time zone id used to stamp respondent data (e.g. 'Mountain Standard Time')""},
							""securitySettings"":{""type"":""object"",""additionalProperties"":{""type"":""string""},""description"":""Security settings to merge into the existing ones. Known keys: EnableEmbedding, EmbeddingDomains, EnableRemoteResources, RemoteResourceDomains, UseCSRFToken, EnableCustomHeaders, CustomHeaders, UseHeadersInLocalhost, EnableCookiesOverHttp, SecurityHeadersBuilderData. Boolean values are the strings 'True' and 'False'""}
						},
						""required"":[]
					}"),

				new AIToolDefinition("get_progress_bar_settings", "Gets the survey's progress bar settings: position, alignment, start and end percentages, width, colors, and the percent-of-questions-seen method.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("update_progress_bar_settings", "Updates the survey's progress bar settings. Only provided properties are changed. Set position to None to hide the progress bar. Colors are hex strings such as '#4472C4'; pass an empty string to clear a color.",
					@"{
						""type"":""object"",
						""properties"":{
							""position"":{""type"":""string"",""enum"":[""None"",""Top"",""Bottom""],""description"":""Where the progress bar appears, or None to hide it""},
							""align"":{""type"":""string"",""enum"":[""LEFT"",""CENTER"",""RIGHT"",""DEFAULT""],""description"":""Horizontal alignment of the progress bar""},
							""startPercent"":{""type"":""string"",""description"":""Percentage the bar starts at (may be CalvaVel)""},
							""endPercent"":{""type"":""string"",""description"":""Percentage the bar ends at (may be CalvaVel)""},
							""width"":{""type"":""string"",""description"":""Progress bar width in pixels""},
							""backgroundColor"":{""type"":""string"",""description"":""Color behind the progress bar area""},
							""barBackgroundColor"":{""type"":""string"",""description"":""Color of the unfilled portion of the bar""},
							""barColor"":{""type"":""string"",""description"":""Color of the filled portion of the bar""},
							""textColor"":{""type"":""string"",""description"":""Color of the progress text""},
							""usePercentToSee"":{""type"":""boolean"",""description"":""Whether progress is computed from the percentage of questions the respondent will see""},
							""percentToSee"":{""type"":""string"",""description"":""Percentage of questions a respondent is expected to see (used when usePercentToSee is true)""}
						},
						""required"":[]
					}"),

				new AIToolDefinition("get_survey_access", "Gets the project's questionnaire access configuration: whether respondents may supply their own IDs, whether cookie restart is allowed, and every access field (unique identifiers, link variables passed in on the survey URL, and merged fields stored alongside the identifiers).",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("update_survey_access", "Updates the project's questionnaire access options. Only provided properties are changed.",
					@"{
						""type"":""object"",
						""properties"":{
							""allowExternalRespondentIds"":{""type"":""boolean"",""description"":""Whether respondents may use IDs that are not predefined in Lighthouse Studio""},
							""allowCookieRestart"":{""type"":""boolean"",""description"":""Whether a returning respondent may restart from a cookie""}
						},
						""required"":[]
					}"),

				new AIToolDefinition("add_survey_access_field", "Adds a questionnaire access field. Identifier fields are unique respondent IDs; LinkVariable fields are passed in on the survey URL; MergedField fields hold extra data stored with each identifier and require at least one Identifier field to exist.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""Unique field name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""fieldType"":{""type"":""string"",""enum"":[""Identifier"",""LinkVariable"",""MergedField""],""description"":""The kind of access field to add""},
							""dataType"":{""type"":""string"",""enum"":[""Text"",""Integer"",""Numeric""],""description"":""Field data type: Text, Integer (whole number), or Numeric (decimal number). Defaults to Text""},
							""displayLabel"":{""type"":""string"",""description"":""Label shown on the login page (Identifier only)""},
							""masked"":{""type"":""boolean"",""description"":""Whether the value is masked as it is typed (Identifier only)""},
							""caseSensitive"":{""type"":""boolean"",""description"":""Whether the value is matched case-sensitively (Identifier only)""},
							""comment"":{""type"":""string"",""description"":""Optional comment describing the field""}
						},
						""required"":[""name"",""fieldType""]
					}"),

				new AIToolDefinition("update_survey_access_field", "Updates a questionnaire access field found by name. Only provided properties are changed. The field type cannot be changed; delete the field and add it back instead.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The current field name""},
							""newName"":{""type"":""string"",""description"":""New field name. Letters and numbers only (no underscores, spaces, or symbols), starting with a letter, 24 characters max, and unique across the project""},
							""dataType"":{""type"":""string"",""enum"":[""Text"",""Integer"",""Numeric""],""description"":""New data type""},
							""displayLabel"":{""type"":""string"",""description"":""New login page label (Identifier only)""},
							""masked"":{""type"":""boolean"",""description"":""Whether the value is masked as it is typed (Identifier only)""},
							""caseSensitive"":{""type"":""boolean"",""description"":""Whether the value is matched case-sensitively (Identifier only)""},
							""comment"":{""type"":""string"",""description"":""New comment""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("delete_survey_access_field", "Deletes a questionnaire access field by name. Deleting the last Identifier field is refused while merged fields still exist.",
					@"{
						""type"":""object"",
						""properties"":{
							""name"":{""type"":""string"",""description"":""The field name to delete""}
						},
						""required"":[""name""]
					}"),

				new AIToolDefinition("get_version", "Gets the version of the currently running Lighthouse Studio instance.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("get_project_info", "Gets information about the currently open project, including its name and file path.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}"),

				new AIToolDefinition("save_project", "Saves the current project to disk.",
					"{\"type\":\"object\",\"properties\":{},\"required\":[]}")
			};
		}
	}
}
