using System.Collections.Generic;
using global::ProTrade;
using global::ProTrade.Host;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    public class OrderTicketTests
    {
        static OrderTicketTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        [Fact]
        public void OrderTypeDecidesWhichServerChecksTheTicketRuns()
        {
            if (Application.Current == null)
            {
                Application.Current = new Application();
            }
            Application.Current.Resources["PositiveTrand"] = Color.Green;
            Application.Current.Resources["NegativeTrand"] = Color.Red;
            var ticket = new PlaceOrderViewModel { ScripModel = new ScripModel(), Remark = "", Exchange = "MCX", ProductType = "NRML", Retention = "DAY" };

            ticket.OrderType = "L";
            Assert.True(ticket.IsCircuitCheck);
            Assert.True(ticket.IsPriceCheck);
            Assert.False(ticket.IsSLMCheck);

            ticket.OrderType = "SL-M";
            Assert.True(ticket.IsSLMCheck);
            Assert.False(ticket.IsPriceCheck);
            Assert.False(ticket.IsCircuitCheck);
        }

        [Fact]
        public void LimitPriceComesBackAfterSwitchingToMarketAndBack()
        {
            if (Application.Current == null)
            {
                Application.Current = new Application();
            }
            Application.Current.Resources["PositiveTrand"] = Color.Green;
            Application.Current.Resources["NegativeTrand"] = Color.Red;
            var ticket = new PlaceOrderViewModel { ScripModel = new ScripModel(), Remark = "", Exchange = "NSE", ProductType = "CNC", Retention = "DAY" };
            ticket.OrderType = "L";
            ticket.Price = "1800";

            ticket.OrderType = "MKT";
            Assert.Equal("0", ticket.Price);

            ticket.OrderType = "L";
            Assert.Equal("1800", ticket.Price);
        }

        [Fact]
        public void SegmentSetToItsCurrentIndexRaisesNothingWhileAChangeDoes()
        {
            var segment = new SegmentControl();
            segment.AddSegment("BUY");
            segment.AddSegment("SELL");
            var raised = new List<int>();
            segment.SelectedSegmentChanged += (sender, index) => raised.Add(index);

            segment.SelectedSegment = 0;
            segment.SetSelectedSegment(1);

            Assert.Equal(new[] { 1 }, raised);
        }
    }
}
