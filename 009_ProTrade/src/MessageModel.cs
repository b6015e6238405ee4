using Newtonsoft.Json;

namespace ProTrade
{
    /// <summary>
    /// One news or recommendation message for the user.
    /// </summary>
    public class MessageModel
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("exchange")]
        public string Exchange { get; set; }

        [JsonProperty("time")]
        public string Time { get; set; }
    }
}
