/*
 * Request for get_data_generator_logic_value, posted without study credentials. The int fields
 * respnum, pagenum and seed are always written, even when they are 0. Null strings such as Xml or
 * Logic are sent as empty values instead of being dropped.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class GetDataGeneratorLogicValueRequestModel : ApiRequest
    {
        public override string Action { get; } = "get_data_generator_logic_value";

        [WebFormProperty("xml")]
        public string Xml { get; set; }

        [WebFormProperty("field_name")]
        public string FieldName { get; set; }

        [WebFormProperty("respnum")]
        public int RespondentNumber { get; set; }

        [WebFormProperty("pagenum")]
        public int PageNumber { get; set; }

        [WebFormProperty("logic")]
        public string Logic { get; set; }

        [WebFormProperty("seed")]
        public int Seed { get; set; }

        [WebFormProperty("data_generator_answers")]
        public string SubmittedAnswersPerlHash { get; set; }
    }
}
