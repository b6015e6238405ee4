/*
 * A row of segments of which one is selected: the selected one is drawn in TintColor with
 * _selectedTextColor, the others in _deselectBGColor with _deselectTextColor (colours are set
 * before the segments are added). Setting the
 * selection (SelectedSegment or SetSelectedSegment, also before the segments exist) or tapping a
 * segment raises SelectedSegmentChanged with the index when the selection changes (it starts at 0);
 * SetSelectedSegment raises it every time.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public class SegmentControl : ContentView
    {
        public event EventHandler<int> SelectedSegmentChanged;

        public readonly StackLayout _SegmentLayout;
        private readonly List<Button> segments = new List<Button>();
        private int selectedSegment;
        private int defaultWidth;
        public Color TintColor = Color.Accent;
        public Color _selectedTextColor = Color.White;
        public Color _deselectBGColor = Color.Transparent;
        public Color _deselectTextColor = Color.Accent;
        public Color _borderColor = Color.Accent;
        public FontAttributes _fontAttribute = FontAttributes.None;

        public SegmentControl()
        {
            _SegmentLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            Content = _SegmentLayout;
        }

        public int SelectedSegment
        {
            get { return selectedSegment; }
            set
            {
                bool changed = selectedSegment != value;
                selectedSegment = value;
                Restyle();
                if (changed)
                {
                    SelectedSegmentChanged?.Invoke(this, value);
                }
            }
        }

        /// <summary>
        /// Selects the segment and raises SelectedSegmentChanged even when it is already selected,
        /// so a screen can reload the segment shown.
        /// </summary>
        public void SetSelectedSegment(int index)
        {
            bool changed = selectedSegment != index;
            SelectedSegment = index;
            if (!changed)
            {
                SelectedSegmentChanged?.Invoke(this, index);
            }
        }

        /// <summary>
        /// While disabled, taps on the segments do nothing; the selection stays as it is shown.
        /// </summary>
        public void SetUserInteractionEnable(bool enable)
        {
            _SegmentLayout.InputTransparent = !enable;
        }

        public void setSegmentDefaultWidth(int width)
        {
            defaultWidth = width;
            foreach (Button segment in segments)
            {
                segment.WidthRequest = width;
            }
        }

        public void AddSegment(string title)
        {
            var segment = new Button { Text = title, BorderWidth = 1, CornerRadius = 0, HorizontalOptions = LayoutOptions.FillAndExpand };
            if (defaultWidth > 0)
            {
                segment.WidthRequest = defaultWidth;
            }
            segment.Clicked += (sender, e) => SelectedSegment = segments.IndexOf(segment);
            segments.Add(segment);
            _SegmentLayout.Children.Add(segment);
            Restyle();
        }

        /// <summary>
        /// Adds a segment per title, each width wide when a width is given.
        /// </summary>
        public void AddSegments(string[] titles, double? width = null)
        {
            if (width > 0)
            {
                setSegmentDefaultWidth((int)width);
            }
            foreach (string title in titles)
            {
                AddSegment(title);
            }
        }

        /// <summary>
        /// The index of the segment with this title, or -1.
        /// </summary>
        public int GetIndexOfSegmentName(string title)
        {
            return segments.FindIndex(segment => segment.Text == title);
        }

        public void clearSegments()
        {
            segments.Clear();
            _SegmentLayout.Children.Clear();
        }

        private void Restyle()
        {
            for (int i = 0; i < segments.Count; i++)
            {
                bool selected = i == selectedSegment;
                segments[i].BackgroundColor = selected ? TintColor : _deselectBGColor;
                segments[i].TextColor = selected ? _selectedTextColor : _deselectTextColor;
                segments[i].BorderColor = _borderColor;
                segments[i].FontAttributes = _fontAttribute;
            }
        }
    }
}
