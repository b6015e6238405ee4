/*
 * Requests a company's annual income statement, balance sheet and cash flow figures and fills
 * three table views with them. loadData posts the scrip's token and exchange segment.
 * FinanceResponse handles the reply on the main thread: it hides each view's activity indicator,
 * then loads rows or shows a no-data view. Each row in the reply is a JSON array whose first item
 * is the row label and whose next three items are yearly values. add turns each such array into a
 * FinTableModel, formatting numbers through getFormattedString except for header rows such as
 * Fiscal Period.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public class FTDatamanager
    {
        /// <summary>
        /// The caller must set these three views before a response arrives, because FinanceResponse
        /// dereferences them without a null check.
        /// </summary>
        public FinancialTableMobileView incomeStatement;
        public FinancialTableMobileView balanceSheet;
        public FinancialTableMobileView cashFlow;
        /// <summary>
        /// Message passed to every DataUnavailableView created here.
        /// </summary>
        public string value = "No Data Available";

        /// <summary>
        /// One row collection per statement; they live as long as this instance and are only ever
        /// appended to, never cleared.
        /// </summary>
        private ObservableCollection<FinTableModel> incList = new ObservableCollection<FinTableModel>();
        private ObservableCollection<FinTableModel> balList = new ObservableCollection<FinTableModel>();
        private ObservableCollection<FinTableModel> casList = new ObservableCollection<FinTableModel>();

        public FTDatamanager()
        {
        }

        /// <summary>
        /// Returns as soon as the request is sent; the result arrives later through
        /// FinanceResponse.
        /// </summary>
        public void loadData(ScripModel scripModel)
        {
            Dictionary<string, Object> param = new Dictionary<string, Object>();
            param[Keys.ScripToken] = scripModel.Token;
            param["exchange"] = scripModel.ExchangeSegment;
            param["type"] = "omnisys";

            NetworkManager.ProNorriVanPostRequest(ServerUrl.INST_COMP_FIN_STAT_REPORT_URL, param, FinanceResponse);
        }

        private void FinanceResponse(Object obj)
        {
            // The reply is cast straight to JObject, and status is read here, before the UI work
            // is queued to the main thread.
            JObject objectData = (JObject)obj;
            string status = objectData["status"].ToString();

            Device.BeginInvokeOnMainThread(
                () =>
                {
                    // Indicators are hidden in every branch, including a non-SUCCESS status with
                    // data present, which otherwise leaves the views unchanged.
                    incomeStatement.getActivityIndicator().IsVisible = false;
                    balanceSheet.getActivityIndicator().IsVisible = false;
                    cashFlow.getActivityIndicator().IsVisible = false;

                    // A missing data node marks all three statements unavailable, whatever the
                    // status.
                    if (objectData["data"] == null)
                    {
                        incomeStatement.Content = new DataUnavailableView(value, "Income Statement", false);
                        balanceSheet.Content = new DataUnavailableView(value, "Balance Sheet", false);
                        cashFlow.Content = new DataUnavailableView(value, "Cash Flows", false);
                    }
                    else if (status.Equals("SUCCESS"))
                    {
                        // Each Annual node is an array of row arrays; if one is absent, only that
                        // statement switches to its no-data view.
                        var INCOMEANNUAL_MOB = objectData["data"]["INC"]?["Annual"];
                        var BALANCEANNUAL_MOB = objectData["data"]["BAL"]?["Annual"];
                        var CASHANNUAL_MOB = objectData["data"]["CAS"]?["Annual"];

                        if (INCOMEANNUAL_MOB != null)
                        {
                            for (int i = 0; i < INCOMEANNUAL_MOB.Count(); i++)
                            {
                                add((JArray)INCOMEANNUAL_MOB[i], incList);
                            }
                            incomeStatement.loadData(incList);
                        }
                        else
                        {
                            incomeStatement.Content = new DataUnavailableView(value, "Income Statement", false);
                        }

                        if (BALANCEANNUAL_MOB != null)
                        {
                            for (int i = 0; i < BALANCEANNUAL_MOB.Count(); i++)
                            {
                                add((JArray)BALANCEANNUAL_MOB[i], balList);
                            }
                            balanceSheet.loadData(balList);
                        }
                        else
                        {
                            balanceSheet.Content = new DataUnavailableView(value, "Balance Sheet", false);
                        }

                        if (CASHANNUAL_MOB != null)
                        {
                            for (int i = 0; i < CASHANNUAL_MOB.Count(); i++)
                            {
                                add((JArray)CASHANNUAL_MOB[i], casList);
                            }
                            cashFlow.loadData(casList);
                        }
                        else
                        {
                            cashFlow.Content = new DataUnavailableView(value, "Cash Flows", false);
                        }
                    }
                });
        }

        private void add(JArray arr, ObservableCollection<FinTableModel> list)
        {
            // Item 0 is the row label and decides whether the values get formatted.
            string finName = arr[0].ToString();

            // Descriptive header rows keep their values exactly as sent.
            if (finName.Equals("Fiscal Period") || finName.Equals("Period End Date") || finName.Equals("Reporting Currency") || finName.Equals("Period Length") || finName.Equals("Source"))
            {
                var model = new FinTableModel();
                model.name = finName;
                // Only items 1 to 3 fill year1 to year3; extra items are ignored, and a shorter
                // array leaves the later years unset.
                for (int j = 1; j < arr.Count; j++)
                {
                    switch (j)
                    {
                        case 1:
                            model.year1 = arr[1].ToString();
                            break;
                        case 2:
                            model.year2 = arr[2].ToString();
                            break;
                        case 3:
                            model.year3 = arr[3].ToString();
                            break;
                    }
                }
                list.Add(model);
            }
            else
            {
                // All other rows pass each value through getFormattedString.
                var model = new FinTableModel();
                model.name = finName;
                for (int j = 1; j < arr.Count; j++)
                {
                    switch (j)
                    {
                        case 1:
                            model.year1 = getFormattedString(arr[1].ToString());
                            break;
                        case 2:
                            model.year2 = getFormattedString(arr[2].ToString());
                            break;
                        case 3:
                            model.year3 = getFormattedString(arr[3].ToString());
                            break;
                    }
                }
                list.Add(model);
            }
        }

        private string getFormattedString(string valueStr)
        {
            // This exact string is shown as a dash.
            if (valueStr.Equals("-99,999.99"))
            {
                return "-";
            }
            else
            {
                try
                {
                    // Parsing follows the current culture. For example, "1234.5" becomes
                    // "1,234.5000" under a culture with comma grouping and a dot decimal, because
                    // the format always shows four decimals.
                    double value = double.Parse(valueStr);
                    string income = string.Format("{0:#,0.0000}", value);
                    return income;
                }
                catch
                {
                    // Text that does not parse as a number is returned unchanged.
                    return valueStr;
                }
            }
        }
    }
}
