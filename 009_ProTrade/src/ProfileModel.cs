using Newtonsoft.Json;

namespace ProTrade
{
    /// <summary>
    /// The user's account details as the profile screen lists them.
    /// </summary>
    public class ProfileModel
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }

        [JsonProperty("accountName")]
        public string AccountName { get; set; }

        [JsonProperty("cellAddr")]
        public string Mobile { get; set; }

        [JsonProperty("emailAddr")]
        public string Email { get; set; }

        [JsonProperty("panNo")]
        public string Pan { get; set; }

        [JsonProperty("dpAccountNumber")]
        public string DpAccountNumber { get; set; }

        [JsonProperty("exchEnabled")]
        public string ExchangesEnabled { get; set; }

        [JsonProperty("brokerName")]
        public string BrokerName { get; set; }

        [JsonProperty("branchId")]
        public string BranchId { get; set; }
    }
}
