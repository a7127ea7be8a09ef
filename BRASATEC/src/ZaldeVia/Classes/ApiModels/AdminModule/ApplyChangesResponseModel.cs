/*
 * Reply to apply_changes. PasswordOffset is nullable, and AddPasswords treats null as the end of
 * its loop.
 */
using Newtonsoft.Json;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class ApplyChangesResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "finished")]
        public bool IsFinished { get; set; }

        [JsonProperty(PropertyName = "password_offset")]
        public long? PasswordOffset { get; set; }
    }
}
