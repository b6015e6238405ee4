using System;
using Newtonsoft.Json.Linq;

namespace ProTrade
{
    /// <summary>
    /// Funds held back on a bank account for trading: what is available and held, and adding,
    /// changing or deleting a hold. A hold is known to the server by its bank account number.
    /// </summary>
    public class FundTransferRest : IFundTransferService
    {
        private static JObject Request(string bankAccountNumber)
        {
            JObject request = RestReply.UserRequest();
            request.Add(Keys.BankAccountNumber, bankAccountNumber);
            request.Add("id", bankAccountNumber);
            request.Add(Keys.segment, Keys.CASH);
            return request;
        }

        public void FundAmmountDetail(string bankAccountNumber, Action<BankInfoModel, int, string> responseCallback)
        {
            NetworkManager.GetData(ServerUrl.FundAmmountDetail, RestReply.Prepare(Request(bankAccountNumber)), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                BankInfoModel model = new BankInfoModel { AccountNumber = bankAccountNumber };
                if (code == 1)
                {
                    model.AccountBalance = Utility.ParseDouble(data?["amount"]?.ToString());
                    model.AvailableBalance = model.AccountBalance;
                    model.AmountOnHold = Utility.ParseDouble(data?["held"]?.ToString());
                    model.MaxUnlienAMT = model.AmountOnHold;
                }
                responseCallback(model, code, message);
            });
        }

        /// <summary>
        /// A change sends the new total (AddOrReduceAmount), a new hold its amount.
        /// </summary>
        public void FundAddOrModify(FundTransferModel fundModel, Action<FundTransferModel, int, string> responseCallback)
        {
            JObject request = Request(fundModel.BankAcountNumber);
            request.Add(Keys.Amount, fundModel.IsModify ? fundModel.AddOrReduceAmount : fundModel.TransactionAmount.GetValueOrDefault().ToString(System.Globalization.CultureInfo.InvariantCulture));
            request.Add("remark", fundModel.BankRemark);
            Send(ServerUrl.FundAddOrModify, request, fundModel, responseCallback);
        }

        public void FundDeleteHold(FundTransferModel fundModel, Action<FundTransferModel, int, string> responseCallback)
        {
            Send(ServerUrl.FundDeleteHold, Request(fundModel.BankAcountNumber), fundModel, responseCallback);
        }

        private static void Send(string url, JObject request, FundTransferModel fundModel, Action<FundTransferModel, int, string> responseCallback)
        {
            NetworkManager.GetData(url, RestReply.Prepare(request), (o) =>
            {
                int code = RestReply.Read(o, out JToken data, out string message);
                if (code == 1)
                {
                    fundModel.Status = data?["Result"]?.ToString();
                }
                responseCallback(fundModel, code, message);
            });
        }
    }
}
