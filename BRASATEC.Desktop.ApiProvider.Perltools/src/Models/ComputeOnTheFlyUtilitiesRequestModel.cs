using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Compute Preview Utilities Request Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ComputeOnTheFlyUtilitiesRequestModel : ApiRequest
    {
        /// <inheritdoc />
        public override string Action { get; } = "compute_on_the_fly_utilities";

        /// <summary>
        /// Gets or sets the RespondentNumber or Id
        /// </summary>
        [WebFormProperty("respnum")]
        public string RespondentNumber { get; set; }

        /// <summary>
        /// Gets or sets the Task Info
        /// </summary>
        [WebFormProperty("task_info")]
        public string TaskInfo { get; set; }
        
        /// <summary>
        /// Gets or sets the number of list items
        /// </summary>
        [WebFormProperty("num_items")]
        public int NumberOfItems { get; set; }
    }
}
