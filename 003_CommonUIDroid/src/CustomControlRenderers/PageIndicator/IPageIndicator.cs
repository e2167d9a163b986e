/*
 * Contract for a page-change listener bound to a ViewPager, optionally at a start position, that
 * can take another listener.
 */
using System;
using Android.Support.V4.View;

namespace Common.UI.Droid.CustomControlRenderers.PageIndicator
{
    public interface IPageIndicator : ViewPager.IOnPageChangeListener, IDisposable
    {
        void SetViewPager(ViewPager view);

        void SetViewPager(ViewPager view, int initialPosition);

        int CurrentItem { get; set; }

        void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);

        void NotifyDataSetChanged();
    }
}
