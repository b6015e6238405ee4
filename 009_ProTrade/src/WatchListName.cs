/*
 * The watchlist names of a user as the server lists them (the "values" array of the names reply).
 */
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    public class WatchListName
    {
        public JArray WatchListNameArray { get; set; }
    }
}
