/*
 * Plain title and numeric value pair for portfolio analysis items.
 */
namespace ProTrade
{
    public class PortfolioAnalysisModel
    {
        public string TITLE { get; set; }

        public double VALUE { get; set; }
    }
}
