/*
 * Describes a request for the "format_time" action. It pairs an integer timestamp with a timezone
 * identifier string, and each is tagged with its own form field name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    [ExcludeFromCodeCoverage]
    public class FormatTimeRequestModel : ApiRequest
    {
        /// <summary>
        /// Because this is an int, the timestamp is limited to the 32-bit signed range.
        /// </summary>
        [WebFormProperty("in_time_stamp")]
        public int TimeStamp { get; set; }

        [WebFormProperty("ms_timezone_id")]
        public string TimeZoneId { get; set; }

        public override string Action { get; } = "format_time";
    }
}
