/*
 * Renames the base Initialize flag to withTabs; it still only controls whether the options menu
 * shows.
 */
namespace AddictionFree.Droid.Code.Activities
{
    public class MenuFragmentActivityBase : MenuActivityBase
    {
        protected new void Initialize(string title, bool withTabs = true)
        {
            base.Initialize(title, withTabs);
        }
    }
}
