/*
 * Supplies the three counter pages of HomeActivity's pager. Page titles and values come from
 * CountersHelper through CounterPage.BuildPages. GetItem keeps each fragment it creates, so
 * RefreshCounters can update them in place. GetCounterValue rebuilds the pages on every call, so a
 * fragment always reads freshly computed values.
 */
using Android.Support.V4.App;
using Android.Support.V4.View;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using Java.Lang;

namespace AddictionFree.Droid.Code.Adapters
{
    public class CounterAdapter : FragmentPagerAdapter
    {
        readonly HomeActivity activity;
        /// <summary>
        /// Filled by GetItem as the pager asks for each position; slots stay null until then, so
        /// RefreshCounters skips them with the null-conditional call.
        /// </summary>
        readonly CounterPageFragment[] fragments = new CounterPageFragment[3];
        CounterPage[] pages;

        public CounterAdapter(FragmentManager fragmentManager, HomeActivity activity, ViewPager viewPager) : base(fragmentManager)
        {
            this.activity = activity;
            BuildPages();
        }

        /// <summary>
        /// Fixed at 3, matching the length of the fragments array.
        /// </summary>
        public override int Count => 3;

        public override Fragment GetItem(int position)
        {
            return fragments[position] = CounterPageFragment.NewInstance(position, pages[position]);
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(pages[position].Title);
        }

        public void RefreshCounters()
        {
            foreach (var fragment in fragments)
            {
                fragment?.UpdateCounter();
            }
        }

        public double GetCounterValue(int position)
        {
            BuildPages();
            return pages[position].Value;
        }

        void BuildPages()
        {
            CountersHelper.GetCounters(DataManager.GetInstance(activity), out double currentStreak, out double bestStreak, out double totalDuration);
            // Replaces the whole pages array, so titles and values always come from one consistent
            // read of the counters.
            pages = CounterPage.BuildPages(currentStreak, bestStreak, totalDuration);
        }
    }
}
