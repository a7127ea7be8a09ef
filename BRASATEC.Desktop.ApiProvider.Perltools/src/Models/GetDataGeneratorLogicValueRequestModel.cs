using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Get Data Generator Logic Value Request Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GetDataGeneratorLogicValueRequestModel : ApiRequest
    {
        /// <inheritdoc />
        public override string Action { get; } = "get_data_generator_logic_value";

        /// <summary>
        /// Gets or sets Xml
        /// </summary>
        [WebFormProperty("xml")]
        public string Xml { get; set; }

        /// <summary>
        /// Gets or sets FieldName
        /// </summary>
        [WebFormProperty("field_name")]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets RespondentNumber
        /// </summary>
        [WebFormProperty("respnum")]
        public int RespondentNumber { get; set; }

        /// <summary>
        /// Gets or sets PageNumber
        /// </summary>
        [WebFormProperty("pagenum")]
        public int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets Logic
        /// </summary>
        [WebFormProperty("logic")]
        public string Logic { get; set; }

        /// <summary>
        /// Gets or sets Seed
        /// </summary>
        [WebFormProperty("seed")]
        public int Seed { get; set; }
        
        /// <summary>
        /// A hash of submitted answers by Question Name & Answer List pairs
        /// </summary>
        [WebFormProperty("data_generator_answers")]
        public string SubmittedAnswersPerlHash { get; set; }
    }
}
