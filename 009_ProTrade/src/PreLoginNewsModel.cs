/*
 * Holds one news item's title, date, caption and web link.
 */
namespace ProTrade
{
    public class PreLoginNewsModel
    { 
        public string Title { get; set; }
        public string Newsdate { get; set; }
        public string Caption { get; set; }
        public string Url { get; set; }
    }
}
