/*
 * Fetches daily institutional investor flow figures from the third-party feed, with one request
 * for the FII series and one for the DII series, and turns each reply into FiiDiiModel rows. Each
 * public Get method passes the raw reply to its private parser. The parser checks the status,
 * rebuilds its own list and calls the caller's callback with the list, a code (1 on success, -1
 * otherwise) and a message. Each list lives as long as the instance, so every callback receives
 * the same collection, cleared and refilled.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ProTrade
{
    public class TRKDFiiDiiImplementation : IFiiDiiService
    {
        /// <summary>
        /// Kept across calls so bound views keep seeing one collection; it is cleared only when a
        /// reply carries at least one row.
        /// </summary>
        ObservableCollection<FiiDiiModel> fiList;
        ObservableCollection<FiiDiiModel> diList;
        public TRKDFiiDiiImplementation()
        {
            fiList = new ObservableCollection<FiiDiiModel>();
            diList = new ObservableCollection<FiiDiiModel>();
        }

        public void GetFiiData(Action<ObservableCollection<FiiDiiModel>, int, string> responseCallBack)
        {
            NetworkManager.GetDataThirdParty(ServerUrl.GET_FII, "", (object o) =>
            {
                Firesponse(o, responseCallBack);
            });
        }
        void Firesponse(object FiObj, Action<ObservableCollection<FiiDiiModel>, int, string> responseCallback)
        {
            JObject response = (JObject)FiObj;
            string strMessage = response["status"].ToString();
            // Only the exact, case-sensitive status SUCCESS is parsed; anything else returns the
            // list unchanged with code -1 and "Server Error".
            if (strMessage.Equals("SUCCESS"))
            {
                JArray data = (JArray)response["data"];
                // An empty data array skips the clear, so the callback still reports SUCCESS but
                // carries the previous reply's rows (an empty list on the first call).
                if (data.Count > 0)
                {
                    fiList.Clear();
                    FiiDiiModel model;
                    for (int i = 0; i < data.Count; i++)
                    {
                        // The feed sends a numeric day-month-year date, so "27-03-2012" becomes
                        // date "27-Mar-2012" and graphdate "27 Mar". The month abbreviation comes
                        // from the current culture because ToString gets no provider, and a date
                        // in any other layout makes ParseExact throw.
                        DateTime fromDate = DateTime.ParseExact(data[i]["date"].ToString(), "dd-MM-yyyy", CultureInfo.InvariantCulture);
                        string fomattedDate = fromDate.ToString("dd-MMM-yyyy"); //27-Mar-2012
                        string graphDate = fromDate.ToString("dd MMM");
                        model = new FiiDiiModel();
                        model.graphdate = graphDate;
                        model.date = fomattedDate;
                        // Each row must carry all six numeric fields, because the explicit double
                        // cast throws on a missing or null token.
                        model.eqGrossPurchase = (double)data[i]["EQGrossPurchase"];
                        model.eqGrossSales = (double)data[i]["EQGrossSales"];
                        model.EqNetpurchaseSales = (double)data[i]["EQNetPurchaseSales"];
                        model.debtGrossPurchase = (double)data[i]["DebtGrossPurchase"];
                        model.debtGrossSales = (double)data[i]["DebtGrossSales"];
                        model.DebtNetpurchaseSales = (double)data[i]["DebtNetPurchaseSales"];
                        fiList.Add(model);
                    }
                }
                responseCallback(fiList, 1, "SUCCESS");
            }
            else
                responseCallback(fiList, -1, "Server Error");
        }

        public void GetDiiData(Action<ObservableCollection<FiiDiiModel>,  int, string> responseCallBack)
        {
            NetworkManager.GetDataThirdParty(ServerUrl.GET_DII, "", (object o) =>
            {
                DiResponse(o, responseCallBack);
            });
        }

        /// <summary>
        /// Works like Firesponse for the DII series but fills diList, and it parses the date with
        /// the invariant culture.
        /// </summary>
        void DiResponse(object DiObj, Action<ObservableCollection<FiiDiiModel>, int, string> responseCallback)
        {
            JObject response = (JObject)DiObj;
            string strMessage = response["status"].ToString();
            if (strMessage.Equals("SUCCESS"))
            {
                JArray data = (JArray)response["data"];
                if (data.Count > 0)
                {
                    diList.Clear();
                    FiiDiiModel model;
                    for (int i = 0; i < data.Count; i++)
                    {
                        DateTime fromDate = DateTime.ParseExact(data[i]["date"].ToString(), "dd-MM-yyyy", CultureInfo.InvariantCulture);
                        string fomattedDate = fromDate.ToString("dd-MMM-yyyy"); //27-Mar-2012
                        string graphDate = fromDate.ToString("dd MMM");
                        model = new FiiDiiModel();
                        model.date = fomattedDate;
                        model.graphdate = graphDate;
                        model.eqGrossPurchase = (double)data[i]["EQGrossPurchase"];
                        model.eqGrossSales = (double)data[i]["EQGrossSales"];
                        model.EqNetpurchaseSales = (double)data[i]["EQNetPurchaseSales"];
                        model.debtGrossPurchase = (double)data[i]["DebtGrossPurchase"];
                        model.debtGrossSales = (double)data[i]["DebtGrossSales"];
                        model.DebtNetpurchaseSales = (double)data[i]["DebtNetPurchaseSales"];
                        diList.Add(model);
                    }
                }
                responseCallback(diList, 1, "SUCCESS");
            }
            else
                responseCallback(diList, -1, "Server Error");
        }


    }
}
