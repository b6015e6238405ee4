/*
 * Shows significant developments as a master list with a detail pane, filtered by High, Medium and
 * Low priority checkboxes. After construction, setDefaultPriority has to be called: it stores the
 * three flags, ticks the matching boxes, registers the page as the listener for the master list,
 * detail navigation and checkbox callbacks, and starts the first load. Each checkbox click updates
 * the flags and reloads through setUrl, which passes the url and flags to masterView. Next and
 * previous presses in the detail view are forwarded to masterView's selectNext and selectPrevious.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class SignificantDevelopmentPage : WidgetView, TwoLabelListViewListener, NextPrvListener, ICheckBoxClicked, SigDevMobileCheckboxDelegate
    {
        string url;
        /// <summary>
        /// Priority flags, where 1 includes a level and 0 excludes it. setDefaultPriority ticks a
        /// box only for the value 1.
        /// </summary>
        int isHigh;
        int isLow;
        int isMedium;
        /// <summary>
        /// The last selected item, which onAppearing reapplies to the detail view.
        /// </summary>
        WebModel model;
        public SignificantDevelopmentPage()
        {
            InitializeComponent();

            Style dateLalStyle = new Style(typeof(Label))
            {
                Setters ={
                     new Setter{ Property = Label.TextColorProperty, Value = (Color) Application.Current.Resources["SegDevMobileLabelTxtColor"] },
                     new Setter{ Property = Label.FontSizeProperty, Value = 14 },
                     new Setter{ Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                 }
            };
            // Assigning a new dictionary replaces any resources set on this page earlier, leaving
            // 'dateLabelStyle' as its only key.
            Resources = new ResourceDictionary();
            Resources.Add("dateLabelStyle", dateLalStyle);

            // The checkboxes start disabled. They are enabled by EnableCheckBoxes, or in
            // checkBoxSelected when every level has been cleared.
            checkBoxView.IsEnabled = false;

            // This style is based on the application-wide DateLabelStyle, so adding a setter here
            // affects only the labels on this page.
            Style dateLabelStyle = new Style(typeof(Label)) { BasedOn = (Style)Application.Current.Resources["DateLabelStyle"] };
            dateLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = (Color)Application.Current.Resources["SegDevCheckBoxLabelColor"] });

            highCheckBoxView.checkBoxClicked = this;
            highCheckBoxView.CheckBoxLabelText = "High";
            highCheckBoxView.PrepareCheckbox((Color)Application.Current.Resources["SegDevCheckBoxColor"], 18.0, 16.0, dateLabelStyle);

            mediumCheckBoxView.checkBoxClicked = this;
            mediumCheckBoxView.CheckBoxLabelText = "Medium";
            mediumCheckBoxView.PrepareCheckbox((Color)Application.Current.Resources["SegDevCheckBoxColor"], 18.0, 16.0, dateLabelStyle);

            lowCheckBoxView.checkBoxClicked = this;
            lowCheckBoxView.CheckBoxLabelText = "Low";
            lowCheckBoxView.PrepareCheckbox((Color)Application.Current.Resources["SegDevCheckBoxColor"], 18.0, 16.0, dateLabelStyle);
        }

        /// <summary>
        /// Example: (1, 0, 1) ticks High and Low, leaves Medium unticked, and requests data with
        /// Medium excluded.
        /// </summary>
        public void setDefaultPriority(int isHigh, int isMedium, int isLow)
        {
            this.isHigh = isHigh;
            this.isMedium = isMedium;
            this.isLow = isLow;

            if (isHigh == 1)
            {
                highCheckBoxView.SetSelected();
            }

            if (isMedium == 1)
            {
                mediumCheckBoxView.SetSelected();
            }

            if (isLow == 1)
            {
                lowCheckBoxView.SetSelected();
            }
            // This endpoint is stored in url and reused by every later reload from
            // checkBoxSelected.
            url = ServerUrl.SIGNIFICANT_DEVELOPMENT_FOR_WATCHLIST;
            NoDataView nodataLabel = new NoDataView("Loading...", FontIcon.NEWS)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // setUrl at the end of this method hides nodataView, so this placeholder stays hidden
            // unless nodataView is made visible again.
            nodataView.Children.Add(nodataLabel);
            masterView.listener = this;
            detailView.nxtPrvListener = this;
            masterView.SigDevMobileCheckboxDelegate = this;
            setUrl(url, this.isHigh, this.isMedium, this.isLow);
        }

        public void itemSelected(WebModel model, int index)
        {
            this.model = model;
            detailView.setData(model);
            // Index 0 is the first item and has no predecessor, so the previous button is hidden.
            // The next button's visibility is not changed here.
            if (index == 0)
            {
                detailView.previousBtn.IsVisible = false;
            }
            else
            {
                detailView.previousBtn.IsVisible = true;
            }
        }
        /// <summary>
        /// Returns masterView's string result unchanged. prvButtonPressed works the same way.
        /// </summary>
        public string nextButtonPressed(WebModel model)
        {
            return masterView.selectNext(model);
        }
        public string prvButtonPressed(WebModel model)
        {
            return masterView.selectPrevious(model);
        }
        public override void onAppearing()
        {
            if (model != null)
            {
                detailView.setData(model);
            }
        }

        /// <summary>
        /// The url and flags are copied onto masterView before fetchData and getData are called, so
        /// they are in place when those calls run. The grid is then shown and the placeholder
        /// hidden.
        /// </summary>
        void setUrl(string url, int isHigh, int isMedium, int isLow)
        {
            this.url = url;
            masterView.url = url;
            masterView.isHigh = isHigh;
            masterView.isLow = isLow;
            masterView.isMedium = isMedium;


            masterView.fetchData(true);
            masterView.getData();
            gridView.IsVisible = true;
            nodataView.IsVisible = false;
        }

        public void checkBoxSelected(bool isChecked, CustomCheckBoxView customCheckBoxView)
        {
            // Every click disables the boxes. In this method they are re-enabled only in the
            // branch where no level is ticked.
            checkBoxView.IsEnabled = false;
            if (customCheckBoxView == highCheckBoxView)
            {
                if (isChecked)
                {
                    isHigh = 1;
                }
                else
                {
                    isHigh = 0;
                }
            }
            if (customCheckBoxView == mediumCheckBoxView)
            {
                if (isChecked)
                {
                    isMedium = 1;
                }
                else
                {
                    isMedium = 0;
                }
            }
            if (customCheckBoxView == lowCheckBoxView)
            {
                if (isChecked)
                {
                    isLow = 1;
                }
                else
                {
                    isLow = 0;
                }
            }
            // When all levels are cleared, no reload is started; masterView is told instead, and
            // the boxes are re-enabled so one can be ticked again. Example: unticking High while
            // the flags are (1, 0, 0) gives (0, 0, 0) and takes this branch.
            if (isHigh == 0 && isMedium == 0 && isLow == 0)
            {
                masterView.NoSignificanceSelected();
                checkBoxView.IsEnabled = true;
            }
            else
            {
                setUrl(url, isHigh, isMedium, isLow);
            }
        }
        public void EnableCheckBoxes()
        {
            checkBoxView.IsEnabled = true;
        }

        public void HideCheckBoxes()
        {
            // Hides the whole checkbox row. Nothing in this class makes it visible again.
            checkBoxView.IsVisible = false;
        }
    }
}
