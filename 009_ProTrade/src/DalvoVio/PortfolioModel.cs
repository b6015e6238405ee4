/*
 * Holds one portfolio entry's values for data-bound views. Each public setter stores into a
 * private backing member and raises OnPropertyChanged from BaseViewModel, so bindings refresh.
 * Sign, SignColor and CurrentCostColor are read-only values computed from PerChange and percent.
 * Their colours come from the application resources keyed NegativeTrand, PositiveTrand and
 * NeutralTrand, so Application.Current and those keys must exist before a view reads them.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DalvoVio

{
    public class PortfolioModel : BaseViewModel
    {
        /// <summary>
        /// These private auto-properties hold the values that the notifying public wrappers below
        /// read and write.
        /// </summary>
        private string name { get; set; }
        private string transactionid { get; set; }
        private string cost_market { get; set; }
        private string total_cost { get; set; }
        private double current_cost { get; set; }
        private double purchase_cost { get; set; }
        private string creation_time { get; set; }
        private double perChange { get; set; }
        private double percent { get; set; }
        private string date { get; set; }
        private bool isAlertVisible;
        /// <summary>
        /// These public auto-properties raise no change notification, so a view bound to one does
        /// not pick up later assignments.
        /// </summary>
        public String UpTime { get; set; }
        public string Operation { get; set; }
        public string UpdateTime { get; set; }
        public string UserId { get; set; }
        public string Update1 { get; set; }
        public string BasketId { get; set; }
        public int isError { get; set; }

        public String PortfolioName
        {
            get { return name; }
            set
            {
                name = value;
                // This string must match the property name exactly, or the binding for
                // PortfolioName will not refresh.
                OnPropertyChanged("PortfolioName");
            }
        }

        public String TransactionID
        {
            get { return transactionid; }
            set
            {
                transactionid = value;
                OnPropertyChanged("TransactionID");
            }
        }
       

        public String CostMarket
        {
            get { return cost_market; }
            set
            {
                cost_market = value;
                OnPropertyChanged("CostMarket");
            }
        }

        public double PurchaseCost
        {
            get { return purchase_cost; }
            set
            {
                purchase_cost = value;
                OnPropertyChanged("PurchaseCost");
            }
        }

        public double PerChange
        {
            get { return perChange; }
            set
            {
                perChange = value;
                OnPropertyChanged("PerChange");
                OnPropertyChanged("Sign");
                OnPropertyChanged("SignColor");
            }
        }

        public double Percent
        {
            get { return percent; }
            set
            {
                percent = value;
                OnPropertyChanged("Percent");
            }
        }

        public double CurrentCost
        {
            get { return current_cost; }
            set
            {
                current_cost = value;
                OnPropertyChanged("CurrentCost");
            }
        }

        public String CreationTime
        {
            get { return creation_time; }
            set
            {
                creation_time = value;
                OnPropertyChanged("CreationTime");
            }
        }


        public String Sign
        {
            // Zero counts as up, so a PerChange of 0 shows UpSignal and only -0.5 or lower shows
            // DownSignal.
            get { return PerChange < 0 ? FontIcon.DownSignal : FontIcon.UpSignal; }
        }

        public Color SignColor
        {
            // This is a three-way choice: -1.2 gives NegativeTrand, 3 gives PositiveTrand, and
            // exactly 0 gives Transparent.
            get { return PerChange < 0 ? (Color)Application.Current.Resources["NegativeTrand"] : PerChange > 0 ? (Color)Application.Current.Resources["PositiveTrand"] : Color.Transparent; }
        }

        public Color CurrentCostColor
        {
            // This follows percent, not PerChange, and zero maps to the NeutralTrand resource
            // instead of Transparent.
            get { return percent < 0 ? (Color)Application.Current.Resources["NegativeTrand"] : percent > 0 ? (Color)Application.Current.Resources["PositiveTrand"] : (Color)Application.Current.Resources["NeutralTrand"]; }
        }

        public bool IsAlertVisible
        {
            get { return isAlertVisible; }
            set
            {
                isAlertVisible = value;
                OnPropertyChanged(nameof(IsAlertVisible));
            }
        }

        /// <summary>
        /// Every value starts at its default: strings are null and doubles are 0. Until values are
        /// set, Sign shows up, SignColor is Transparent, and CurrentCostColor is NeutralTrand.
        /// </summary>
        public PortfolioModel()
        {

        }
    }
}
