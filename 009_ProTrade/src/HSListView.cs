/*
 * Extends the Xamarin.Forms ListView with zebra row colours, events for loaded data and for
 * reload, and forwarding of scroll positions and positioned taps to optional delegates.
 * SetupContent colours each cell as its row is prepared and records the cell in viewMap.
 * ClearCellBinding and AttachCellBinding then walk every recorded cell, so bindings can be dropped
 * and restored together.
 */
using System;
using Xamarin.Forms;
using System.Collections;
using System.Collections.Generic;


namespace ProTrade
{
    public class HSListView : ListView
    {
        public class CallTableViewEventArgs : EventArgs
        {
            public CallTableViewEventArgs(IList data)
            {
                this.data = data;
            }

            public IList data { get; private set; }
        }

        public ScrollDelegate sDelegate;
        public HSListViewDelegate HSListViewDelegate;
        public bool isDraggableEnabled;
        public EventHandler<CallTableViewEventArgs> TableViewDataLoaded;
        public EventHandler ReloadTableView;

        /// <summary>
        /// The handlers run before isDraggableEnabled becomes true, so they still see its earlier
        /// value.
        /// </summary>
        public void CallTableViewDataLoaded(IList dataList)
        {
            TableViewDataLoaded?.Invoke(this, new CallTableViewEventArgs(dataList));
            isDraggableEnabled = true;
        }

        public void CallReloadTableView()
        {
            ReloadTableView?.Invoke(this, EventArgs.Empty);
        }

        public void getScrolledPoition(double xPosition, double yPosition)
        {
            if (sDelegate != null)
            {
                sDelegate.setScrollPositions(xPosition, yPosition);
            }
        }

        /// <summary>
        /// Holds every cell passed to SetupContent; entries are only ever added, never removed.
        /// </summary>
        Dictionary<Cell, Cell> viewMap = new Dictionary<Cell, Cell>();

        public HSListView(ListViewCachingStrategy s) : base(s)
        {
        }

        public void OnSelectItemWithXY(object sender, Object e, HSCellRect HSCellRect)
        {
            if (this.HSListViewDelegate != null)
            {
                this.HSListViewDelegate.OnSelectItemWithXY(sender,e, HSCellRect);
            }
        }


        private Color[] _zabraListColors;

        public void SetZabraListColors(Color[] zabraListColors)
        {
            _zabraListColors = zabraListColors;
        }

        protected override void SetupContent(Cell content, int index)
        {
            base.SetupContent(content, index);
            // Colours apply only when there are exactly two entries: an even index takes the first
            // and an odd index the second. For example, index 3 gives 3 % 2 = 1, so that row gets
            // the second colour.
            if (_zabraListColors != null && _zabraListColors.Length == 2)
            {                
                var cell = content as ViewCell;
                cell.View.BackgroundColor = (index % 2 == 0 ? _zabraListColors[0] : _zabraListColors[1]);
            }

            // A cell that is set up again is already present, and this check keeps Add from
            // throwing on the duplicate key.
            if (viewMap.ContainsKey(content))
            {                
                return;
            }
            viewMap.Add(content, content);
        }

        /// <summary>
        /// Every recorded cell must be an HSCell, because the direct cast throws otherwise.
        /// </summary>
        public void ClearCellBinding()
        {
            foreach (KeyValuePair<Cell, Cell> item in viewMap)
            {
                var view = (HSCell)item.Key;
                view.RemoveBinding();
            }
        }

        public void AttachCellBinding()
        {
            foreach (KeyValuePair<Cell, Cell> item in viewMap)
            {
                var view = (HSCell)item.Key;
                view.AttachBinding();
            }
        }
    }
}
