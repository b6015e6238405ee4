/*
 * Shows the result of a fund transaction. The constructor stores the status message, the bank info
 * and an optional pipe-separated detail string, then calls SetData. SetData fills the amount,
 * segment and reference labels and picks the displayed message based on where the page was opened
 * from and the transaction type code. The Done handler leaves the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    public partial class FundTransactionSuccessPage : WidgetView
    {
        /// <summary>
        /// Holds the raw ToAndFrom detail string until SetData replaces it with the text that is
        /// shown.
        /// </summary>
        private string DisplayMessageString = "";
        private BankInfoModel bankInfoModel;
        private string StatusMessage;
        public FundTransactionSuccessPage(BankInfoModel bankInfoModel, string OpenFor, string message, string ToAndFrom = null)
        {
            InitializeComponent();
            StatusMessage = message;
            this.bankInfoModel = bankInfoModel;
            DisplayMessageString = ToAndFrom;
            SetData(OpenFor);
        }

        private void SetData(string OpenFor)
        {
            // Positions are read as 0 = segment, 1 = type code, 2 = amount. For example,
            // "X|FW|500" gives segment X, type FW and amount 500. A null string becomes three "-"
            // entries.
            string[] fromAndType = DisplayMessageString == null ? new[] { "-", "-", "-" } : DisplayMessageString.Split('|');
            transactionamtlbl.Text = fromAndType[2] == null ? "-" : fromAndType[2];
            segmentlbl.Text = fromAndType[0] == null ? "-" : fromAndType[0];
            refnolbl.Text = bankInfoModel.BankRefNumber == null ? "-" : bankInfoModel.BankRefNumber;
            // Only the "FundInfo" origin checks for the long success text. Any other origin checks
            // for "Success" and hides both segment labels.
            if (OpenFor.Equals("FundInfo"))
            {
                if (StatusMessage.Equals("Request completed successfully"))
                {
                    // If the type code is none of FW, FT, UL or LN, the message stays as the raw
                    // ToAndFrom string.
                    if (fromAndType[1].Equals("FW"))
                    {
                        DisplayMessageString = string.Format(L10n.Localize("FUND_TRANSACTION_SUCCESS_MSG", ""), fromAndType[2], fromAndType[0]);
                    }
                    else if (fromAndType[1].Equals("FT"))
                    {
                        DisplayMessageString = string.Format(L10n.Localize("FUND_TRANSACTION_SUCCESS_MSG_FOR_FT", ""), fromAndType[2], fromAndType[0]);
                    }
                    else if (fromAndType[1].Equals("UL"))
                    {
                        DisplayMessageString = string.Format(L10n.Localize("FUND_TRANSACTION_SUCCESS_MSG_FOR_UNLIEN", ""), fromAndType[2], fromAndType[0]);
                    }
                    else if (fromAndType[1].Equals("LN"))
                    {
                        DisplayMessageString = string.Format(L10n.Localize("FUND_TRANSACTION_SUCCESS_MSG_FOR_LIEN", ""), fromAndType[2], fromAndType[0]);
                    }
                }
                else
                {
                    DisplayMessageString = StatusMessage;
                }
            }
            else
            {
                SegmentTitlelbl.IsVisible = false;
                segmentlbl.IsVisible = false;
                if (StatusMessage.Equals("Success"))
                {
                    // This format is the only one given all three parts, in the order amount,
                    // segment, type code.
                    DisplayMessageString = string.Format(L10n.Localize("FUND_TRANSACTION_SUCCESS_MSG_FOR_ISFT", ""), fromAndType[2], fromAndType[0], fromAndType[1]);
                }
                else
                {
                    DisplayMessageString = StatusMessage;
                }

            }
            DisplayMessage.Text = DisplayMessageString;
        }

        private void OnDoneClick(object Sender, EventArgs e)
        {
            // Goes back through the shared navigation object.
            MainPage.ProTradeNavigation.BackWidget(this, false);
        }
    }
}
