// Stand-in for Xamarin.Android's Android.Views and Android.Views.Animations on this machine, which has no Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.Util;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	[Flags]
	public enum GravityFlags
	{
		Left = 3,
		Right = 5
	}

	public class View : Java.Lang.Object
	{
		internal string Name;
		internal int BackgroundId;
		internal ViewGroup ParentGroup;

		public View(Context context)
		{
			Context = context;
		}

		public View(Context context, IAttributeSet attrs) : this(context)
		{
		}

		public event EventHandler Click;

		public Context Context { get; }
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Selected { get; set; }
		public bool Clickable { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
		public Animations.Animation Animation { get; private set; }
		/// <summary>
		/// No measuring is done: match_parent and wrap_content both take the parent's size, or the
		/// window's for a view without a parent, while Android sizes wrap_content to the content.
		/// </summary>
		public int Width => Size(LayoutParameters.Width, ParentGroup?.Width ?? WindowManager.Metrics.WidthPixels);
		public int Height => Size(LayoutParameters.Height, ParentGroup?.Height ?? WindowManager.Metrics.HeightPixels);

		static int Size(int param, int parent) => param >= 0 ? param : parent;

		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		public void SetBackgroundResource(int resid) => BackgroundId = resid;

		public void StartAnimation(Animations.Animation animation) => Animation = animation;

		public View FindViewById(int id) => Find(v => v.Id == id);

		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

		internal virtual View Find(Predicate<View> match) => match(this) ? this : null;

		internal virtual string Describe()
		{
			var text = GetType().Name;
			if (!Enabled)
			{
				text += " disabled";
			}
			if (Selected)
			{
				text += " selected";
			}
			if (BackgroundId != 0)
			{
				text += " bg=" + AppInfo.Name(BackgroundId);
			}
			if (Animation != null)
			{
				text += " anim=" + Animation.Name;
			}
			return text;
		}
	}

	public class ViewGroup : View
	{
		internal readonly List<View> Children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		public int ChildCount => Children.Count;

		public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;

		public void AddView(View child)
		{
			if (child.ParentGroup != null)
			{
				throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			}
			child.ParentGroup = this;
			Children.Add(child);
		}

		public void AddView(View child, LayoutParams @params)
		{
			child.LayoutParameters = @params;
			AddView(child);
		}

		public void RemoveView(View view)
		{
			if (Children.Remove(view))
			{
				view.ParentGroup = null;
			}
		}

		public void RemoveAllViews()
		{
			Children.ForEach(c => c.ParentGroup = null);
			Children.Clear();
		}

		internal virtual IEnumerable<View> Shown() => Children;

		internal virtual View Child(int index) => GetChildAt(index);

		internal override View Find(Predicate<View> match)
		{
			var found = base.Find(match);
			for (var i = 0; found == null && i < Children.Count; i++)
			{
				found = Children[i].Find(match);
			}
			return found;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			/// <summary>
			/// Margins are dropped, while Android stores them on the params.
			/// </summary>
			public void SetMargins(int left, int top, int right, int bottom)
			{
			}
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;

		LayoutInflater(Context context)
		{
			this.context = context;
		}

		public static LayoutInflater From(Context context) => new LayoutInflater(context);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var view = Inflater.Inflate(context, resource);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}
	}

	public static class Menu
	{
		public const int None = 0;
	}

	public interface IMenu
	{
		IMenuItem Add(int groupId, int itemId, int order, string title);
	}

	public interface IMenuItem
	{
		int ItemId { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1
	}

	public class MotionEvent : Java.Lang.Object
	{
		readonly float x, y;

		internal MotionEvent(MotionEventActions action, float x, float y)
		{
			Action = action;
			this.x = x;
			this.y = y;
		}

		public MotionEventActions Action { get; }
		public float GetX() => x;
		public float GetY() => y;
	}

	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener listener;
		long lastDown = long.MinValue / 2;

		public GestureDetector(Context context, IOnGestureListener listener)
		{
			this.listener = listener;
		}

		public bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action != MotionEventActions.Down)
			{
				return false;
			}
			var now = Environment.TickCount64;
			var handled = listener.OnDown(e);
			// Down events are timed only against the last counted down, with no distance check,
			// while Android times the second down from the first up, between 40 and 300 ms, and
			// needs it near the first tap.
			if (now - lastDown <= 300 && listener is IOnDoubleTapListener doubleTap)
			{
				lastDown = long.MinValue / 2;
				return doubleTap.OnDoubleTap(e) | handled;
			}
			lastDown = now;
			return handled;
		}

		public interface IOnGestureListener
		{
			bool OnDown(MotionEvent e);
		}

		public interface IOnDoubleTapListener
		{
			bool OnDoubleTap(MotionEvent e);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
		{
			public virtual bool OnDown(MotionEvent e) => false;
			public virtual bool OnDoubleTap(MotionEvent e) => false;
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 0x80,
		Fullscreen = 0x400
	}

	public class Window : Java.Lang.Object
	{
		internal WindowManagerFlags Flags;

		public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	public class Display : Java.Lang.Object
	{
		public void GetMetrics(DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = WindowManager.Metrics.WidthPixels;
			outMetrics.HeightPixels = WindowManager.Metrics.HeightPixels;
		}
	}
}

namespace Android.Views.Animations
{
	public class Animation : Java.Lang.Object
	{
		internal string Name;
	}

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id) => new Animation { Name = AppInfo.Name(id) ?? throw new ArgumentException("no animation resource " + id) };
	}

	public class LinearInterpolator : Java.Lang.Object, IInterpolator
	{
	}

	public interface IInterpolator : Android.Animation.ITimeInterpolator
	{
	}
}
