// Stand-in for Xamarin.Android's Android.App on this machine, which has no Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Theme { get; set; }
		public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	public class Activity : Context
	{
		internal Activity Caller;
		internal int RequestCode = -1;
		internal Result ResultCode;
		internal Intent ResultData;
		internal bool Resumed;
		internal View Content;
		internal OptionsMenu Menu;
		FragmentManager fragmentManager;

		public Intent Intent { get; set; }
		public bool IsFinishing { get; private set; }
		public Window Window { get; } = new Window();
		public IWindowManager WindowManager { get; } = new Host.WindowManager();
		public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager { Activity = this };
		public LayoutInflater LayoutInflater => LayoutInflater.From(this);

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
		}

		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		/// <summary>
		/// Always returns false and reaches no view in this stub, whereas Android's Activity passes
		/// the event to its window and views.
		/// </summary>
		public virtual bool DispatchTouchEvent(MotionEvent ev) => false;

		public virtual void OnBackPressed() => Finish();

		internal void Create() => OnCreate(null);
		internal virtual void Resume()
		{
			Resumed = true;
			OnResume();
		}
		internal void Pause()
		{
			Resumed = false;
			OnPause();
		}
		internal void Destroy() => OnDestroy();
		internal void DeliverResult(Activity from) => OnActivityResult(from.RequestCode, from.ResultCode, from.ResultData);

		public void SetContentView(int layoutResID) => Content = Inflater.Inflate(this, layoutResID);

		public View FindViewById(int id) => Content?.FindViewById(id);

		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

		public override void StartActivity(Intent intent) => Device.Current.StartActivity(this, intent, -1);

		public void StartActivityForResult(Intent intent, int requestCode) => Device.Current.StartActivity(this, intent, requestCode);

		public void SetResult(Result resultCode) => SetResult(resultCode, null);

		public void SetResult(Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public void Finish()
		{
			if (!IsFinishing)
			{
				IsFinishing = true;
				Device.Current.Finish(this);
			}
		}

		/// <summary>
		/// Does nothing in this stub, whereas on Android it sets the enter and exit animations of
		/// the next transition.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim)
		{
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal Activity Activity;
	}

	public class Fragment : Java.Lang.Object
	{
		public Bundle Arguments { get; set; }
		public Activity Activity { get; internal set; }

		public virtual void OnCreate(Bundle savedInstanceState)
		{
		}
	}

	public class DialogFragment : Fragment
	{
		/// <summary>
		/// Creates and shows the dialog at once and ignores the tag. Android instead adds the
		/// fragment through a transaction that runs later, and OnCreateDialog is called then.
		/// </summary>
		public void Show(FragmentManager manager, string tag)
		{
			Activity = manager.Activity;
			OnCreateDialog(null).Show();
		}

		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		internal event Action Dismissed;
		internal View View;

		public Dialog(Context context)
		{
			Context = context;
		}

		public Context Context { get; }
		public bool IsShowing { get; private set; }

		public void Show()
		{
			if (!IsShowing)
			{
				IsShowing = true;
				Device.Current.Dialogs.Add(this);
			}
		}

		public void Dismiss()
		{
			if (IsShowing)
			{
				IsShowing = false;
				Device.Current.Dialogs.Remove(this);
				Dismissed?.Invoke();
			}
		}

		internal virtual IEnumerable<View> Views()
		{
			if (View != null)
			{
				yield return View;
			}
		}

		internal virtual string Describe() => GetType().Name;
	}

	public class AlertDialog : Dialog
	{
		internal string Title, Message;
		internal string[] Items;
		internal int CheckedItem = -1;
		internal EventHandler<DialogClickEventArgs> ItemClick;
		readonly List<View> buttons = new List<View>();

		protected AlertDialog(Context context) : base(context)
		{
		}

		internal void AddButton(string name, int which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var button = new Button(Context) { Text = text, Name = name };
			button.Click += (s, e) =>
			{
				handler?.Invoke(this, new DialogClickEventArgs(which));
				Dismiss();
			};
			buttons.Add(button);
		}

		internal void Choose(int which)
		{
			if (Items == null || which < 0 || which >= Items.Length)
			{
				throw new ArgumentOutOfRangeException(nameof(which), $"the dialog has {Items?.Length ?? 0} items");
			}
			CheckedItem = which;
			ItemClick?.Invoke(this, new DialogClickEventArgs(which));
		}

		internal override IEnumerable<View> Views()
		{
			var views = new List<View>(base.Views());
			views.AddRange(buttons);
			return views;
		}

		internal override string Describe()
		{
			var text = GetType().Name + (Title == null ? "" : $" \"{Title}\"");
			if (Message != null)
			{
				text += $" message \"{Message}\"";
			}
			if (Items != null)
			{
				text += " items: " + string.Join(" | ", Items.Select((item, i) => (i == CheckedItem ? "*" : "") + item));
			}
			return text;
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;

			public Builder(Context context)
			{
				dialog = new AlertDialog(context);
			}

			public Builder SetTitle(string title)
			{
				dialog.Title = title;
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.Message = message;
				return this;
			}

			public Builder SetView(View view)
			{
				dialog.View = view;
				if (view.Id == 0)
				{
					view.Name ??= "view";
				}
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.AddButton("positive", -1, text, handler);
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.AddButton("negative", -2, text, handler);
				return this;
			}

			public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.Items = items;
				dialog.CheckedItem = checkedItem;
				dialog.ItemClick = handler;
				return this;
			}

			public AlertDialog Create() => dialog;
		}
	}

	public class TimePickerDialog : AlertDialog
	{
		readonly EventHandler<TimeSetEventArgs> callBack;
		readonly int hourOfDay, minute;

		/// <summary>
		/// Ignores is24HourView, which on Android chooses between the 12-hour and 24-hour picker.
		/// </summary>
		public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
		{
			this.callBack = callBack;
			this.hourOfDay = hourOfDay;
			this.minute = minute;
		}

		internal void SetTime(int hour, int min)
		{
			callBack?.Invoke(this, new TimeSetEventArgs(hour, min));
			Dismiss();
		}

		internal override string Describe() => $"TimePickerDialog {hourOfDay:00}:{minute:00}";

		public class TimeSetEventArgs : EventArgs
		{
			public TimeSetEventArgs(int hourOfDay, int minute)
			{
				HourOfDay = hourOfDay;
				Minute = minute;
			}

			public int HourOfDay { get; }
			public int Minute { get; }
		}
	}

	public enum AlarmType
	{
		RtcWakeup = 0
	}

	[Flags]
	public enum PendingIntentFlags
	{
		UpdateCurrent = 0x8000000
	}

	public class PendingIntent : Java.Lang.Object
	{
		internal Intent Intent;
		internal int RequestCode;
		internal bool Broadcast;

		/// <summary>
		/// The flags are ignored in this stub. On Android, UpdateCurrent keeps a matching pending
		/// intent but replaces its extras.
		/// </summary>
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
			new PendingIntent { Intent = intent, RequestCode = requestCode, Broadcast = true };

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
			new PendingIntent { Intent = intent, RequestCode = requestCode };

		internal bool Matches(PendingIntent other) =>
			other.Broadcast == Broadcast && other.RequestCode == RequestCode && other.Intent.Component == Intent.Component;
	}

	public class AlarmManager : Java.Lang.Object
	{
		/// <summary>
		/// Ignores the alarm type, which Android uses to choose the clock and whether the alarm
		/// wakes the device.
		/// </summary>
		public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Device.Current.SetAlarm(triggerAtMillis, operation);
	}

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text;
		internal PendingIntent ContentIntent;
		internal bool AutoCancel;

		public override string ToString() => $"{Title}: {Text}";

		public class Builder : Java.Lang.Object
		{
			readonly Notification notification = new Notification();

			public Builder(Context context)
			{
			}

			public Builder SetContentTitle(string title)
			{
				notification.Title = title;
				return this;
			}

			public Builder SetContentText(string text)
			{
				notification.Text = text;
				return this;
			}

			/// <summary>
			/// Ignores the icon. Android refuses to post a notification that has no valid small
			/// icon.
			/// </summary>
			public Builder SetSmallIcon(int icon) => this;

			public Builder SetAutoCancel(bool autoCancel)
			{
				notification.AutoCancel = autoCancel;
				return this;
			}

			public Builder SetContentIntent(PendingIntent intent)
			{
				notification.ContentIntent = intent;
				return this;
			}

			public Notification Build() => notification;
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void Notify(int id, Notification notification) => Device.Current.Notify(id, notification);
	}
}
