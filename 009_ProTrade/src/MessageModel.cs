using Newtonsoft.Json;

namespace ProTrade
{
    /// <summary>
    /// One news or recommendation message for the user.
    /// </summary>
    public class MessageModel
    {
        [JsonProperty("title")]
        public string Message { get; set; }

        [JsonProperty("exchange")]
        public string Exchange { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }

        /// <summary>
        /// The time the message came, with the exchange that sent it (the row's second line).
        /// </summary>
        public string DateTimeWithSender => Time + " - " + Exchange;
    }
}
