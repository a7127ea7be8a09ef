/*
 * Describes a request for the "format_time_interval" action. It carries one integer interval,
 * tagged with the form field name "interval".
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    [ExcludeFromCodeCoverage]
    public class FormatTimeIntervalRequestModel : ApiRequest
    {
        public override string Action => "format_time_interval";

        [WebFormProperty("interval")]
        public int Interval { get; set; }
    }
}
