/*
 * Holds one option quote as plain strings, so prices, sizes, volume and net change must be parsed
 * before any arithmetic.
 */
using Newtonsoft.Json;
using System;

namespace ProTrade
 {
    public class OptionModel
    {
        /// <summary>
        /// With no JsonProperty attributes, Json.NET binds these lowercase names by property name,
        /// ignoring case.
        /// </summary>
        public String bestbuyprice { get; set; }
        public String openprice { get; set; }
        public String strikeprice { get; set; }
        public String tradevolume { get; set; }
        public String bestsellsize { get; set; }
        public String bestsellprice { get; set; }
        public String bestbuysize { get; set; }
        public String netchange { get; set; }
        public String type { get; set; }
        public String lasttradeprice { get; set; }
        

    }
}
