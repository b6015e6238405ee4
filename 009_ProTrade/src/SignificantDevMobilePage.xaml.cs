/*
 * Shows a significant-development list under a row of High, Medium and Low checkboxes that filter
 * it, and passes the selected item to a detail page. The constructor registers this page as the
 * listener for list selection, for the detail view's next and previous buttons, and for the
 * checkboxes. It then adds the list below topLayout on the main thread. The priority choice is
 * held as three 0/1 flags, and setUrl copies them into the list and starts a fetch. Next and
 * previous presses clear selectedManually, so the selection they cause updates the detail without
 * opening it again.
 */
using Xamarin.Forms;

namespace ProTrade
{
    public partial class SignificantDevMobilePage : WidgetView, TwoLabelListViewListener, NextPrvListener, ICheckBoxClicked, SigDevMobileCheckboxDelegate
    {
        DetailPage detailPage;
        SignificantDevelopmentMasterView listView;
        /// <summary>
        /// Priority flags hold 1 for selected and 0 for cleared. Only setUrl copies them into
        /// listView.
        /// </summary>
        int isHigh = 0;
        int isLow = 0;
        int isMedium = 0;
        /// <summary>
        /// True when a selection comes from the user tapping the list. Next and previous set it
        /// false, and itemSelected restores it after one use.
        /// </summary>
        bool selectedManually = true;

        public SigDevMobileNavigationDelegate SigDevMobileNavigationDelegate { get; set; }

        public static void Init()
        {
        }

        public SignificantDevMobilePage(SignificantDevelopmentMasterView listView, DetailPage detailPage, string pageTitle)
        {
            InitializeComponent();

            Style dateLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                new Setter { Property = Label.TextColorProperty, Value = (Color)Xamarin.Forms.Application.Current.Resources["SegDevMobileLabelTxtColor"]},
                new Setter { Property = Label.FontSizeProperty, Value = 14},
                new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center},
            }
            };
            // Replaces any resource dictionary assigned before this point, so dateLabelStyle must
            // be added after the replacement.
            Resources = new ResourceDictionary();
            Resources.Add("dateLabelStyle", dateLabelStyle);

            // Checkboxes stay disabled until EnableCheckBoxes is called or checkBoxSelected finds
            // that no priority is left selected.
            checkBoxView.IsEnabled = false;
            // This style is based on the application-wide DateLabelStyle, so adding a setter here
            // affects only the labels on this page.
            Style labelStyle = new Style(typeof(Label)) { BasedOn = (Style)Xamarin.Forms.Application.Current.Resources["DateLabelStyle"] };
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = (Color)Xamarin.Forms.Application.Current.Resources["SegDevCheckBoxLabelColor"] });
            // Each checkbox reports clicks back to checkBoxSelected, which identifies it by
            // reference.
            highCheckBoxView.checkBoxClicked = this;
            highCheckBoxView.CheckBoxLabelText = "High";
            highCheckBoxView.PrepareCheckbox((Color)Xamarin.Forms.Application.Current.Resources["SegDevCheckBoxColor"], 18, 16, labelStyle);

            mediumCheckBoxView.checkBoxClicked = this;
            mediumCheckBoxView.CheckBoxLabelText = "Medium";
            mediumCheckBoxView.PrepareCheckbox((Color)Xamarin.Forms.Application.Current.Resources["SegDevCheckBoxColor"], 18, 16, labelStyle);

            lowCheckBoxView.checkBoxClicked = this;
            lowCheckBoxView.CheckBoxLabelText = "Low";
            lowCheckBoxView.PrepareCheckbox((Color)Xamarin.Forms.Application.Current.Resources["SegDevCheckBoxColor"], 18, 16, labelStyle);

            this.listView = listView;
            this.detailPage = detailPage;
            // Next and previous presses in the detail view come back to nextButtonPressed and
            // prvButtonPressed.
            this.detailPage.detailView.nxtPrvListener = this;
            listView.listener = this;
            this.listView.SigDevMobileCheckboxDelegate = this;
            listView.VerticalOptions = LayoutOptions.Fill;
            // The inner layout starts at topLayout's height and fills the rest. For example, with
            // a parent height of 800 and a topLayout height of 120, it sits at y 120 with height
            // 680.
            Device.BeginInvokeOnMainThread(() =>
            {
                RelativeLayout innerLayout = new RelativeLayout();

                parentLayout.Children.Add(innerLayout, null, Constraint.RelativeToView(topLayout, (parent, sibling) => topLayout.Height),
                    Constraint.RelativeToParent((parent) => parent.Width),
                    Constraint.RelativeToParent((parent) => parent.Height - topLayout.Height));
                innerLayout.Children.Add(listView, Constraint.RelativeToParent((parent) => 0), Constraint.RelativeToParent((parent) => 0), Constraint.RelativeToParent((parent) => parent.Width), Constraint.RelativeToParent((parent) => parent.Height));
            });
        }

        /// <summary>
        /// Only the value 1 ticks a box, so (1, 0, 1) ticks High and Low. setUrl runs here even
        /// when all three are 0.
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
            setUrl(this.isHigh, this.isMedium, this.isLow);
        }

        /// <summary>
        /// When the user taps an item, the detail page is opened. When next or previous caused the
        /// selection, the flag is only reset because the detail page is already showing.
        /// </summary>
        public void itemSelected(WebModel model, int index)
        {
            if (selectedManually)
            {
                if (SigDevMobileNavigationDelegate != null)
                {
                    SigDevMobileNavigationDelegate.OpenWidgetDetail(detailPage, "Detail");
                }
            }
            else
            {
                selectedManually = true;
            }
            // Runs in both branches, so stepping with next and previous still refreshes the detail
            // content.
            detailPage.detailView.setData(model);

        }

        /// <summary>
        /// Returns whatever selectNext returns. The selection it makes arrives back through
        /// itemSelected with selectedManually false.
        /// </summary>
        public string nextButtonPressed(WebModel model)
        {
            selectedManually = false;
            return listView.selectNext(model);
        }

        public string prvButtonPressed(WebModel model)
        {
            selectedManually = false;
            return listView.selectPrevious(model);
        }

        /// <summary>
        /// The flags must be set on the list before fetchData(true) and getData run, so that the
        /// fetch uses the new priorities.
        /// </summary>
        void setUrl(int isHigh, int isMedium, int isLow)
        {
            listView.isHigh = isHigh;
            listView.isLow = isLow;
            listView.isMedium = isMedium;
            listView.fetchData(true);
            listView.getData();
        }

        public void checkBoxSelected(bool isChecked, CustomCheckBoxView customCheckBoxView)
        {
            // Disabled while the new filter loads. This method re-enables the checkboxes only when
            // no priority is left selected.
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
            // With every priority cleared, no fetch runs. The list is told, and the checkboxes are
            // re-enabled so the user can pick again.
            if (isHigh == 0 && isMedium == 0 && isLow == 0)
            {
                listView.NoSignificanceSelected();
                checkBoxView.IsEnabled = true;
            }
            else
            {
                setUrl(isHigh, isMedium, isLow);
            }
        }
        public void EnableCheckBoxes()
        {
            checkBoxView.IsEnabled = true;
        }
        public void HideCheckBoxes()
        {
            // Hides both the checkbox row and the significance element.
            checkBoxView.IsVisible = false;
            significance.IsVisible = false;
        }
    }
}
