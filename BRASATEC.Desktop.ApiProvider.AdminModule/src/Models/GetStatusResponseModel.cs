/*
 * JSON shapes for the status action: counts of completes, incompletes and disqualifieds, the open
 * and paused flags, and one QuotaCellStatusModel per quota entry.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl.Models;

[ExcludeFromCodeCoverage]
public class GetStatusResponseModel : ApiResponse
{
    [JsonProperty(PropertyName = "completes")]
    public int Completes { get; set; }

    [JsonProperty(PropertyName = "incompletes")]
    public int Incompletes { get; set; }

    [JsonProperty(PropertyName = "disqualifieds")]
    public int Disqualifieds { get; set; }

    [JsonProperty(PropertyName = "is_survey_open")]
    public bool IsOpen { get; set; }

    [JsonProperty(PropertyName = "is_survey_paused")]
    public bool IsPaused { get; set; }

    [JsonProperty(PropertyName = "quotas")]
    public QuotaCellStatusModel[] Quotas { get; set; }

    /// <summary>
    /// Bound from the error key; GetStatus throws when it holds non-whitespace text, so callers
    /// receive it only null or blank.
    /// </summary>
    [JsonProperty(PropertyName = "error")]
    public string RefusalMessage { get; set; }
}

/// <summary>
/// One quota entry; numbers missing from the JSON stay 0 and missing names stay null.
/// </summary>
[ExcludeFromCodeCoverage]
public class QuotaCellStatusModel
{
    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "cell_name")]
    public string CellName { get; set; }

    [JsonProperty(PropertyName = "value")]
    public int Value { get; set; }

    [JsonProperty(PropertyName = "limit")]
    public int Limit { get; set; }

    [JsonProperty(PropertyName = "count")]
    public int Count { get; set; }
}
