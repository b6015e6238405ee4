using System.Collections.ObjectModel;
using System;

namespace ProTrade
{
    public interface IBackOfficeService
    {
        void GetFinStatement(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter, int? tnIncludemargin, int? tnEconfirmation, Action<int, string, ObservableCollection<BOFinStatementModel>> responseCallback);
        void GetGlobalTransaction(string tcFinYear, string tcStartdate, string tcEnddate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct, Action<int, string, ObservableCollection<BOGlobalTransactionModel>> responseCallback);
        void GetCapitalGainStatement(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct, Action<int, string, ObservableCollection<BOCapitalGainModel>> responseCallback);
        void GetGlobalDeliveryExpiryExpired(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct, Action<int, string, ObservableCollection<BOGlobalDeliveryModel>> responseCallback);
        void GetDematDetails(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string SelectedType, string tcExchange, string tcClientcode, string tcProduct, string tcFirmfilter, Action<int, string, ObservableCollection<BODematDetailModel>> responseCallback);
        void GetBillEntireYear(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcExchange, string tcbookType, string tcFirmfilter, Action<int, string, ObservableCollection<BOYearBillModel>> responseCallback);
        void GetDigitalContract(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string p_FirmNumber, int? Product, string tcExchange, Action<int, string, ObservableCollection<BODigiContractModel>> responseCallback);
        void GetProfitAndLoss(string tcFinYear, string tcStartdate, string tcEnddate, string tcMarketdate, string tcExchange, string tcBooktype, string tcClientcode, string tcFirmfilter, string tcProduct, string reporttype, Action<int, string, ObservableCollection<BOProfitLossModel>> responseCallback);
        void GetForm10Db(string tcFinYear, string tcClientcode, string tcStartdate, string tcEnddate, string tcFirmfilter, Action<int, string, ObservableCollection<BOForm10Model>> responseCallback);
    }
}
