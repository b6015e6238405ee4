using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ProTrade
{
    /// <summary>
    /// Price alerts as a user sets them from a stock's page: the add form's checks, the alert in
    /// the history, modified and deleted from its row, through the host.
    /// </summary>
    public class AlertJobTests
    {
        [Fact]
        public void StockAlertIsCheckedCreatedModifiedAndDeleted()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                JobSteps.Shows(app, "tap SearchbarItem", "searchBarEntry");
                app.Do("type Search INFY");
                app.Do("wait INFOSYS");
                app.Do("row 1");
                JobSteps.Shows(app, "tap Detail", "AlertIcon");
                JobSteps.Shows(app, "tap AlertIcon", "SelectStockLabel: INFY-EQ");
                JobSteps.Shows(app, "tap BasedOnDropDownButton", "listViewRef");
                JobSteps.Shows(app, "row 1", "BasedOnDropDownButton: Security Last trade Price");
                app.Do("tap >=");
                JobSteps.Toasts(app, "tap SubmitButton", "toast: Please enter a value.");
                app.Do("type ValueEntry 1900");
                JobSteps.Toasts(app, "tap SubmitButton", "toast: Please select phone number or email.");
                app.Do("tap MailCheckbox");
                string created = JobSteps.Toasts(app, "tap SubmitButton", " created successfully.");
                JobSteps.Waits(app, "INFY-EQ | NSE | (icon) | (icon) | Last Traded Price | >= | 1900");
                var alert = app.Backend.Store.Users["TEST1"].Alerts.Single();
                Assert.Contains("toast: Alert " + alert["ATMNumbr"] + " created successfully.", created);
                Assert.Equal(("1900", "open"), ((string)alert["Target"], (string)alert["Status"]));

                JobSteps.Shows(app, "row 1", "alertIdLabel: Alert Id: " + alert["ATMNumbr"]);
                app.Do("type ValueEntry 1950");
                JobSteps.Toasts(app, "tap SubmitButton", "toast: Alert modified successfully.");
                JobSteps.Waits(app, "Last Traded Price | >= | 1950");
                Assert.Equal("1950", (string)alert["Target"]);

                JobSteps.Shows(app, "row 1", "alertIdLabel");
                JobSteps.Shows(app, "tap CloseButton", "Delete alert");
                app.Do("tap Ok");
                JobSteps.Waits(app, "(AlertView)");
                Assert.Equal("cancelled", (string)alert["Status"]);
            }
        }

        [Fact]
        public void AnAlertOnAChannelWithNoContactIsNotSavedWithoutOne()
        {
            using (var app = new AppRun("phone"))
            {
                JobSteps.LogIn(app);
                JObject alert;
                lock (app.Backend.Store.Sync)
                {
                    var user = app.Backend.Store.Users["TEST1"];
                    var scrip = app.Backend.Store.Find("NSE", "INFY-EQ");
                    alert = new JObject
                    {
                        ["ATMNumbr"] = "A900", ["Senton"] = "EMAIL", ["Status"] = "open", ["Comment"] = "NA", ["Nordno"] = "NA", ["Source"] = "SLTP", ["Operation"] = ">=",
                        ["Exchange"] = scrip.Exch, ["ExchSeg"] = scrip.Seg, ["Symbol"] = scrip.Token, ["Tsym"] = scrip.Tsym, ["Target"] = "1900", ["Field"] = "Last Traded Price",
                    };
                    user.Alerts.Add(alert);
                    user.Email = "";
                }
                JobSteps.Shows(app, "tap AlertIcon", "INFY-EQ | NSE | (icon) | (icon) | Last Traded Price | >= | 1900");
                JobSteps.Shows(app, "row 1", "alertIdLabel: Alert Id: A900");
                app.Do("type ValueEntry 1950");
                JobSteps.Toasts(app, "tap SubmitButton", "toast: Please select phone number or email.");
                Assert.Equal(("EMAIL", "1900"), ((string)alert["Senton"], (string)alert["Target"]));
            }
        }
    }
}
