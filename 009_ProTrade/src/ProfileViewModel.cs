using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace ProTrade
{
    /// <summary>
    /// The profile screen's segments: the account details, read from the server, and the user's
    /// queries, which the screen shows itself.
    /// </summary>
    public class ProfileViewModel : BaseViewModel
    {
        public delegate void LoadDataEvent(ProfileModel profileModel, List<HSTableCellConfigModel> HSConfigModelList, bool IsQueryTabSelected);

        public event LoadDataEvent LoadDataHandler;

        private const int QuerySegment = 1;
        private int selectedSegment;

        public ProfileViewModel()
        {
            GetDataCommand = new Command(() => SegmentValueChanged(selectedSegment));
        }

        public string[] profileSegmantArray { get; } = { L10n.Localize("PROFILE", ""), L10n.Localize("MY_QUERY", "") };

        public ICommand GetDataCommand { get; }

        public void SegmentValueChanged(int segment)
        {
            selectedSegment = segment;
            if (segment == QuerySegment)
            {
                LoadDataHandler?.Invoke(null, null, true);
                return;
            }
            CustomActivityIndicatorManager.Show();
            RestClient.Instance.GetUserDetailService().GetUserProfile((ProfileModel profile, int code, string message) =>
            {
                CustomActivityIndicatorManager.Hide();
                if (code != 1)
                {
                    Utility.MakeToast(message);
                    return;
                }
                LoadDataHandler?.Invoke(profile, Rows(), false);
            });
        }

        private static List<HSTableCellConfigModel> Rows()
        {
            List<HSTableCellConfigModel> rows = new List<HSTableCellConfigModel>();
            foreach (string[] row in new[]
            {
                new[] { "Account ID", "AccountId" }, new[] { "Name", "AccountName" }, new[] { "Mobile", "Mobile" }, new[] { "Email", "Email" },
                new[] { "PAN", "Pan" }, new[] { "DP Account", "DpAccountNumber" }, new[] { "Exchanges", "ExchangesEnabled" },
                new[] { "Broker", "BrokerName" }, new[] { "Branch", "BranchId" }
            })
            {
                rows.Add(new HSTableCellConfigModel { Title = row[0], PropertyName = row[1] });
            }
            return rows;
        }
    }
}
