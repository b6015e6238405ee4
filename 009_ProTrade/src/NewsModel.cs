/*
 * Holds one news item deserialized from JSON and supplies the WebModel base with its heading,
 * formatted update time and, conditionally, its source.
 */
using Newtonsoft.Json;

namespace ProTrade
{
	public class NewsModel : WebModel
	{
		public string headline { get; set; }
        public string source { get; set; }
        /// <summary>
        /// The JSON keys story_id and update_time bind to these camel-case properties.
        /// </summary>
        [JsonProperty("story_id")]
		public string storyId { get; set; }
		public string urn { get; set; }
        [JsonProperty("update_time")]
        public string updateTime { get; set; }

		protected override string getHeading()
		{
			return headline;
		}

		protected override string getDetails()
		{
			string updateTimeFormatted = Utility.formatDate(updateTime);
			return updateTimeFormatted; 
		}

		public override string ToString()
		{
			return string.Format("[NewsModel: headline={0}, source={1}, storyId={2}, urn={3}, update_time={4}]", headline, source, storyId, urn, updateTime);
		}

		protected override string getSignificance()
		{
			// The shared flag is read on every call, so toggling it changes the result without
			// rebuilding the model.
			if (SearchFilterView.RSS_FEED){
				return source;
			}
			return "";
		}
	}
}
