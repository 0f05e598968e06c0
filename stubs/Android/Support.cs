// Stand-in for Xamarin.Android's support libraries (Android.Support.*) on this machine, which has no Android.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager supportFragmentManager;

		public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager { Activity = this };

		internal override void Resume()
		{
			base.Resume();
			SupportFragmentManager.Added.ForEach(f => f.OnResume());
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal FragmentActivity Activity;
		internal readonly List<Fragment> Added = new List<Fragment>();
	}

	public class Fragment : Java.Lang.Object
	{
		public Bundle Arguments { get; set; }
		public FragmentActivity Activity { get; internal set; }
		public View View { get; internal set; }

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public virtual void OnResume()
		{
		}
	}

	public class DialogFragment : Fragment
	{
		public void Show(FragmentManager manager, string tag)
		{
			Activity = manager.Activity;
			// The dialog is built and shown at once and the fragment is never added to the
			// manager, while Android adds it in a fragment transaction that runs later.
			var dialog = OnCreateDialog(null);
			dialog.Dismissed += () => OnDismiss(dialog);
			dialog.Show();
		}

		public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new Android.App.Dialog(Activity)
		{
			View = View = OnCreateView(LayoutInflater.From(Activity), null, savedInstanceState)
		};

		public virtual void OnDismiss(IDialogInterface dialog)
		{
		}
	}

	public abstract class FragmentPagerAdapter : V4.View.PagerAdapter
	{
		readonly FragmentManager manager;

		protected FragmentPagerAdapter(FragmentManager fm)
		{
			manager = fm;
		}

		public abstract Fragment GetItem(int position);

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var fragment = GetItem(position);
			fragment.Activity = manager.Activity;
			fragment.View = fragment.OnCreateView(LayoutInflater.From(manager.Activity), container, null);
			container.AddView(fragment.View);
			manager.Added.Add(fragment);
			return fragment;
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
	}
}

namespace Android.Support.V4.View
{
	using Android.Views;

	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }

		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;

		public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
		}

		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

		public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
	}

	public class ViewPager : ViewGroup
	{
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
		PagerAdapter adapter;
		Java.Lang.Object[] items = new Java.Lang.Object[0];
		int currentItem;

		public ViewPager(Context context) : base(context)
		{
		}

		public int OffscreenPageLimit { get; set; } = 1;

		public PagerAdapter Adapter
		{
			get => adapter;
			set
			{
				for (var i = 0; i < items.Length; i++)
				{
					adapter.DestroyItem(this, i, items[i]);
				}
				RemoveAllViews();
				adapter = value;
				currentItem = 0;
				// Every page is built when the adapter is set, ignoring OffscreenPageLimit, while
				// Android's ViewPager builds only the current page and its neighbours within that
				// limit.
				items = Enumerable.Range(0, value?.Count ?? 0).Select(i => value.InstantiateItem(this, i)).ToArray();
			}
		}

		public int CurrentItem
		{
			get => currentItem;
			set
			{
				// Out-of-range values throw here, while Android's ViewPager clamps them to the
				// first or last page.
				if (value < 0 || value >= items.Length)
				{
					throw new System.ArgumentOutOfRangeException(nameof(value), $"the pager has {items.Length} pages");
				}
				if (value != currentItem)
				{
					currentItem = value;
					listeners.ForEach(l => l.OnPageSelected(value));
				}
			}
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

		internal override View Child(int index) => index >= 0 && index < items.Length ? Children.FirstOrDefault(c => adapter.IsViewFromObject(c, items[index])) : null;

		internal override IEnumerable<View> Shown() => new[] { Child(currentItem) }.Where(v => v != null);

		internal override string Describe() => base.Describe() + $" page {currentItem}/{items.Length}";

		public interface IOnPageChangeListener
		{
			void OnPageSelected(int position);
		}

		public class SimpleOnPageChangeListener : Java.Lang.Object, IOnPageChangeListener
		{
			public virtual void OnPageSelected(int position)
			{
			}
		}
	}
}

namespace Android.Support.V4.Content.Res
{
	public static class ResourcesCompat
	{
		public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => new Drawable { Id = id };
	}
}

namespace Android.Support.V7.App
{
	public class AppCompatActivity : V4.App.FragmentActivity
	{
		public ActionBar SupportActionBar { get; private set; }

		public void SetSupportActionBar(V7.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar { Toolbar = toolbar };
	}

	public class ActionBar : Java.Lang.Object
	{
		internal V7.Widget.Toolbar Toolbar;

		public string Title
		{
			get => Toolbar.Title;
			set => Toolbar.Title = value;
		}
	}
}

namespace Android.Support.V7.Widget
{
	public class Toolbar : ViewGroup
	{
		public Toolbar(Context context) : base(context)
		{
		}

		public string Title { get; set; }

		internal override string Describe() => base.Describe() + (Title == null ? "" : $" \"{Title}\"");
	}
}

namespace Android.Support.Design.Widget
{
	using Android.Support.V4.View;

	public class TabLayout : ViewGroup
	{
		ViewPager pager;

		public TabLayout(Context context) : base(context)
		{
		}

		/// <summary>
		/// Only remembers the pager; no tabs are built, while Android's TabLayout makes a tab from
		/// each page title and changes page on a tab tap.
		/// </summary>
		public void SetupWithViewPager(ViewPager viewPager) => pager = viewPager;

		internal override string Describe() => base.Describe() + (pager?.Adapter == null ? "" :
			" " + string.Join(" | ", Enumerable.Range(0, pager.Adapter.Count).Select(i => (i == pager.CurrentItem ? "*" : "") + pager.Adapter.GetPageTitle(i))));
	}
}
