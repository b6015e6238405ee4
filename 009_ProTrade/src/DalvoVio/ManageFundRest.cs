/*
 * Sends fund-management requests for the logged-in user and account to the server and hands the
 * parsed results to UI callbacks. Each request method builds a JObject of parameters, passes it
 * with the session's "sUserToken" through Crypto.prepareParameters, and calls
 * NetworkManager.GetData with the matching response method as its completion delegate. Each
 * response method reads "status" and "error_message". It treats status 1 as success, but still
 * checks an inner stat flag for "Not_Ok". It turns every failure into code -1 and calls the
 * callback through Device.BeginInvokeOnMainThread.
 */
using System;

using Newtonsoft.Json.Linq;
using Xamarin.Forms.Internals;

namespace DalvoVio
{
    public class ManageFundRest : IManageFundService
    {
        /// <summary>
        /// One instance is created in the constructor and reused to prepare the payload of every
        /// request this class sends.
        /// </summary>
        private Crypto Crypto;
        public ManageFundRest()
        {
            Crypto = new Crypto();
        }

        /// <summary>
        /// Asks the server whether the given payment type is allowed for the current user and
        /// account. The answer arrives asynchronously in FundValidationResponse.
        /// </summary>
        public void FundValidatePayment(string PaymentType, System.Action<bool, int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add(Keys.Userid, RestClient.Instance.LoginParameter.getUserId());
            param.Add(Keys.Accountid, RestClient.Instance.UserParameter.getAccountId());
            param.Add(Keys.PaymentType, PaymentType);
            var data = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.FundValidatePayment, data, delegate (object o) { FundValidationResponse(o, responseCallback); });


        }

        /// <summary>
        /// Reports IsValid true only when status is 1 and data.stat is anything other than
        /// "Not_Ok". On success the message passed on is still the top-level error_message text.
        /// </summary>
        public void FundValidationResponse(object data, System.Action<bool, int, string> responseCallback)
        {
            bool IsValid = false;
            JObject jsonObj = (JObject)data;
            int code = Convert.ToInt32(jsonObj["status"].ToString());
            string message = jsonObj["error_message"].ToString();
            // Any status other than 1 is reported as code -1, so callers only need to tell 1 apart
            // from -1.
            if (code == 1)
            {
                JObject jsonObj1 = (JObject)jsonObj["data"];
                if (jsonObj1["stat"].ToString().Equals("Not_Ok"))
                {
                    IsValid = false;
                }
                else
                {
                    IsValid = true;
                }
            }
            else
            {
                message = jsonObj["error_message"].ToString();
                code = -1;
                IsValid = false;
            }
            // The network completion is handed to the main thread, so the callback can update
            // views directly.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { responseCallback(IsValid, code, message); });
        }

        /// <summary>
        /// Chains two requests. It first loads the user profile, then asks for the balance of the
        /// bank account found there. The profile delegate builds the balance request, so the two
        /// calls always run in that order.
        /// </summary>
        public void FundAvailableBalance(System.Action<BankInfoModel, int, string> responseCallback)
        {
            RestClient.Instance.GetUserDetailService().GetUserProfile(delegate (object data)
            {
                JObject jsonObj = (JObject)data;
                if ((jsonObj?["data"] as JObject)?["bankdetails"]?.GetCount() > 0)
                {
                    // Only the first entry in data.bankdetails is used, even when several bank
                    // accounts are listed.
                    string bankAccNo = jsonObj["data"]["bankdetails"][0]["bankAccountNo"].ToString();
                    JObject param = new JObject();
                    param.Add(Keys.Userid, RestClient.Instance.LoginParameter.getUserId());
                    param.Add(Keys.Accountid, RestClient.Instance.UserParameter.getAccountId());
                    param.Add(Keys.BankAccountNumber, bankAccNo);
                    var data1 = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
                    NetworkManager.GetData(ServerUrl.FundBalance, data1, delegate (object o) { FundBalanceResponse(o, responseCallback); });
                }
                else
                {
                    string message = jsonObj?["error_message"]?.ToString() ?? "";
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { responseCallback(new BankInfoModel(), -1, message); });
                }
            });
        }

        /// <summary>
        /// Fills a BankInfoModel from the balance reply. On any failure the model is still passed
        /// back, with its fields left at their defaults.
        /// </summary>
        public void FundBalanceResponse(object data, System.Action<BankInfoModel, int, string> responseCallback)
        {
            BankInfoModel model = new BankInfoModel();
            JObject jsonObj = (JObject)data;
            int code = Convert.ToInt32(jsonObj["status"].ToString());
            string message = jsonObj["error_message"].ToString();
            if (code == 1)
            {
                // Unlike the validation reply, data here is an array, and only its first element
                // is read.
                JArray jsonObj1 = (JArray)jsonObj["data"];
                JObject jsonObj2 = (JObject)jsonObj1[0];
                // A transport-level success can still carry "Not_Ok" in the element. The message
                // then comes from that element's emsg, and the code becomes -1.
                if (jsonObj2["stat"].ToString().Equals("Not_Ok"))
                {
                    message = jsonObj2["emsg"].ToString();
                    code = -1;
                }
                else
                {
                    model.AvailableBalance = Utility.ParseDouble(jsonObj2["amountOutstanding"].ToString());
                    model.MerchantRefNumber = jsonObj2["merRefNo"].ToString();
                    model.AccountNumber = jsonObj2["bankAccountNo"].ToString();
                }
            }
            else
            {
                message = jsonObj["error_message"].ToString();
                code = -1;
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { responseCallback(model, code, message); });
        }

        /// <summary>
        /// One method serves four operations. All four send the same parameters, and OpenFor only
        /// chooses the endpoint. For example, OpenFor "FW" sends the payload to
        /// ServerUrl.FundWithdraw and "UL" to ServerUrl.FundUnlien.
        /// </summary>
        public void FundTransfer(string BankAccountNumber, string TransactionAmount, string SegmentType, string OpenFor, string productType, System.Action<BankInfoModel, int, string> responseCallback)
        {
            string URL = "";
            JObject param = new JObject();
            param.Add(Keys.Userid, RestClient.Instance.LoginParameter.getUserId());
            param.Add(Keys.Accountid, RestClient.Instance.UserParameter.getAccountId());
            param.Add(Keys.BankAccountNumber, BankAccountNumber);
            param.Add(Keys.TransactionAmount, TransactionAmount);
            // The order source is always the constant "MOB" for requests sent from this class.
            param.Add(Keys.OrderSource, "MOB");
            param.Add(Keys.Segment, SegmentType);
            // Product goes under the literal key "product" rather than a Keys constant.
            param.Add("product", productType);
            if (OpenFor.Equals("LN"))
            {
                URL = ServerUrl.FundLien;
            }
            else if (OpenFor.Equals("FW"))
            {
                URL = ServerUrl.FundWithdraw;
            }
            else if (OpenFor.Equals("FT"))
            {
                URL = ServerUrl.FundTransfer;
            }
            else if (OpenFor.Equals("UL"))
            {
                URL = ServerUrl.FundUnlien;
            }


            var data = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(URL, data, delegate (object o) { FundTransferResponse(o, responseCallback); });
        }

        /// <summary>
        /// Shared response handler for lien, withdraw, transfer and unlien replies. It reads the
        /// first element of the data array.
        /// </summary>
        public void FundTransferResponse(object data, System.Action<BankInfoModel, int, string> responseCallback)
        {
            JObject jsonObj = (JObject)data;
            BankInfoModel model = new BankInfoModel();
            int code = Convert.ToInt32(jsonObj["status"].ToString());
            string message = jsonObj["error_message"].ToString();
            if (code == 1)
            {

                JArray jsonObj1 = (JArray)jsonObj["data"];
                JObject jsonObj2 = (JObject)jsonObj1[0];
                if (jsonObj2["stat"].ToString().Equals("Not_Ok"))
                {
                    message = jsonObj2["emsg"].ToString();
                    code = -1;
                }
                else
                {
                    // txnAmt is optional. When it is absent, TransactionAmount keeps the model's
                    // default value.
                    if (jsonObj2["txnAmt"] != null)
                    {
                        model.TransactionAmount = Utility.ParseDouble(jsonObj2["txnAmt"].ToString());
                    }

                    model.MerchantRefNumber = jsonObj2["merRefNo"].ToString();
                    model.BankRefNumber = jsonObj2["bankRefNo"].ToString();
                    // On success the callback message is replaced by the server's comments field
                    // instead of error_message.
                    message = jsonObj2["comments"].ToString();
                }
            }
            else
            {
                message = jsonObj["error_message"].ToString();
                code = -1;
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { responseCallback(model, code, message); });
        }

        /// <summary>
        /// Requests the maximum payout amount with calcType "DIRECT".
        /// </summary>
        public void FundMaxPayout(string SegmentType, System.Action<string, int, string> responseCallback)
        {
            JObject param = new JObject();
            param.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            param.Add(Keys.Acid, RestClient.Instance.UserParameter.getAccountId());
            // "MTF" is sent as a product with an empty segment, and any other value is sent as a
            // segment with an empty product. For example, "MTF" gives segment "" and product
            // "MTF", while "X" gives product "" and segment "X".
            if (SegmentType.Equals("MTF"))
            {
                param.Add("segment", "");
                param.Add("product", "MTF");
            }
            else
            {
                param.Add("product", "");
                param.Add("segment", SegmentType);
            }
            param.Add("calcType", "DIRECT");
            var data = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.MaxPayout, data, delegate (object o) { FundMaxPayoutResponse(o, responseCallback); });
        }

        /// <summary>
        /// Returns the payout as the raw string from the server, or an empty string on failure.
        /// </summary>
        public void FundMaxPayoutResponse(object data, System.Action<string, int, string> responseCallback)
        {
            string MaxPayoutString = "";
            JObject jsonObj = (JObject)data;
            int code = Convert.ToInt32(jsonObj["status"].ToString());
            string message = jsonObj["error_message"].ToString();
            // data is read before the status check, because the failure branch also takes its
            // message from data.emsg rather than from error_message.
            JObject jsonObj1 = (JObject)jsonObj["data"];
            if (code == 1)
            {
                MaxPayoutString = jsonObj1["maxpayoutamount"].ToString();
                
            }
            else
            {
                message = jsonObj1["emsg"].ToString();
                code = -1;
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { responseCallback(MaxPayoutString, code, message); });
        }

        /// <summary>
        /// Moves an amount from one trading segment to another. "MTF" on either side is mapped on
        /// its own to a product.
        /// </summary>
        public void FundTransferSegmentWise(string SegmentFrom, string SegmentTo, string TransactionAmount, System.Action<int, string> responseCallback)
        {
            string ProductFrom = "";
            string ProductTo = "";
            JObject param = new JObject();
            // The account id goes under the lower-cased form of Keys.AcctId. The other requests
            // use Keys.Accountid or Keys.Acid.
            param.Add(Keys.AcctId.ToLower(), RestClient.Instance.UserParameter.getAccountId());
            param.Add(Keys.Amount, TransactionAmount);
            param.Add(Keys.UserID, RestClient.Instance.LoginParameter.getUserId());
            // For example, SegmentFrom "MTF" and SegmentTo "X" send SegmentFrom "", ProductFrom
            // "MTF", SegmentTo "X" and ProductTo "".
            if (SegmentFrom.Equals("MTF"))
            {
                ProductFrom = "MTF";
                SegmentFrom = "";
            }
            if (SegmentTo.Equals("MTF"))
            {
                ProductTo = "MTF";
                SegmentTo = "";
            }
            param.Add(Keys.SegmentFrom, SegmentFrom);
            param.Add(Keys.SegmentTo, SegmentTo);
            param.Add(Keys.ProductFrom, ProductFrom);
            param.Add(Keys.ProductTo, ProductTo);


            var data = Crypto.prepareParameters(param.ToString(), RestClient.Instance.LoginParameter.GetLoginParameter("sUserToken").ToString());
            NetworkManager.GetData(ServerUrl.SegmentWiseFundTransfer, data, delegate (object o) { FundTransferSegmentWiseResponse(o, responseCallback); });
        }

        /// <summary>
        /// This reply uses capitalised keys "Stat" and "Status", and the stat check ignores case.
        /// The message comes from Status on both success and "Not_Ok", and only the code tells the
        /// two apart.
        /// </summary>
        public void FundTransferSegmentWiseResponse(object data, System.Action<int, string> responseCallback)
        {
            JObject jsonObj = (JObject)data;
            int code = Convert.ToInt32(jsonObj["status"].ToString());
            string message = jsonObj["error_message"].ToString();
            if (code == 1)
            {
                JObject jsonObj1 = (JObject)jsonObj["data"];

                if (jsonObj1["Stat"].ToString().Equals("Not_Ok", StringComparison.CurrentCultureIgnoreCase))
                {
                    message = jsonObj1["Status"].ToString();
                    code = -1;
                }
                else
                {
                    message = jsonObj1["Status"].ToString();

                }
            }
            else
            {
                message = jsonObj["error_message"].ToString();
                code = -1;
            }
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { responseCallback(code, message); });
        }
    }
}
