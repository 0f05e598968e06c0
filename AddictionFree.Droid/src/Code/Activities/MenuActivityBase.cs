/*
 * Base activity that installs the toolbar and an optional navigation menu. Subclasses call
 * Initialize after SetContentView. Menu item ids 0 to 3 index into menuActivities, so the titles
 * array and the type array must stay in the same order.
 */
using System;
using Android.Content;
using Android.Support.V7.App;
using Android.Views;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Activities
{
    public class MenuActivityBase : AppCompatActivity
    {
        static readonly Type[] menuActivities = { typeof(HomeActivity), typeof(ChallengeActivity), typeof(RemindersActivity), typeof(SettingsActivity) };

        bool showMenu;

        protected void Initialize(string title, bool showMenu = true)
        {
            this.showMenu = showMenu;
            SetSupportActionBar(FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.Title = title;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            if (showMenu)
            {
                string[] titles = { ToolbarTitles.Home, ToolbarTitles.Challenge, ToolbarTitles.Reminders, ToolbarTitles.Settings };
                for (int i = 0; i < titles.Length; i++)
                {
                    menu.Add(Menu.None, i, i, titles[i]);
                }
            }
            // Returning false when showMenu is off keeps any menu from being displayed.
            return showMenu;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The item id is the array index, and each selection starts a new instance of the
            // mapped activity.
            StartActivity(new Intent(this, menuActivities[item.ItemId]));
            return true;
        }
    }
}
