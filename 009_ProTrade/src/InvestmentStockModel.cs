/*
 * Models one basket line whose unit price (AmountBasedOnType) and quantity feed a FinalAmount of
 * price times quantity. For a buy basket, setting the price rederives the quantity from
 * SuggestedAmount, so SuggestedAmount must be set first. Every quantity or price change raises
 * FinalAmount's change notification and calls listner.AmountValueChange, so listner must be
 * assigned before either property is set. The four commands step the quantity by one or the price
 * by a tick, and only act while the price is positive. ScripModel must be set before the name,
 * exchange or tick logic runs.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    public class InvestmentStockModel : BaseViewModel
    {
        private double _Quentity;
        private double _AmountBasedOnType;

        public double SuggestedAmount;

        public IInvetmentTotalAmount listner;

        public object StockModel;

        /// <summary>
        /// Decides both whether the quantity may be edited and whether a price change rederives the
        /// quantity.
        /// </summary>
        public BasketTransactionType BasketTransactionType;

        /// <summary>
        /// Binds each command to its click handler once, so bindings always see the same command
        /// instances.
        /// </summary>
        public InvestmentStockModel()
        {
            ReduceQuentityCommand = new Command(ReduceQuentityClicked);
            IncreaseQuentityCommand = new Command(IncreaseQuentityClicked);
            ReduceAmountCommand = new Command(ReduceAmountClicked);
            IncreaseAmountCommand = new Command(IncreaseAmountClicked);
        }

        public ICommand ReduceQuentityCommand { get; private set; }
        public ICommand IncreaseQuentityCommand { get; private set; }
        public ICommand ReduceAmountCommand { get; private set; }
        public ICommand IncreaseAmountCommand { get; private set; }


        public ScripModel ScripModel { get; set; }
        public string StockName
        {
            get
            {
                return ScripModel.TradingSymbol;
            }
        }

        public string ExchangeName
        {
            get
            {
                return ScripModel.ExchangeName;
            }
        }

        public bool CanModifyQuentity
        {
            get
            {
                // Only a sell basket locks the quantity; every other transaction type allows
                // edits.
                if (BasketTransactionType == BasketTransactionType.Sell_Basket)
                {
                    return false;
                }
                return true;
            }
        }
        public double AmountBasedOnType
        {
            get
            {
                return _AmountBasedOnType;
            }
            set
            {
                _AmountBasedOnType = value;
                if (BasketTransactionType == BasketTransactionType.Buy_Basket)
                {
                    // Buys as many whole units as the suggested amount covers, e.g. 1000 / 300 =
                    // 3.33, floored to 3. A price of zero or below gives 0 rather than dividing by
                    // it.
                    Quentity = _AmountBasedOnType > 0 ? Math.Floor(SuggestedAmount / _AmountBasedOnType) : 0;
                }
                else
                {
                    // The quantity setter is skipped here, so the total and listener are notified
                    // directly instead.
                    OnPropertyChanged(nameof(FinalAmount));
                    listner.AmountValueChange();
                }

                OnPropertyChanged(nameof(AmountBasedOnType));
            }
        }

        public double Quentity
        {
            get
            {
                // Any stored value below 1, such as 0.5 or a negative value, reads as 0.
                if (_Quentity < 1)
                {
                    return 0;
                }
                return _Quentity;
            }
            set
            {
                _Quentity = value;
                OnPropertyChanged(nameof(FinalAmount));
                OnPropertyChanged(nameof(Quentity));
                listner.AmountValueChange();
            }
        }

        public double FinalAmount
        {
            get
            {
                // A negative price yields 0, so the total never goes below zero.
                if (AmountBasedOnType < 0)
                {
                    return 0;
                }

                return AmountBasedOnType * Quentity;
            }
        }

        void ReduceQuentityClicked()
        {
            if (AmountBasedOnType > 0)
            {
                // The quantity never steps below 1 through this command.
                if (Quentity > 1)
                {
                    Quentity -= 1;
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("CAN_NOT_REDUCE_MORE", ""));
                    return;
                }
            }
        }

        void IncreaseQuentityClicked()
        {
            if (AmountBasedOnType > 0)
            {
                // Caps the quantity at int.MaxValue even though it is stored as a double.
                if (Quentity < int.MaxValue)
                {
                    Quentity += 1;
                }
                else
                {
                    Utility.MakeToast(L10n.Localize("CAN_NOT_INCREASE_MORE", ""));
                    return;
                }
            }
        }

        void ReduceAmountClicked()
        {
            if (AmountBasedOnType > 0)
            {
                if (ScripModel.TickSize != null)
                {
                    if (ScripModel.TickSize.Value > 0)
                    {
                        // The tick size is divided by 100 to get the price step, e.g. a TickSize
                        // of 5 gives a step of 0.05.
                        var perc = ((double)ScripModel.TickSize.Value / 100);
                        // Refuses a step that would make the price zero or negative, so the price
                        // stays positive.
                        if (AmountBasedOnType - perc > 0)
                        {
                            AmountBasedOnType -= perc;
                        }
                        else
                        {
                            Utility.MakeToast(L10n.Localize("CAN_NOT_REDUCE_MORE", ""));
                            return;
                        }
                    }
                }
            }
        }

        void IncreaseAmountClicked()
        {
            if (AmountBasedOnType > 0)
            {
                if (ScripModel.TickSize != null)
                {
                    if (ScripModel.TickSize.Value > 0)
                    {
                        // Raising the price on a buy basket lowers the derived quantity through
                        // the AmountBasedOnType setter.
                        AmountBasedOnType += ((double)ScripModel.TickSize.Value / 100);
                    }
                }
            }
        }
    }
}
