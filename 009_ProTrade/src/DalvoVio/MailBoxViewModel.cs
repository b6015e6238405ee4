/*
 * View model for the inbox screen. It holds a bindable start and end date, and its command checks
 * the range, shows the activity indicator and asks the mail box service for messages. The service
 * callback is moved onto the main thread. There the indicator is hidden, and then either the list
 * is raised through responseEventHandler or a retry/cancel alert is shown. Retry reruns the
 * request with the current dates.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

/// <summary>
/// Mail box view model.
/// </summary>
/// 
namespace DalvoVio
{
	class MailBoxViewModel : BaseViewModel
	{
	
		public event ResponseEvent responseEventHandler;
		public delegate void ResponseEvent(ObservableCollection<MailBoxModel> data);

		IMailBoxService Mailservice;

		public ICommand GetResponseCommand { private set; get; }

		/// <summary>
		/// Both dates default to today, giving a one-day range.
		/// </summary>
		DateTime _startDate = DateTime.Today;
		public DateTime StartDate
		{
			set
			{
				_startDate = value;
				OnPropertyChanged("StartDate");
			}
			get
			{
				return _startDate;
			}
		}

		DateTime _endDate = DateTime.Today;
		public DateTime EndDate
		{
			set
			{
				_endDate = value;
				OnPropertyChanged("EndDate");   
			}
			get
			{
				return _endDate;
			}
		}

		public MailBoxViewModel()
		{
			GetResponseCommand = new Command(GetMailViewData);
			Mailservice = RestClient.Instance.GetMailBoxService();
		}


		void GetMailViewData()
		{
			// Equal dates pass. Only an end date before the start is rejected, with a toast and no
			// request.
			if (EndDate < StartDate)
			{
                Utility.MakeToast(L10n.Localize("END_DATE_NOT_LESS_START_DATE",""));
				return;
			}
			CustomActivityIndicatorManager.Show();
			// Only the date part is sent, as yyyy-MM-dd.
			var startDate = StartDate.ToString("yyyy-MM-dd");
			var endDate = EndDate.ToString("yyyy-MM-dd");
			Mailservice.MailBoxRequest(startDate, endDate, MailBoxResponse);
		}

		//mail box api response
		void MailBoxResponse(ObservableCollection<MailBoxModel> data, Int32 code, String message)
		{
			Device.BeginInvokeOnMainThread(() => {

				CustomActivityIndicatorManager.Hide();

				// Success depends on the message being exactly "OK", which MailBoxRest sets only
				// after parsing a code-200 reply. The numeric code is not checked.
				if (message.Equals("OK"))
				{
					responseEventHandler?.Invoke(data);
				}
				else
				{
                    CustomAlert customAlert = new CustomAlert();
                    customAlert.ShowAlert(L10n.Localize("ErrorMessage", ""), obj =>{
                        
                        if (obj == CustomAlertButtonType.PositiveButton)
                        {
                            GetMailViewData();
                        }

                    }, L10n.Localize("Alert", ""), L10n.Localize("RETRY", ""), L10n.Localize("Cancel", ""), null, false,false,false);
				}
			});

		}
	}
}
