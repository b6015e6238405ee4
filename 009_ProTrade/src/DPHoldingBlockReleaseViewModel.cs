/*
 * Drives the screen that blocks or releases depository holdings for one segment. The status string
 * given to the constructor fixes the mode for the object's whole life. Choosing a segment first
 * asks the admin service whether that operation is under maintenance, and the reply sets
 * IsSubmitAllowed. Submitting checks the typed quantity against FreeQty and then calls the
 * holdings service. The response handlers hide the spinner, then either toast success and pop to
 * home or offer a retry that reruns submit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    public class DPHoldingBlockReleaseViewModel : BaseViewModel
    {
        private IDPHoldingsService holdingService;
        private string status;
        private string symbolText;
        private string segmentName;
        private string dpId;
        private string isin;
        /// <summary>
        /// Nullable; when it is null the submit comparison is false, so any entered quantity goes
        /// to the over-limit alert.
        /// </summary>
        private int? freeQty;
        /// <summary>
        /// The entered quantity is kept as text and sent to the service unchanged; it is parsed
        /// only for the free-quantity check.
        /// </summary>
        private string filledQty;
        private string totalQty;
        private bool isSubmitAllowed;
        /// <summary>
        /// Set by UnderMaintenance and read in UnderMaintenanceResponse. When true, a
        /// not-under-maintenance reply starts the block or release at once instead of only enabling
        /// submit, and the flag is cleared in that branch.
        /// </summary>
        private bool IsCalledFromSubmit;
        public ICommand OnSubmitClickedCommand { private set; get; }
        public ICommand OnCancelBtnClicked { private set; get; }
        public ICommand OnSegmentSelectCommand { private set; get; }

        public string FilledQty
        {

            set
            {
                filledQty = value;
                OnPropertyChanged("FilledQty");
            }
            get
            {
                return filledQty;
            }
        }

        public int? FreeQty
        {

            set
            {
                freeQty = value;
                OnPropertyChanged("FreeQty");
            }
            get
            {
                return freeQty;
            }
        }

        public string SymbolText
        {
            set
            {
                symbolText = value;
                OnPropertyChanged("SymbolText");
            }
            get
            {
                return symbolText;
            }
        }

        public string Segmentname
        {
            set
            {
                segmentName = value;
                OnPropertyChanged("Segmentname");
            }
            get
            {
                return segmentName;
            }
        }
        public string DPid
        {
            set
            {
                dpId = value;
                OnPropertyChanged("DPid");
            }
            get
            {
                return dpId;
            }
        }

        public string Isin
        {
            set
            {
                isin = value;
                OnPropertyChanged("Isin");
            }
            get
            {
                return isin;
            }
        }

        public string TotalQty
        {
            set
            {
                totalQty = value;
                OnPropertyChanged("TotalQty");
            }
            get
            {
                return totalQty;
            }
        }

        /// <summary>
        /// Set only by UnderMaintenanceResponse: false when the segment is under maintenance, true
        /// when it is not. A failed check leaves it unchanged.
        /// </summary>
        public bool IsSubmitAllowed
        {
            set
            {
                isSubmitAllowed = value;
                OnPropertyChanged("IsSubmitAllowed");
            }
            get
            {
                return isSubmitAllowed;
            }
        }

        /// <summary>
        /// Only the exact text "Block DPHolding" selects block, in both UnderMaintenance and
        /// ProcessForDOHoldingsBlockOrRelease; any other value is treated as release.
        /// </summary>
        public DPHoldingBlockReleaseViewModel(string status)
        {
            this.status = status;
            holdingService = RestClient.Instance.GetDPHoldingService();
            OnSubmitClickedCommand = new Command(OnSubmitClickedCommandProcess);
            OnCancelBtnClicked = new Command(OnCancelBtnClickedProcess);
            OnSegmentSelectCommand = new Command(OnSegmentSelectCommandProcess);
        }

        private async void OnCancelBtnClickedProcess(object obj)
        {
            await MainPage.ProTradeNavigation.PopToHomePage();
        }

        private void OnSubmitClickedCommandProcess()
        {
            // Empty text and quantities that do not parse to a positive number are caught here;
            // any other text goes on to the comparison.
            if (string.IsNullOrWhiteSpace(FilledQty) || Utility.ParseInt(FilledQty) <= 0)
            {
                Utility.MakeToast(L10n.Localize("PLEASE_ENTER_VALID_QUANTITY", Constants.ERROR_MESSAGE));
            }
            else if (Utility.ParseInt(FilledQty) <= FreeQty)
            {
                ProcessForDOHoldingsBlockOrRelease();
            }
            else
            {
                // The alert is built on the main thread and its callback does nothing, so the user
                // stays on the screen to edit the quantity.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlert customAlert = new CustomAlert();
                    string notBeGreater = L10n.Localize("NOTBEGREATER", "value can't be greater than free Qty or blocked Qty");
                    string ALERT = L10n.Localize("Alert", "Alert");
                    string OK = L10n.Localize("OK", "OK");
                    customAlert.ShowAlert(notBeGreater, (obj) =>
                    {
                        return;
                    }, ALERT, OK, null, null, false, false, false);
                    return;
                });
            }
        }

        /// <summary>
        /// Callback for both block calls. Code 1 means success: toast and return to home. Any other
        /// code shows message in an alert whose Try Again reruns OnSubmitClickedCommandProcess, so
        /// the quantity is validated again before resubmitting.
        /// </summary>
        private async void BlockDpHoldingResponse(int code, string message)
        {
            // The spinner shown in ProcessForDOHoldingsBlockOrRelease is hidden through the main
            // thread before either outcome is handled.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });
            if (code == 1)
            {
                string ITEMBLOCKED = L10n.Localize("ITEMBLOCKED", "Item blocked successfully");
                Utility.MakeToast(ITEMBLOCKED);
                await MainPage.ProTradeNavigation.PopToHomePage();
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlert customAlert = new CustomAlert();
                    string ERROR = L10n.Localize("Error", "Error");
                    string TRY_AGAIN = L10n.Localize("TRY_AGAIN", "Try Again");
                    string Cancel = L10n.Localize("Cancel", "Cancel"); customAlert.ShowAlert(message, (obj) =>
                    {
                        if (((CustomAlertButtonType)obj).Equals(CustomAlertButtonType.PositiveButton) && ((CustomAlertButtonType)obj).Equals(CustomAlertButtonType.PositiveButton))
                        {
                            OnSubmitClickedCommandProcess();
                        }
                        return;
                    }, ERROR, TRY_AGAIN, Cancel, null, false, false, false);
                    return;
                });
            }
        }


        /// <summary>
        /// Callback for both release calls; unlike block, success also needs message to equal "OK"
        /// exactly.
        /// </summary>
        private async void ReleaseHoldingResponse(int code, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide();
            });
            if (code == 1)
            {
                if (message.Equals("OK"))
                {
                    string ITEMRELEASED = L10n.Localize("ITEMRELEASED", "Item released successfully");
                    Utility.MakeToast(ITEMRELEASED);
                    await MainPage.ProTradeNavigation.PopToHomePage();
                }
                else
                {
                    // Code 1 with any other message only toasts it and keeps the screen open, with
                    // no retry offered.
                    Utility.MakeToast(message);
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    CustomAlert customAlert = new CustomAlert();
                    string ERROR = L10n.Localize("Error", "Error");
                    string TRY_AGAIN = L10n.Localize("TRY_AGAIN", "Try Again");
                    string Cancel = L10n.Localize("Cancel", "Cancel"); customAlert.ShowAlert(message, (obj) =>
                    {
                        if (((CustomAlertButtonType)obj).Equals(CustomAlertButtonType.PositiveButton) && ((CustomAlertButtonType)obj).Equals(CustomAlertButtonType.PositiveButton))
                        {
                            OnSubmitClickedCommandProcess();
                        }
                        return;
                    }, ERROR, TRY_AGAIN, Cancel, null, false, false, false);
                    return;
                });
            }

        }

        /// <summary>
        /// Selecting a segment checks maintenance without the submit flag, so the reply only
        /// toggles IsSubmitAllowed.
        /// </summary>
        private void OnSegmentSelectCommandProcess()
        {
            UnderMaintenance();
        }
        private void UnderMaintenance(bool isCalledFromSubmit = false)
        {
            IsCalledFromSubmit = isCalledFromSubmit;
            CustomActivityIndicatorManager.Show();
            // Maps the mode to the operation name the admin service checks, for example "Block
            // DPHolding" gives "DP Block".
            string apiType = status.Equals("Block DPHolding") ? "DP Block" : "DP Release";
            RestClient.Instance.GetAdminUtilService().IsUnderMaintenance(apiType, Segmentname, "", UnderMaintenanceResponse);

        }

        public void UnderMaintenanceResponse(Dictionary<string, string> dictionary, int code, string message)
        {
            // The spinner from UnderMaintenance is hidden before any branch runs, including the
            // failure branch.
            CustomActivityIndicatorManager.Hide();
            if (code == 1)
            {
                // Only the exact string "true" counts as under maintenance; a missing key or any
                // other value is treated as available. The "message" entry is then read by
                // indexer, so it must be present.
                if (dictionary.ContainsKey("IsUnderMaintenance") && dictionary["IsUnderMaintenance"].Equals("true"))
                {
                    Utility.MakeToast(dictionary["message"]);
                    IsSubmitAllowed = false;
                    return;
                }
                else
                {
                    if (IsCalledFromSubmit)
                    {
                        IsCalledFromSubmit = false;
                        ProcessForDOHoldingsBlockOrRelease();
                        return;
                    }
                    IsSubmitAllowed = true;
                }
            }
            else
            {
                // A code other than 1 leaves IsSubmitAllowed and IsCalledFromSubmit as they were.
                Utility.MakeToast(L10n.Localize("SOMETHING_WENT_WRONG", Constants.ERROR_MESSAGE));
            }
        }

        /// <summary>
        /// Shows the spinner that the response handlers later hide, then routes the call by mode
        /// and segment.
        /// </summary>
        private void ProcessForDOHoldingsBlockOrRelease()
        {
            CustomActivityIndicatorManager.Show();
            if (status == "Block DPHolding")
            {
                // MTF uses the offline calls, which take only the DP id and quantity; other
                // segments also send the segment name and ISIN.
                if (Segmentname == "MTF")
                {
                    holdingService.BlockOfflineDPHoldings(DPid, FilledQty, BlockDpHoldingResponse);
                }
                else
                {
                    holdingService.BlockDPHoldings(DPid, Segmentname, FilledQty, Isin, BlockDpHoldingResponse);
                }
            }
            else
            {
                if (Segmentname == "MTF")
                {
                    holdingService.ReleaseOfflineDPHoldings(DPid, FilledQty, ReleaseHoldingResponse);
                }
                else
                {
                    holdingService.ReleaseDPHoldings(DPid, Segmentname, FilledQty, Isin, ReleaseHoldingResponse);
                }
            }
        }
    }
}
