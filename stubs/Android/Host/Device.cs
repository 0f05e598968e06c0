// Stand-in for an Android phone on this machine, which has no Android: runs the app's activities and takes a user's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	public sealed class Device : IDisposable
	{
		internal readonly Loop Loop = new Loop();
		internal readonly List<Dialog> Dialogs = new List<Dialog>();
		internal readonly List<MediaPlayer> Playing = new List<MediaPlayer>();
		readonly List<Activity> stack = new List<Activity>();
		readonly List<(long Trigger, PendingIntent Pending)> alarms = new List<(long, PendingIntent)>();
		readonly List<(int Id, Notification Notification)> posted = new List<(int, Notification)>();
		readonly Dictionary<List<string>, int> printed = new Dictionary<List<string>, int>();
		readonly Context context = new Context();

		public Device(string dataDir)
		{
			Directory.CreateDirectory(dataDir);
			SharedPreferences.Instance.Load(dataDir);
			Current = this;
		}

		public static Device Current { get; private set; }

		public List<string> Toasts { get; } = new List<string>();
		public List<string> Notifications { get; } = new List<string>();
		public List<string> Sounds { get; } = new List<string>();
		public List<string> Vibrations { get; } = new List<string>();

		public Activity Top => On(() => stack.LastOrDefault());
		public IReadOnlyList<Activity> Stack => On(() => stack.ToList());
		public IReadOnlyList<(long TriggerAtMillis, Intent Intent)> Alarms => On(() => alarms.Select(a => (a.Trigger, a.Pending.Intent)).ToList());
		public object Dialog => On(() => Dialogs.LastOrDefault(d => d.Context == Top || !(d.Context is Activity)));

		T On<T>(Func<T> f)
		{
			var result = default(T);
			Loop.Invoke(() => result = f());
			return result;
		}

		public string Screen() => On(Print);

		public View Find(string path) => On(() => Resolve(path));

		public T Run<T>(Func<T> f)
		{
			var result = On(f);
			Loop.Settle();
			return result;
		}

		public void Run(Action a)
		{
			Loop.Invoke(a);
			Loop.Settle();
		}

		public void Launch() => Run(() => StartActivity(null, new Intent(context, AppInfo.Launcher), -1));

		public void Start(string activity, params string[] extras) => Run(() =>
		{
			var intent = new Intent(context, AppInfo.ActivityType(activity));
			foreach (var extra in extras)
			{
				var (key, value) = (extra.Split('=')[0], extra.Substring(extra.IndexOf('=') + 1));
				intent.Put(key, int.TryParse(value, out var i) ? i : bool.TryParse(value, out var b) ? b : value);
			}
			StartActivity(null, intent, -1);
		});

		public void Tap(string path) => Run(() =>
		{
			var view = Resolve(path);
			for (var v = view; v != null; v = v.ParentGroup)
			{
				if (v.Visibility != ViewStates.Visible)
				{
					throw new InvalidOperationException($"'{path}' is not shown");
				}
			}
			if (!view.Enabled)
			{
				throw new InvalidOperationException($"'{path}' is disabled");
			}
			if (view is CompoundButton button)
			{
				button.Checked = view is RadioButton || !button.Checked;
			}
			if (!view.PerformClick() && !(view is CompoundButton))
			{
				throw new InvalidOperationException($"nothing handles a tap on '{path}'");
			}
		});

		public void Type(string path, string text) => Run(() => (Resolve(path) as EditText ?? throw new InvalidOperationException($"'{path}' is not a text field")).Text = text);

		public void Page(string path, int n) => Run(() => (Resolve(path) as Support.V4.View.ViewPager ?? throw new InvalidOperationException($"'{path}' is not a pager")).CurrentItem = n);

		public void Swipe(bool left) => Run(() =>
		{
			var top = Top ?? throw new InvalidOperationException("no activity");
			// Only a down and an up are sent here, with no move events between them, while a real
			// swipe on Android delivers a stream of moves.
			top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, left ? 800 : 200, 960));
			top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, left ? 200 : 800, 960));
		});

		public void DoubleTap(string path) => Run(() =>
		{
			var view = Resolve(path);
			for (var i = 0; i < 4; i++)
			{
				// The touches go straight to the view's OnTouchEvent, not through the activity and
				// parent views as Android would route them.
				view.OnTouchEvent(new MotionEvent(i % 2 == 0 ? MotionEventActions.Down : MotionEventActions.Up, view.Width / 2f, view.Height / 2f));
			}
		});

		public void Menu(string item) => Run(() =>
		{
			var top = Top ?? throw new InvalidOperationException("no activity");
			var items = MenuOf(top).Items;
			var chosen = int.TryParse(item, out var n) && n >= 0 && n < items.Count ? items[n]
				: items.FirstOrDefault(i => string.Equals(i.Title, item, StringComparison.OrdinalIgnoreCase)) ?? throw new InvalidOperationException($"no menu item '{item}'");
			top.OnOptionsItemSelected(chosen);
		});

		public void Choose(int n) => Run(() => (Dialog as AlertDialog ?? throw new InvalidOperationException("no dialog with a list")).Choose(n));

		public void Time(int hour, int minute) => Run(() => (Dialog as TimePickerDialog ?? throw new InvalidOperationException("no time picker")).SetTime(hour, minute));

		public void Back() => Run(() =>
		{
			if (Dialog is Dialog dialog)
			{
				dialog.Dismiss();
			}
			else
			{
				(Top ?? throw new InvalidOperationException("no activity")).OnBackPressed();
			}
		});

		public void Wait(double seconds) => Loop.Sleep(seconds);

		/// <summary>
		/// Every alarm fires at once, whatever its trigger time, while Android's AlarmManager
		/// delivers each one only when its time comes.
		/// </summary>
		public void FireAlarms() => Run(() =>
		{
			var due = alarms.ToList();
			alarms.Clear();
			due.ForEach(a => Send(a.Pending));
		});

		public void OpenNotification(int n) => Run(() =>
		{
			if (n < 0 || n >= posted.Count)
			{
				throw new InvalidOperationException($"no notification {n}");
			}
			var notification = posted[n].Notification;
			if (notification.AutoCancel)
			{
				posted.RemoveAt(n);
			}
			Send(notification.ContentIntent);
		});

		public void Dispose()
		{
			try
			{
				Loop.Invoke(() =>
				{
					foreach (var activity in Enumerable.Reverse(stack.ToList()))
					{
						Close(activity);
					}
					Playing.Clear();
				});
			}
			finally
			{
				Loop.Stop();
			}
		}

		internal void StartActivity(Activity caller, Intent intent, int requestCode) => Loop.Post(() =>
		{
			var type = intent.Component ?? throw new InvalidOperationException("the intent names no activity");
			// ClearTask acts alone here, while Android honours it only together with NewTask.
			if (intent.Flags.HasFlag(ActivityFlags.ClearTask))
			{
				foreach (var old in Enumerable.Reverse(stack.ToList()))
				{
					Close(old);
				}
			}
			else if (Top is { Resumed: true } top)
			{
				top.Pause();
			}
			var activity = (Activity)Activator.CreateInstance(type, true);
			activity.Intent = intent;
			if (requestCode >= 0)
			{
				activity.Caller = caller;
				activity.RequestCode = requestCode;
			}
			stack.Add(activity);
			activity.Create();
			if (!activity.IsFinishing && Top == activity)
			{
				activity.Resume();
			}
		});

		internal void Finish(Activity activity) => Loop.Post(() =>
		{
			if (!stack.Contains(activity))
			{
				return;
			}
			var wasTop = activity == Top;
			Close(activity, () =>
			{
				if (activity.Caller != null && stack.Contains(activity.Caller))
				{
					activity.Caller.DeliverResult(activity);
				}
				if (wasTop)
				{
					Loop.Post(() =>
					{
						if (Top is { Resumed: false, IsFinishing: false } next)
						{
							next.Resume();
						}
					});
				}
			});
		});

		void Close(Activity activity, Action beforeDestroy = null)
		{
			if (activity.Resumed)
			{
				activity.Pause();
			}
			stack.Remove(activity);
			Dialogs.RemoveAll(d => d.Context == activity);
			beforeDestroy?.Invoke();
			activity.Destroy();
		}

		internal void SetAlarm(long triggerAtMillis, PendingIntent operation)
		{
			alarms.RemoveAll(a => a.Pending.Matches(operation));
			alarms.Add((triggerAtMillis, operation));
		}

		internal void Notify(int id, Notification notification)
		{
			posted.RemoveAll(p => p.Id == id);
			posted.Add((id, notification));
			Notifications.Add(notification.ToString());
		}

		internal void Play(MediaPlayer player)
		{
			if (!Playing.Contains(player))
			{
				Playing.Add(player);
			}
			Sounds.Add(player.ToString());
		}

		void Send(PendingIntent pending)
		{
			if (pending.Broadcast)
			{
				((BroadcastReceiver)Activator.CreateInstance(pending.Intent.Component, true)).OnReceive(context, pending.Intent);
			}
			else
			{
				StartActivity(null, pending.Intent, -1);
			}
		}

		static OptionsMenu MenuOf(Activity activity)
		{
			if (activity.Menu == null)
			{
				activity.Menu = new OptionsMenu();
				if (!activity.OnCreateOptionsMenu(activity.Menu))
				{
					activity.Menu.Items.Clear();
				}
			}
			return activity.Menu;
		}

		static string NameOf(View view) => view.Name ?? AppInfo.Name(view.Id);

		View Resolve(string path)
		{
			var roots = new List<View>();
			if (Dialog is Dialog dialog)
			{
				roots.AddRange(dialog.Views());
			}
			roots.Add(Top?.Content);
			foreach (var root in roots)
			{
				var view = root;
				foreach (var part in path.Split('/'))
				{
					view = view == null ? null : int.TryParse(part, out var i) ? (view as ViewGroup)?.Child(i) : view.Find(v => NameOf(v) == part);
				}
				if (view != null)
				{
					return view;
				}
			}
			throw new InvalidOperationException($"no view '{path}' on {Top?.GetType().Name ?? "the screen"}");
		}

		string Print()
		{
			var text = new StringBuilder();
			var top = Top;
			if (top == null)
			{
				text.AppendLine("(no activity)");
			}
			else
			{
				var title = (top as AppCompatActivity)?.SupportActionBar?.Title;
				text.AppendLine(top.GetType().Name + (title == null ? "" : $" \"{title}\""));
				PrintView(text, top.Content, 1, null);
				var menu = MenuOf(top).Items;
				if (menu.Count > 0)
				{
					text.AppendLine("  menu: " + string.Join(" | ", menu));
				}
			}
			if (Dialog is Dialog dialog)
			{
				text.AppendLine("dialog " + dialog.Describe());
				foreach (var view in dialog.Views())
				{
					PrintView(text, view, 1, null);
				}
			}
			foreach (var (label, list) in new[] { ("toast", Toasts), ("notification", Notifications), ("sound", Sounds), ("vibration", Vibrations) })
			{
				foreach (var item in list.Skip(printed.GetValueOrDefault(list)))
				{
					text.AppendLine($"{label}: {item}");
				}
				printed[list] = list.Count;
			}
			foreach (var (trigger, pending) in alarms)
			{
				text.AppendLine($"alarm: {DateTimeOffset.FromUnixTimeMilliseconds(trigger).LocalDateTime:yyyy-MM-dd HH:mm} {pending.Intent.Component.Name}");
			}
			if (Playing.Count > 0)
			{
				text.AppendLine("playing: " + string.Join(", ", Playing));
			}
			return text.ToString();
		}

		static void PrintView(StringBuilder text, View view, int depth, string label)
		{
			if (view == null || view.Visibility != ViewStates.Visible)
			{
				return;
			}
			var name = NameOf(view);
			var line = view.Describe();
			if (label != null || name != null || !(view is ViewGroup) || line != view.GetType().Name)
			{
				text.Append(' ', depth * 2).AppendLine($"{label}{name ?? "-"} {line}");
				depth++;
			}
			if (view is ViewGroup group)
			{
				var i = 0;
				foreach (var child in group.Shown())
				{
					PrintView(text, child, depth, group is ListView ? $"[{i++}] " : null);
				}
			}
		}
	}
}
