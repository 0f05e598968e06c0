// Stand-in for Xamarin.Android's Android.Content, Android.Content.Res, Android.Content.PM and Android.Preferences on this machine, which has no Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content.Res;
using Android.Host;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm";
		public const string NotificationService = "notification";
		public const string VibratorService = "vibrator";

		public Resources Resources { get; } = new Resources();
		public AssetManager Assets { get; } = new AssetManager();
		public string PackageName => AppInfo.PackageName;

		/// <summary>
		/// Returns a new manager on every call, whereas Android hands back the same service object
		/// each time for a context.
		/// </summary>
		public Java.Lang.Object GetSystemService(string name) => name switch
		{
			AlarmService => new AlarmManager(),
			NotificationService => new NotificationManager(),
			VibratorService => new OS.Vibrator(),
			_ => null
		};

		public virtual void StartActivity(Intent intent) => Device.Current.StartActivity(null, intent, -1);
	}

	[Flags]
	public enum ActivityFlags
	{
		ClearTask = 0x8000,
		NoAnimation = 0x10000,
		NewTask = 0x10000000
	}

	public class Intent : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
		internal Type Component;

		public Intent()
		{
		}

		public Intent(Context packageContext, Type type)
		{
			Component = type;
		}

		public ActivityFlags Flags { get; set; }

		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		internal Intent Put(string name, object value)
		{
			Extras[name] = value;
			return this;
		}

		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);

		public string GetStringExtra(string name) => Extras.GetValueOrDefault(name) as string;
		public int GetIntExtra(string name, int defaultValue) => Extras.GetValueOrDefault(name) is int i ? i : defaultValue;
		public bool GetBooleanExtra(string name, bool defaultValue) => Extras.GetValueOrDefault(name) is bool b ? b : defaultValue;
	}

	public interface IDialogInterface
	{
		void Dismiss();
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; }
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		void Apply();
		bool Commit();
	}

	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		internal static readonly SharedPreferences Instance = new SharedPreferences();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		string file;

		internal void Load(string dir)
		{
			lock (values)
			{
				file = Path.Combine(dir, "prefs.json");
				values.Clear();
				if (!File.Exists(file))
				{
					return;
				}
				foreach (var (key, e) in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
				{
					values[key] = e.ValueKind switch
					{
						JsonValueKind.Number => e.GetInt32(),
						JsonValueKind.True => true,
						JsonValueKind.False => false,
						_ => e.GetString()
					};
				}
			}
		}

		T Get<T>(string key, T defValue)
		{
			lock (values)
			{
				if (!values.TryGetValue(key, out var value))
				{
					return defValue;
				}
				if (value is T t)
				{
					return t;
				}
				throw new InvalidCastException($"java.lang.ClassCastException: {value.GetType().Name} cannot be cast to {typeof(T).Name} ({key})");
			}
		}

		public string GetString(string key, string defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public ISharedPreferencesEditor Edit() => new Editor(this);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly List<Action<Dictionary<string, object>>> changes = new List<Action<Dictionary<string, object>>>();
			bool clear;

			public Editor(SharedPreferences prefs)
			{
				this.prefs = prefs;
			}

			ISharedPreferencesEditor Change(Action<Dictionary<string, object>> change)
			{
				changes.Add(change);
				return this;
			}

			public ISharedPreferencesEditor PutString(string key, string value) => Change(v => v[key] = value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Change(v => v[key] = value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Change(v => v[key] = value);
			public ISharedPreferencesEditor Remove(string key) => Change(v => v.Remove(key));

			public ISharedPreferencesEditor Clear()
			{
				clear = true;
				return this;
			}

			/// <summary>
			/// Writes the file at once. Android's apply updates memory at once but writes to disk
			/// in the background.
			/// </summary>
			public void Apply() => Commit();

			public bool Commit()
			{
				var values = prefs.values;
				lock (values)
				{
					if (clear)
					{
						values.Clear();
					}
					changes.ForEach(c => c(values));
					changes.Clear();
					clear = false;
					foreach (var key in values.Where(v => v.Value == null).Select(v => v.Key).ToList())
					{
						values.Remove(key);
					}
					File.WriteAllText(prefs.file, JsonSerializer.Serialize(values));
				}
				return true;
			}
		}
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		/// <summary>
		/// Ignores defPackage and looks only in the app's own Resource class, whereas Android looks
		/// in the named package.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage) => AppInfo.Id(defType, name);

		public class Theme : Java.Lang.Object
		{
		}
	}

	public class AssetManager : Java.Lang.Object
	{
		internal string PathOf(string name)
		{
			var path = Path.Combine(AppInfo.Dir, "Assets", name);
			return File.Exists(path) ? path : throw new FileNotFoundException("Asset not found: " + name, path);
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		ScreenSize = 0x400
	}

	public enum ScreenOrientation
	{
		Landscape = 0
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		/// <summary>
		/// Ignores the context and always returns one shared store. Its Commit writes to the file
		/// set by Load, so it fails before Load has run, while Android's store needs no such step.
		/// </summary>
		public static Content.ISharedPreferences GetDefaultSharedPreferences(Content.Context context) => Content.SharedPreferences.Instance;
	}

	public class PreferenceFragment : App.Fragment
	{
	}
}
