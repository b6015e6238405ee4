/*
 * Page indicator contract that also receives ViewPager page change events itself. SetViewPager
 * binds a pager, optionally with a starting page. SetCurrentItem moves to a page, and a separate
 * page change listener can be supplied.
 */
using Android.Runtime;
using AndroidX.ViewPager.Widget;

namespace ProTrade.Droid
{
    //interfaz que es utilizada en la ventana de quotes para definir la cantidad de paginas que hay 
    //en la ventana cuando tenes mas de un stock
    public interface PageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager(ViewPager view);
        void SetViewPager(ViewPager view, int initialPosition);

        void SetCurrentItem(int item);

        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);

        void NotifyDataSetChanged();
    }
}
