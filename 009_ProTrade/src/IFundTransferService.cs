using System;

namespace ProTrade
{
    public interface IFundTransferService
    {
        void FundAmmountDetail(string bankAccountNumber, Action<BankInfoModel, int, string> responseCallback);
        void FundAddOrModify(FundTransferModel fundModel, Action<FundTransferModel, int, string> responseCallback);
        void FundDeleteHold(FundTransferModel fundModel, Action<FundTransferModel, int, string> responseCallback);
    }
}
