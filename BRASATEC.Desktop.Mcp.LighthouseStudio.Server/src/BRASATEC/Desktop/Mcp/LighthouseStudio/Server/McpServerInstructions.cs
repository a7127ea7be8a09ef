/*
 * Supplies one constant block of guidance text describing how the Lighthouse Studio survey tools
 * should be used: naming rules, pagination, finishing a survey, and choosing among several running
 * instances.
 */
namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Server;

/// <summary>Holds the instruction text sent to MCP clients during initialization.</summary>
public static class McpServerInstructions
{
    /// <summary>
    /// Paragraphs are separated by CRLF pairs. Being a const, the value is copied into any assembly
    /// that references it, so edits need those callers rebuilt. The wording must stay in step with
    /// tool behaviour, such as the 24-character name limit and the "List" suffix: Q1 becomes
    /// Q1List, which leaves a question name at most 20 characters.
    /// </summary>
    public const string Fallback =
        "These tools edit the survey open in Lighthouse Studio. Lighthouse Studio must be running with a project open for any of them to work.\r\n\r\n" +
        "Names for questions, lists, constructed lists, exercises, and loops must contain only letters and numbers, must start with a letter, and must be 24 characters or fewer. Never use underscores, spaces, hyphens, periods, or other symbols in a name -- name a list \"brandlist\" or \"BrandList\", not \"brand_list\". Names must also be unique across the whole project. A tool that is given an unusable name makes no change and returns an error naming a valid replacement; use that name or another valid one rather than retrying the same one.\r\n\r\n" +
        "Several question tools create a response list named after the question (Q1 -> Q1List), so those question names have less than the full 24 characters to work with. Each tool's name parameter states its own limit.\r\n\r\n" +
        "To put each question on its own page, call paginate_survey with mode \"one_per_page\" rather than placing page breaks individually. Finish a survey by calling finalize_survey, which adds a termination question only if one is not already at the end. Add skip logic, loops, and randomization after the questions exist.\r\n\r\n" +
        "When several Lighthouse Studio instances are running at once, tools return an error until an instance is chosen: call list_instances to see them and select_instance to pick one. With a single instance running no selection is needed.";
}
