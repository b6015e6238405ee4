using System.Collections.Generic;
using global::ProTrade;
using global::ProTrade.Host;
using Xamarin.Forms;
using Xunit;

namespace Tests.ProTrade
{
    public class UiBasesTests
    {
        static UiBasesTests()
        {
            HeadlessPlatform.Init(TargetIdiom.Phone);
        }

        class CountingWidget : WidgetView
        {
            public int Loads, Appears, Disappears;
            public bool HandlesBack;

            protected override void WidgetLoad() => Loads++;
            public override void onAppearing() => Appears++;
            public override void onDisappearing() => Disappears++;
            public override bool OnBackButtonPressed() => HandlesBack;
        }

        [Fact]
        public void WidgetPageLoadsItsWidgetOnceAndPassesEveryAppearanceAndTheBackButtonOn()
        {
            var widget = new CountingWidget { HandlesBack = true };
            var page = new WidgetPage(widget, true, true);

            page.SendAppearing();
            page.SendDisappearing();
            page.SendAppearing();

            Assert.Equal(1, widget.Loads);
            Assert.Equal(2, widget.Appears);
            Assert.Equal(1, widget.Disappears);
            Assert.True(page.SendBackButtonPressed());
            Assert.Same(widget, page.Content);
        }

        [Fact]
        public void SegmentControlKeepsAnEarlySelectionAndReportsTappedSegments()
        {
            var segment = new SegmentControl();
            segment.SetSelectedSegment(1);
            segment.AddSegments(new[] { "BULK", "BLOCK", "SHORT" }, 100);
            var selected = new List<int>();
            segment.SelectedSegmentChanged += (sender, index) => selected.Add(index);

            ((IButtonController)segment._SegmentLayout.Children[2]).SendClicked();

            Assert.Equal(new[] { 2 }, selected);
            Assert.Equal(2, segment.SelectedSegment);
            var buttons = segment._SegmentLayout.Children;
            Assert.Equal(segment.TintColor, buttons[2].BackgroundColor);
            Assert.Equal(segment._deselectBGColor, buttons[1].BackgroundColor);
        }
    }
}
