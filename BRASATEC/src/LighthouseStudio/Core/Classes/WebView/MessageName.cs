/*
 * Holds message name strings where nameof makes each value equal its constant's own name, so READY
 * holds "READY". Renaming a constant changes the text it carries, and the class is excluded from
 * code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace LighthouseStudio.Core.Classes.WebView;

[ExcludeFromCodeCoverage]
public static class MessageName
{
    public const string READY = nameof(READY);
    public const string EXIT = nameof(EXIT);
    public const string SAVE = nameof(SAVE);
    public const string SET_VARIABLE = nameof(SET_VARIABLE);
    public const string GET_VARIABLE = nameof(GET_VARIABLE);
    public const string EVAL = nameof(EVAL);
    public const string HOST_READY = nameof(HOST_READY);
    public const string OPEN_DIALOG = nameof(OPEN_DIALOG);
    public const string NAME_NOT_FOUND = nameof(NAME_NOT_FOUND);
    public const string ON_EVENT = nameof(ON_EVENT);
}
