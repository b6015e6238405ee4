using System;
using System.Threading.Tasks;
using global::ProTrade;
using global::ProTrade.Host;
using global::DalvoVio;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    public class FundsTests
    {
        static FundsTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        // The replies come back through the main thread (whichever test platform is current), as the screens expect.
        internal static T OnMain<T>(Action<Action<T>> call) where T : class
        {
            T result = null;
            call(r => result = r);
            Assert.True(((HeadlessPlatform)Device.PlatformServices).RunUntil(() => result != null, TimeSpan.FromSeconds(5)));
            return result;
        }

        [Fact]
        public void FundMovementRepliesTakeTheRowsStatAndTheSegmentTransferItsCapitalisedStat()
        {
            var rest = new ManageFundRest();
            JObject Reply(int status, JToken data) => new JObject { ["status"] = status, ["error_message"] = "server down", ["data"] = data };

            var refused = OnMain<Tuple<BankInfoModel, int, string>>(done => rest.FundTransferResponse(
                Reply(1, new JArray(new JObject { ["stat"] = "Not_Ok", ["emsg"] = "Insufficient bank balance" })), (m, c, s) => done(Tuple.Create(m, c, s))));
            Assert.Equal(-1, refused.Item2);
            Assert.Equal("Insufficient bank balance", refused.Item3);

            var done1 = OnMain<Tuple<BankInfoModel, int, string>>(done => rest.FundTransferResponse(
                Reply(1, new JArray(new JObject { ["stat"] = "Ok", ["txnAmt"] = "1500.50", ["merRefNo"] = "M1", ["bankRefNo"] = "B7", ["comments"] = "FT of 1500.50 for CASH done" })),
                (m, c, s) => done(Tuple.Create(m, c, s))));
            Assert.Equal(1, done1.Item2);
            Assert.Equal("FT of 1500.50 for CASH done", done1.Item3);
            Assert.Equal(1500.50, done1.Item1.TransactionAmount);
            Assert.Equal("B7", done1.Item1.BankRefNumber);

            var down = OnMain<Tuple<BankInfoModel, int, string>>(done => rest.FundTransferResponse(Reply(0, null), (m, c, s) => done(Tuple.Create(m, c, s))));
            Assert.Equal(-1, down.Item2);
            Assert.Equal("server down", down.Item3);

            var segment = OnMain<Tuple<int, string>>(done => rest.FundTransferSegmentWiseResponse(
                Reply(1, new JObject { ["Stat"] = "not_ok", ["Status"] = "Amount exceeds the transferable amount 10.00" }), (c, s) => done(Tuple.Create(c, s))));
            Assert.Equal(Tuple.Create(-1, "Amount exceeds the transferable amount 10.00"), segment);

            var payout = OnMain<Tuple<string, int, string>>(done => rest.FundMaxPayoutResponse(
                Reply(0, new JObject { ["emsg"] = "Invalid segment" }), (p, c, s) => done(Tuple.Create(p, c, s))));
            Assert.Equal(Tuple.Create("", -1, "Invalid segment"), payout);
        }
    }

    // Jobs through the host; apart from FundsTests, whose headless platform takes the test thread's context.
    public class FundJobTests
    {
        [Fact]
        public void DashboardShowsEachSegmentsWithdrawableAmount()
        {
            using (var app = new AppRun("phone"))
            {
                app.LogIn();
                Assert.Contains("withdrawalBalanceLabel: 2,50,000.00", app.Do("wait withdrawalBalanceLabel: 2,50,000.00", "withdrawalBalanceLabel: 2,50,000.00"));
                app.Do("tap FO");
                Assert.Contains("withdrawalBalanceLabel: 1,00,000.00", app.Do("wait withdrawalBalanceLabel: 1,00,000.00", "withdrawalBalanceLabel: 1,00,000.00"));
                app.Do("tap CUR");
                Assert.Contains("withdrawalBalanceLabel: 20,000.00", app.Do("wait withdrawalBalanceLabel: 20,000.00", "withdrawalBalanceLabel: 20,000.00"));
            }
        }

        [Fact]
        public void FundScreensMoveMoneyRefuseTooMuchAndStopForMaintenance()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap Fund Transfer");
                app.Do("wait AccountBlncLabel: 5,00,000.00");
                app.Do("type TransactionEntry 1500");
                app.Do("tap Submit");
                Assert.Contains("DisplayMessage: FT of 1500.00 for CASH done", app.Do("wait FT of 1500.00", "DisplayMessage: FT of 1500.00 for CASH done"));

                app.Do("menu");
                app.Do("tap Fund Withdraw");
                app.Do("wait AccountBlncLabel: 2,51,500.00");
                app.Do("type TransactionEntry 300000");
                Assert.Contains("toast: Please enter an amount less than the withdrawable balance.", app.Do("tap Submit", "toast: Please enter an amount less than the withdrawable balance."));
                app.Do("tap CUR");
                string paused = app.Do("wait BottomBarLable: Withdrawals from currency are paused");
                Assert.Contains("button SubmitButton (disabled)", paused);

                app.Do("menu");
                app.Do("tap Inter Segment Fund");
                app.Do("wait AccountBlncLabel: 2,51,500.00");
                app.Do("type TransactionEntry 5000");
                app.Do("tap Submit");
                Assert.Contains("DisplayMessage: 5000.00 transferred from CASH to CUR", app.Do("wait transferred from CASH", "DisplayMessage: 5000.00 transferred from CASH to CUR"));
            }
        }

        [Fact]
        public void LienAndUnlienMarkBankMoneyAndTheServersRefusalShows()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap Lien Amount");
                app.Do("wait AccountBlncLabel: 5,00,000.00");
                app.Do("type TransactionEntry 2000");
                app.Do("tap Submit");
                Assert.Contains("DisplayMessage: LN of 2000.00 for CASH done", app.Do("wait LN of 2000.00", "DisplayMessage: LN of 2000.00 for CASH done"));

                app.Do("menu");
                app.Do("tap UnLien Amount");
                app.Do("wait AccountBlncLabel: 2,52,000.00");
                app.Do("type TransactionEntry 3000");
                app.Do("tap Submit");
                Assert.Contains("messageLabel: Amount exceeds the lien that can be released", app.Do("wait messageLabel", "messageLabel: Amount exceeds the lien that can be released"));
                app.Do("tap Cancel");
                app.Do("type TransactionEntry 500");
                app.Do("tap Submit");
                Assert.Contains("DisplayMessage: UL of 500.00 for CASH done", app.Do("wait UL of 500.00", "DisplayMessage: UL of 500.00 for CASH done"));
            }
        }

        [Fact]
        public void WithTheServerDownTheFundScreenOffersNoTransfer()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                Task.Run(() => app.Backend.Dispose()).Wait();
                app.Do("menu");
                app.Do("tap Fund Transfer");
                string refused = app.Do("wait not allowed");
                Assert.Contains("MessageLable: User is not allowed for Fund Transfer transaction", refused);
                Assert.DoesNotContain("SubmitButton", refused);
            }
        }

        [Fact]
        public void FundFormsRefuseNoAmountAndMoreThanTheBalanceBeforeSending()
        {
            using (var app = new AppRun("desktop"))
            {
                app.LogIn();
                app.Do("menu");
                app.Do("tap Fund Transfer");
                app.Do("wait AccountBlncLabel: 5,00,000.00");
                Assert.Contains("toast: The amount should be more than zero.", app.Do("tap Submit", "toast: The amount should be more than zero."));
                app.Do("type TransactionEntry 500000.01");
                Assert.Contains("toast: Please enter an amount less than the bank balance.", app.Do("tap Submit", "toast: Please enter an amount less than the bank balance."));

                app.Do("menu");
                app.Do("tap Inter Segment Fund");
                app.Do("wait AccountBlncLabel: 2,50,000.00");
                app.Do("type TransactionEntry 250000.01");
                Assert.Contains("toast: Please enter an amount less than the balance.", app.Do("tap Submit", "toast: Please enter an amount less than the balance."));
                lock (app.Backend.Store.Sync)
                {
                    Assert.Empty(app.Backend.Store.Users["TEST1"].FundTxns);
                }
            }
        }
    }
}
