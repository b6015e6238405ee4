/*
 * One entry inside an expandable menu group: a name, an icon and an identifier mapped from JSON
 * keys, an untyped option payload, and plain ids.
 */
using Newtonsoft.Json;

namespace ProTrade
{
    public class ExpandableListSubMenuModel
    {
        #region name
        [JsonProperty("name")]
        public string Name
        {
            get; set;
        }
        #endregion

        #region icon
        [JsonProperty("icon")]
        public string Icon
        {
            get; set;
        }
        #endregion

        [JsonProperty("option")]
        public object option { get; set; }

        /// <summary>
        /// Like Id, this has no JSON attribute; Newtonsoft binds such properties by their own name.
        /// </summary>
        public int MenuItemIndex { get; set; }

        #region id
        public int Id
        {
            get; set;
        }
        #endregion

        #region identifier
        [JsonProperty("identifier")]
        public string Identifier
        {
            get; set;
        }
        #endregion
    }
}
