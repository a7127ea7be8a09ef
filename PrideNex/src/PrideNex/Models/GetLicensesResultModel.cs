/*
 * License entry for one product. IsExpired compares Expiration with today's local date and is left
 * out of JSON.
 */
using Newtonsoft.Json;
using System;

namespace PrideNex.Models
{
    public class GetLicensesResultModel
    {
        public string ProductId { get; set; }

        public DateTime Expiration { get; set; }

        public bool AIEnabled { get; set; }

        [JsonIgnore]
        public bool IsExpired => Expiration < DateTime.Today;
    }
}
