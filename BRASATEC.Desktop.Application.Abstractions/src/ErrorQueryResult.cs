namespace BRASATEC.Desktop.Application.Abstractions;
/// <summary>
/// Declared order runs from least to most severe, but ErrorQueryResultList sorts by explicit rules,
/// not by these numeric values.
/// </summary>
public enum ErrorQueryResultType
{
    OK,
    Info,
    Warning,
    Error,
    // names the callers use for the same severities
    Critical = Error,
    Fatal = Error,
    FatalError = Error,
    Serious = Error,
    MustFix = Error,
    OperationNotSupported = Error,
    ValidationFailure = Error,
    WarningPrompt = Warning,
    HumanEngineeringWarning = Warning,
    Note = Info,
    // told apart from Error by the analysis settings pages (shown, but the page still passes)
    MissingInput = Error + 1,
    InvalidInput,
}

/// <summary>
/// Immutable once built; Message may be null, which the list comparer and string.Join both accept.
/// </summary>
public class ErrorQueryResult
{
    public ErrorQueryResult(ErrorQueryResultType type, string message)
    {
        Type = type;
        Message = message;
    }

    public ErrorQueryResultType Type { get;  }

    public string Message { get; }
}
