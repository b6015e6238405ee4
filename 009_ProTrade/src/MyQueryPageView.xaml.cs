/*
 * Shows a support-query form with two linked drop-downs (query and sub-query), a resolution label
 * and a message box, and sends the chosen pair to the view model. OnAppearing attaches handlers to
 * the view model's events and runs its query command. ResponseForQuery then fills the query labels
 * and preselects the first query and its first sub-query. Choosing a query replaces the sub-query
 * list with that query's sub-queries, and choosing a sub-query updates the resolution text and
 * fileName. SubmitQuery packs the user and account ids, the message and both button texts into a
 * JSON object for SendUserQueryCommand, and a failure alert can call it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class MyQueryPageView : ContentView, DropDownButtonClicked, ItemListener
    {
        /// <summary>
        /// Holds the Query text of each MainQueryList entry in the same order, so an index found
        /// here also indexes MainQueryList.
        /// </summary>
        List<string> queryList = new List<string>();
        List<string> fileList = new List<string>();
        ObservableCollection<MyQueryModel> MainQueryList;
        /// <summary>
        /// Sub-queries of the currently selected query; the sub-query drop-down is built from their
        /// Sub_query_type values.
        /// </summary>
        List<SubQueryModel> subQueryList = new List<SubQueryModel>();
        DropDownView dropDownView;
        FontIcon icon = FontIcon.getInstance();
        /// <summary>
        /// Records which drop-down was opened last, so itemSelected knows which list the chosen
        /// label belongs to.
        /// </summary>
        Button activeDropDownBtn;
        Button QueryButton;
        Button SubQueryButton;
        string fileName = "";
        private IDownloader downloader = DependencyService.Get<IDownloader>(); MyQueryPageViewModel myQueryModel;
        
        public MyQueryPageView()
        {
            InitializeComponent();
            myQueryModel = new MyQueryPageViewModel();
            myQueryModel.UserDetails.Execute(null);
            BindingContext = myQueryModel;
            if (dropDownView == null)
            {
                dropDownView = new DropDownView(relView, true);
            }
            // Registering this view as listener routes every selection to itemSelected.
            dropDownView.listner = this;
            prepareView();
            TapGestures();
        }

        void prepareView()
        {
            generalQueryButton.DropDownButtonClicked = this;
            generalSubQueryButton.DropDownButtonClicked = this;
            // The inner buttons' Text is the current selection, and SubmitQuery sends exactly
            // these texts.
            QueryButton = generalQueryButton.dropButton;
            SubQueryButton = generalSubQueryButton.dropButton;
            icon.setIcon(Download, FontIcon.DOWNLOAD);
            DownloadIconAnaLabelLayout.IsVisible = false;
        }

        public void onButtonClicked(DropDownButtonView dropDownButtonView)
        {
            if (dropDownButtonView == generalQueryButton)
            {
                if (queryList != null)
                {
                    dropDownView.showDropDown(generalQueryButton, queryList.ToArray(), scrollView, null, 2, 4);
                    activeDropDownBtn = QueryButton;
                }
            }
            else if (dropDownButtonView == generalSubQueryButton)
            {
                List<string> strings = new List<string>();
                if (subQueryList != null)
                {
                    // Labels are copied in list order, so the drop-down shows sub-queries in the
                    // order the response gave them.
                    foreach (SubQueryModel subQueryModel in subQueryList)
                    {
                        strings.Add(subQueryModel.Sub_query_type);
                    }
                    dropDownView.showDropDown(generalSubQueryButton, strings.ToArray(), scrollView, null, 2, 4);
                    activeDropDownBtn = SubQueryButton;
                }
            }
        }

        public void itemSelected(DropDownDataModel dropDownDataModel)
        {
            dropDownView.hideDropDown();
            int position = 0;
            if (activeDropDownBtn == QueryButton)
            {
                string data = dropDownDataModel.topLblString;
                // IndexOf returns the first matching label. For example, picking the second query
                // gives position 1, so MainQueryList[1].QueryData becomes the sub-query list and
                // its first entry is shown. If two queries share a label, the first one is used.
                position = queryList.IndexOf(data);
                subQueryList = MainQueryList[position].QueryData;
                SubQueryButton.Text = subQueryList[0].Sub_query_type;
                ResolutionLabel.Text = subQueryList[0].Query_resolution;
                activeDropDownBtn.Text = data;
            }
            else if (activeDropDownBtn == SubQueryButton)
            {
                dropDownView.hideDropDown();
                var data = dropDownDataModel.topLblString;
                activeDropDownBtn.Text = data;
                // The loop does not stop at a match, so if several sub-queries share a type, the
                // last one sets the resolution and fileName.
                foreach (SubQueryModel subQueryList1 in subQueryList)
                {
                    if (subQueryList1.Sub_query_type.Equals(data))
                    {
                        ResolutionLabel.Text = subQueryList1.Query_resolution;
                        fileName = subQueryList1.File_name;
                    }
                }
            }
        }

        void QuerySentSuccess()
        {
            CustomAlert alert = new CustomAlert();
            alert.ShowAlert(L10n.Localize("QUERY_SENT_SUCCESSFULLY"), (obj) =>
            { return; }, L10n.Localize("INFO_CAPS_OFF"), L10n.Localize("Ok"),
                null, null, false, false, true);
            // Clearing the message box after the acknowledgement leaves the form ready for a new
            // query.
            message.Text = "";
        }

        void QuerySentFailed()
        {
            CustomAlert alert = new CustomAlert();
            alert.ShowAlert(L10n.Localize("ErrorMessage"), (obj) =>
            {
                // Only the positive (RETRY) button resends, using whatever message and selections
                // are on screen at that moment.
                if (obj.Equals(CustomAlertButtonType.PositiveButton)) SubmitQuery();
            }, L10n.Localize("Alert"), L10n.Localize("RETRY"),
                L10n.Localize("Cancel"), null, false, false, false);
        }

        public void OnAppearing()
        {
            // The handler is attached before the command runs, so the loaded data reaches
            // ResponseForQuery.
            myQueryModel.LoadData += ResponseForQuery;
            myQueryModel.GetQueryCommand.Execute(this);
            // Every += here adds another subscription, so OnAppearing and OnDisappearing must
            // alternate or a single event would call its handler more than once.
            myQueryModel.OnClickHandler += QuerySentSuccess;
            myQueryModel.OnFailedClickHandler += QuerySentFailed;
            myQueryModel.OnSubmitClickedHandler += onSubmitButtonClicked;
        }

        void ResponseForQuery(ObservableCollection<MyQueryModel> query, int responseCode, string message)
        {
            MainQueryList = query;
            // Clearing first keeps the labels in step with MainQueryList when data is loaded
            // again.
            queryList.Clear();
            for (int i = 0; i < query.Count; i++)
            {
                MyQueryModel myQueryModel = query[i];
                queryList.Add(myQueryModel.Query);
            }
            MyQueryModel queryModel = MainQueryList[0];
            List<SubQueryModel> subDataModel = queryModel.QueryData;
            QueryButton.Text = queryList[0];
            SubQueryModel subDataModel1 = subDataModel[0];
            SubQueryButton.Text = subDataModel1.Sub_query_type;
            ResolutionLabel.Text = subDataModel1.Query_resolution;
            // Resetting to the first query's sub-queries matches the preselection made on the
            // buttons above.
            subQueryList = MainQueryList[0].QueryData;
        }

        private void onSubmitButtonClicked(object sender, EventArgs args)
        {
            SubmitQuery();
        }

        private void SubmitQuery()
        {
            JObject jObject = new JObject();
            jObject.Add("userid", RestClient.Instance.LoginParameter.getUserId());
            jObject.Add("accountid", RestClient.Instance.UserParameter.getAccountId());
            // A null message is sent as an empty string, so the "message" key is always present.
            jObject.Add("message", message.Text == null ? "" : message.Text);
            jObject.Add("query", QueryButton.Text);
            jObject.Add("sub_query", SubQueryButton.Text);
            myQueryModel.SendUserQueryCommand.Execute(jObject);
        }

        public void OnDisappearing()
        {
            // Removes the same handlers that OnAppearing added, so one OnAppearing followed by one
            // OnDisappearing leaves none attached.
            myQueryModel.LoadData -= ResponseForQuery;
            myQueryModel.OnClickHandler -= QuerySentSuccess;
            myQueryModel.OnSubmitClickedHandler -= onSubmitButtonClicked;
            myQueryModel.OnFailedClickHandler -= QuerySentFailed;
        }

        void TapGestures()
        {
            CustomTapGestureRecognizer downloadImageTap = new CustomTapGestureRecognizer();
            downloadImageTap.Tapped += (s, e) =>
            {
                return;
            };
            DownloadLayout.GestureRecognizers.Add(downloadImageTap.TapGestureRecognizer);
        }

    }
}
