using System;

namespace ProTrade
{
    public interface IManageFundService
    {
        void FundValidatePayment(string PaymentType, System.Action<bool, int, string> responseCallback);
        void FundAvailableBalance(System.Action<BankInfoModel, int, string> responseCallback);
        void FundTransfer(string BankAccountNumber, string TransactionAmount, string SegmentType, string OpenFor, string productType, System.Action<BankInfoModel, int, string> responseCallback);
        void FundMaxPayout(string SegmentType, System.Action<string, int, string> responseCallback);
        void FundTransferSegmentWise(string SegmentFrom, string SegmentTo, string TransactionAmount, System.Action<int, string> responseCallback);
    }
}
