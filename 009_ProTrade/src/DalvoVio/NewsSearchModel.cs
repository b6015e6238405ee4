/*
 * Public fields carry a news search request, which Newtonsoft.Json maps to JSON keys by field
 * name.
 */
using Newtonsoft.Json;
using DalvoVio;

namespace DalvoVio
{
    public class NewsSearchModel
    {
        public string text;
        public bool isFreeText;
        public string selectedPosition;
        /// <summary>
        /// The JSON key for the topic differs from the C# field name.
        /// </summary>
        [JsonProperty("newsTopicField")]
        public NewsTopicModel newsTopicModel;
    }
}
