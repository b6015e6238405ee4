/*
 * Shows rows of FinTableModel in a table whose cells are FinancialTableCellView, set up once at
 * construction and added to listViewlayout; callers push rows with loadData and reach actIndicator
 * through getActivityIndicator.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class FinancialTableMobileView : WidgetView
    {

        private HSTableView<FinTableModel, FinancialTableCellView> hsTableView;

        public FinancialTableMobileView()
        {
            // Must run before SetHSTable, because it creates listViewlayout, which the table is
            // added to.
            InitializeComponent();

            SetHSTable();
        }

        private void SetHSTable()
        {
            hsTableView = new HSTableView<FinTableModel, FinancialTableCellView>(ListViewCachingStrategy.RecycleElement);
            hsTableView.SetSeparatorVisibility(SeparatorVisibility.None);
            hsTableView.VerticalOptions = LayoutOptions.FillAndExpand;
            hsTableView.SetSeparatorColor((Color)Application.Current.Resources["FinTabDividerColor"]);
            hsTableView.SetBackGroundColor(Color.Transparent);
            // Lets each row take the height its cell content needs.
            hsTableView.SetHasUnevenRows(true);
            hsTableView.SetRetryButtonText("Try Again");
            hsTableView.SetNoDataLabelText("No Data");
            hsTableView.SetNoDataLabelStyle((Style)Application.Current.Resources["HST_NoDataLabelStyle"]);
            listViewlayout.Children.Add(hsTableView);
        }

        public void loadData(ObservableCollection<FinTableModel> listData)
        {
            // hsTableView is always set by the constructor, so this only forwards the collection.
            hsTableView.LoadData(listData);
        }

        public ActivityIndicator getActivityIndicator()
        {
            return actIndicator;
        }

    }
}
