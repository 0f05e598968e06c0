/*
 * Shows one counter of the home pager. Title and help text are fixed in the fragment arguments at
 * creation. The number is pulled live from HomeActivity by position whenever the fragment resumes
 * or the adapter calls UpdateCounter. Arguments keep these values when the system recreates the
 * fragment.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;

namespace AddictionFree.Droid.Code.Fragments
{
    public class CounterPageFragment : Fragment
    {
        const string PositionKey = "position";
        const string TitleKey = "title";
        const string HelpKey = "help";

        /// <summary>
        /// Assigned in OnCreateView, so UpdateCounter needs the view to have been created first.
        /// </summary>
        TextView numberView;

        public static CounterPageFragment NewInstance(int position, CounterPage page)
        {
            var arguments = new Bundle();
            arguments.PutInt(PositionKey, position);
            arguments.PutString(TitleKey, page.Title);
            arguments.PutString(HelpKey, page.HelpText);
            return new CounterPageFragment { Arguments = arguments };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.counter_page, container, false);
            view.FindViewById<TextView>(Resource.Id.countersTitle).Text = Arguments.GetString(TitleKey);
            view.FindViewById<TextView>(Resource.Id.counterHelp).Text = Arguments.GetString(HelpKey);
            numberView = view.FindViewById<TextView>(Resource.Id.countersNumber);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            UpdateCounter();
        }

        public void UpdateCounter()
        {
            var value = ((HomeActivity)Activity).GetCounterValue(Arguments.GetInt(PositionKey));
            // InitializeCurrentLanguage reapplies the stored culture and returns the language that
            // formats the number.
            numberView.Text = CountersHelper.GetCounterText(value, LanguageHelper.InitializeCurrentLanguage(Activity));
        }
    }
}
