/*
 * Shows a holdings widget made of a segment selector and a table. The constructor builds the view
 * model and layout, binds them and starts on the CASH segment. Changing the segment sets the
 * header and asks the view model for that segment's data. onAppearing requests data for the
 * segment held in SegmentType and subscribes LoadListData to GetListDataHandler. LoadListData then
 * fills the table and hides the activity indicator.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
namespace ProTrade
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SCSIHoldingView : WidgetView
    {
        /// <summary>
        /// Holds the segment last requested, so each onAppearing fetches that same segment again.
        /// </summary>
        string SegmentType;
        SCSIHoldingViewModel ViewModel;
        SCSIHoldingViewLayout ViewLayout;
        public SCSIHoldingView()
        {
            InitializeComponent();
            ViewModel = new SCSIHoldingViewModel();
            ViewLayout = new SCSIHoldingViewLayout();
            BindingContext = ViewModel;
            MainLayout.Children.Add(ViewLayout);
            // Passing true builds the header used for CASH, the starting segment set just below.
            ViewLayout.SetupHeader(true);
            PrepareSegment();
            SegmentType = "CASH";
        }

        void PrepareSegment()
        {
            segmentLayout.AddSegments(ViewModel.GetSegmentList());
            // The index argument is ignored, and SegmentValueChanged reads
            // segmentLayout.SelectedSegment instead.
            segmentLayout.SelectedSegmentChanged += (senderObj, segmentIndex) => { SegmentValueChanged(); };
            segmentLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        void SegmentValueChanged()
        {
            CustomActivityIndicatorManager.Show();
            // The index maps into the same list that PrepareSegment added, so the list order must
            // match the segment order. A value outside the four cases reaches default and fetches
            // nothing.
            var segmentType = ViewModel.GetSegmentList()[segmentLayout.SelectedSegment];
            switch (segmentType)
            {
                case "CASH":
                    // CASH and MTF use the true header, while FO and CUR use the false one.
                    ViewLayout.SetupHeader(true);
                    SegmentType = "CASH";
                    ViewModel.GetDataCommand.Execute(SegmentType);
                    break;
                case "FO":
                    ViewLayout.SetupHeader(false);
                    SegmentType = "FO";
                    ViewModel.GetDataCommand.Execute(SegmentType);
                    break;
                case "CUR":
                    ViewLayout.SetupHeader(false);
                    SegmentType = "CUR";
                    ViewModel.GetDataCommand.Execute(SegmentType);
                    break;
                case "MTF":
                    ViewLayout.SetupHeader(true);
                    SegmentType = "MTF";
                    ViewModel.GetDataCommand.Execute(SegmentType);
                    break;
                default:
                    break;
            }
        }
        public override void onAppearing()
        {
            MainPage.MenuItems.HomeMainPageIcon();
            CustomActivityIndicatorManager.Show();
            ViewModel.GetDataCommand.Execute(SegmentType);
            // Subscribed after Execute, so a result raised synchronously by Execute would be
            // missed; the handler is removed first so only one stays subscribed.
            ViewModel.GetListDataHandler -= LoadListData;
            ViewModel.GetListDataHandler += LoadListData;
        }

        void LoadListData(Object list, EventArgs e)
        {
            // Adds the table to MainLayout on the first load only; later loads reuse it.
            if (!MainLayout.Children.Contains(ViewModel.HSTableView))
                MainLayout.Children.Add(ViewModel.HSTableView);
            // A null list is still passed on, as LoadData(null).
            if (list != null)
            {
                ViewModel.HSTableView.LoadData((ObservableCollection<SCSIHoldingModel>)list);
            }
            else
            {
                ViewModel.HSTableView.LoadData(null);
            }
            // Hides the indicator that was shown by onAppearing or SegmentValueChanged, and queues
            // that on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                CustomActivityIndicatorManager.Hide(false);
            });
        }
    }
}
