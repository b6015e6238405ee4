/*
 * Holds one numeric total and raises change notification on every assignment, even an unchanged
 * one.
 */
namespace ProTrade
{
    public class PortfolioTotalBean : BaseViewModel
    {
        private double val;
        public double VALUE
        {
            get { return val; } set { val = value; OnPropertyChanged(); }
        }
    }
}
