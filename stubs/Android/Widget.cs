// Stand-in for Xamarin.Android's Android.Widget on this machine, which has no Android.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		internal Color? TextColor;
		internal Typeface Typeface;

		public TextView(Context context) : base(context)
		{
		}

		public string Text { get; set; } = string.Empty;
		public string Hint { get; set; }

		public void SetTextColor(Color color) => TextColor = color;

		/// <summary>
		/// The style argument is ignored in this stub and only the typeface is kept, unlike
		/// Android, which also applies the requested bold or italic style.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;

		internal override string Describe() => base.Describe() + (string.IsNullOrEmpty(Text) ? Hint == null ? "" : $" hint \"{Hint}\"" : $" \"{Text.Replace("\n", "\\n")}\"");
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}

		public InputTypes InputType { get; set; }
	}

	public class CompoundButton : Button
	{
		public CompoundButton(Context context) : base(context)
		{
		}

		public bool Checked { get; set; }

		internal override string Describe() => base.Describe() + (Checked ? " checked" : "");
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context)
		{
		}
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context)
		{
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public Drawable Drawable { get; private set; }
		public Matrix ImageMatrix { get; set; } = new Matrix();

		public void SetImageResource(int resId) => Drawable = resId == 0 ? null : new Drawable { Id = resId };

		public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

		public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new Drawable { Bitmap = bm };

		/// <summary>
		/// Does nothing in this stub, while on Android the scale type decides how the image is
		/// fitted into the view.
		/// </summary>
		public void SetScaleType(ScaleType scaleType)
		{
		}

		internal override string Describe() => base.Describe() + (Drawable == null ? "" : " image=" + Drawable) + (ImageMatrix.IsIdentity ? "" : " " + ImageMatrix);

		public enum ScaleType
		{
			Matrix
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context)
		{
		}

		public int Max { get; set; } = 100;
		public int Progress { get; set; }

		public void IncrementProgressBy(int diff) => Progress += diff;

		internal override string Describe() => base.Describe() + $" {Progress}/{Max}";
	}

	public class LinearLayout : ViewGroup
	{
		internal GravityFlags Gravity;

		public LinearLayout(Context context) : base(context)
		{
		}

		public void SetGravity(GravityFlags gravity) => Gravity = gravity;

		internal override string Describe() => base.Describe() + (Gravity == 0 ? "" : " gravity=" + Gravity);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}
	}

	public interface IListAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
	}

	public class ListView : ViewGroup
	{
		IListAdapter adapter;

		public ListView(Context context) : base(context)
		{
		}

		public IListAdapter Adapter
		{
			get => adapter;
			// Builds a row view for every item at once and passes no recycled view, whereas
			// Android's ListView creates rows only as they come into sight.
			set
			{
				adapter = value;
				RemoveAllViews();
				for (var i = 0; i < (value?.Count ?? 0); i++)
				{
					AddView(value.GetView(i, null, this));
				}
			}
		}

		public Java.Lang.Object GetItemAtPosition(int position) => adapter.GetItem(position);

		internal override string Describe() => base.Describe() + $" {ChildCount} rows";
	}

	public enum ToastLength
	{
		Long = 1
	}

	public class Toast : Java.Lang.Object
	{
		string text;

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

		public void Show() => Device.Current.Toasts.Add(text);
	}
}
