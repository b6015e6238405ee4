/*
 * Stacks child views full-size on top of one another and lets the caller show at most one of them
 * by index. addChilds must run before show, because show only acts on views already held in
 * childViews, whose indices follow the order the views were added across calls.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ProTrade
{
    public partial class ContainerView : ContentView
    {
        private List<View> childViews;




        public ContainerView()
        {
            InitializeComponent();
            childViews = new List<View>();
        }

        /// <summary>
        /// Adds the childs.
        /// </summary>
        /// <param name="views">views.</param>
        public void addChilds(View[] views){

            foreach (var child in views)
            {
                childViews.Add(child);
                // Each child is pinned at the parent's origin with the parent's full width and
                // height, so added views overlap completely.
                this.parent.Children.Add(child,
                    Constraint.RelativeToParent((RelativeLayout parent) => { return 0; }),
                    Constraint.RelativeToParent((RelativeLayout parent) => { return 0; }),
                    Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Width; }),
                    Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Height; })
                );
            }

        }

        /// <summary>
        /// Show a specific view
        /// </summary>
        /// <param name="child">the index for the view to be displayed</param>
        public void show(int child){

            int count = childViews.Count;

            for(int i = 0 ; i  < count ; i++)

            {
                View test = childViews[i];

                // An index outside 0 to count-1 matches no view, so every view ends up hidden.
                if(i == child){
                    test.IsVisible = true;
                }
                else
                {
                    test.IsVisible = false;
                }
            }
        }

    }
}
