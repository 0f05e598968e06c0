// Stand-in for Xamarin.Android's Android.OS, Android.Util, Android.Text, Android.Graphics, Android.Media and Android.Animation on this machine, which has no Android.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Host;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void PutString(string key, string value) => values[key] = value;
		public void PutInt(string key, int value) => values[key] = value;
		public string GetString(string key) => values.GetValueOrDefault(key) as string;
		public int GetInt(string key) => values.GetValueOrDefault(key) is int i ? i : 0;
	}

	public abstract class CountDownTimer : Java.Lang.Object
	{
		readonly long millisInFuture, countDownInterval;
		int run;

		protected CountDownTimer(long millisInFuture, long countDownInterval)
		{
			this.millisInFuture = millisInFuture;
			this.countDownInterval = countDownInterval;
		}

		public abstract void OnTick(long millisUntilFinished);
		public abstract void OnFinish();

		public CountDownTimer Start()
		{
			var id = ++run;
			var end = Environment.TickCount64 + millisInFuture;
			Device.Current.Loop.Post(() => Tick(id, end));
			return this;
		}

		void Tick(int id, long end)
		{
			if (id != run)
			{
				return;
			}
			var left = end - Environment.TickCount64;
			if (left <= 0)
			{
				run++;
				OnFinish();
				return;
			}
			OnTick(left);
			Device.Current.Loop.Post(() => Tick(id, end), Math.Min(countDownInterval, left));
		}

		public void Cancel() => run++;
	}

	public enum BuildVersionCodes
	{
		O = 26
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Always reports API level 26, while a real device reports its own.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.O;
		}
	}

	public class VibrationEffect : Java.Lang.Object
	{
		public const int DefaultAmplitude = -1;
		long milliseconds;

		/// <summary>
		/// The amplitude is ignored and nothing is checked, while Android throws for a non-positive
		/// duration or an amplitude outside 1 to 255 other than DefaultAmplitude.
		/// </summary>
		public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect { milliseconds = milliseconds };

		public override string ToString() => milliseconds + " ms";
	}

	public class Vibrator : Java.Lang.Object
	{
		public void Vibrate(long milliseconds) => Device.Current.Vibrations.Add(milliseconds + " ms");

		public void Vibrate(VibrationEffect vibe) => Device.Current.Vibrations.Add(vibe.ToString());
	}
}

namespace Android.Util
{
	public static class Log
	{
		public static int Error(string tag, string msg)
		{
			// Writes only when the DEBUG environment variable is set and returns 0, while
			// Android's Log.e always logs and returns the bytes written.
			if (Environment.GetEnvironmentVariable("DEBUG") != null)
			{
				Console.Error.WriteLine($"E/{tag}: {msg}");
			}
			return 0;
		}
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
	}

	public interface IAttributeSet
	{
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassNumber = 2,
		NumberFlagSigned = 0x1000
	}
}

namespace Android.Graphics
{
	public enum TypefaceStyle
	{
		Normal = 0
	}

	public class Typeface : Java.Lang.Object
	{
		internal string Path;

		/// <summary>
		/// Nothing is opened here, while Android throws when the font asset is missing.
		/// </summary>
		public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface { Path = mgr.PathOf(path) };
	}

	public struct Color
	{
		public byte R, G, B;

		public static Color Rgb(int red, int green, int blue) => new Color { R = (byte)red, G = (byte)green, B = (byte)blue };
	}

	public class Bitmap : Java.Lang.Object
	{
		public int Width { get; internal set; }
		public int Height { get; internal set; }
	}

	public static class BitmapFactory
	{
		static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

		public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length)
		{
			// Only a PNG header is read, for width and height; other data gives null, while
			// Android also decodes formats such as JPEG.
			var png = length >= 24 && data.AsSpan(offset, 8).SequenceEqual(Png);
			int At(int i) => data[offset + i] << 24 | data[offset + i + 1] << 16 | data[offset + i + 2] << 8 | data[offset + i + 3];
			return Task.FromResult(png ? new Bitmap { Width = At(16), Height = At(20) } : null);
		}
	}

	public class Matrix : Java.Lang.Object
	{
		float scaleX = 1, scaleY = 1, dx, dy;

		public bool IsIdentity => scaleX == 1 && scaleY == 1 && dx == 0 && dy == 0;

		public void SetScale(float sx, float sy)
		{
			scaleX = sx;
			scaleY = sy;
			dx = dy = 0;
		}

		public bool PostTranslate(float dx, float dy)
		{
			this.dx += dx;
			this.dy += dy;
			return true;
		}

		public override string ToString() => $"scale={scaleX:0.##}x{scaleY:0.##} at {dx:0},{dy:0}";
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		internal int Id;
		internal Bitmap Bitmap;

		public int IntrinsicWidth => Bitmap?.Width ?? -1;
		public int IntrinsicHeight => Bitmap?.Height ?? -1;

		public override string ToString() => Bitmap != null ? $"bitmap {Bitmap.Width}x{Bitmap.Height}" : AppInfo.Name(Id);
	}
}

namespace Android.Media
{
	public class MediaPlayer : Java.Lang.Object
	{
		internal string Name;

		public static MediaPlayer Create(Context context, int resid) => new MediaPlayer { Name = AppInfo.Name(resid) ?? throw new ArgumentException("no raw resource " + resid) };

		public bool Looping { get; set; }

		public void Start() => Device.Current.Play(this);

		public void Stop() => Device.Current.Playing.Remove(this);

		protected override void Dispose(bool disposing) => Stop();

		public override string ToString() => Name + (Looping ? " looping" : "");
	}
}

namespace Android.Animation
{
	public interface ITimeInterpolator
	{
	}

	public abstract class Animator : Java.Lang.Object
	{
		internal readonly List<IAnimatorListener> Listeners = new List<IAnimatorListener>();

		public void AddListener(IAnimatorListener listener) => Listeners.Add(listener);

		public interface IAnimatorListener
		{
			void OnAnimationEnd(Animator animation);
		}
	}

	public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
	{
		public virtual void OnAnimationEnd(Animator animation)
		{
		}
	}

	public class ValueAnimator : Animator
	{
		int from, to;
		long duration = 300;

		public event EventHandler<AnimatorUpdateEventArgs> Update;

		public object AnimatedValue { get; private set; }

		public void SetObjectValues(params object[] values)
		{
			from = (int)values[0];
			to = (int)values[values.Length - 1];
		}

		public ValueAnimator SetDuration(long duration)
		{
			this.duration = duration;
			return this;
		}

		/// <summary>
		/// Ignored: values always move linearly, while Android's ValueAnimator eases in and out by
		/// default.
		/// </summary>
		public void SetInterpolator(ITimeInterpolator value)
		{
		}

		public void Start()
		{
			var start = Environment.TickCount64;
			Device.Current.Loop.Post(() => Frame(start));
		}

		void Frame(long start)
		{
			var fraction = Math.Min(1, (Environment.TickCount64 - start) / (double)Math.Max(1, duration));
			AnimatedValue = from + (int)Math.Round((to - from) * fraction);
			Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
			if (fraction < 1)
			{
				Device.Current.Loop.Post(() => Frame(start), 16);
			}
			else
			{
				Listeners.ForEach(l => l.OnAnimationEnd(this));
			}
		}

		public class AnimatorUpdateEventArgs : EventArgs
		{
			public AnimatorUpdateEventArgs(ValueAnimator animation)
			{
				Animation = animation;
			}

			public ValueAnimator Animation { get; }
		}
	}
}
