// Stand-in for Android's layout inflater on this machine, which has no Android: builds views from Resources/layout/*.axml.
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	static class Inflater
	{
		static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";

		public static View Inflate(Context context, int layoutId)
		{
			var name = AppInfo.Name(layoutId);
			if (name == null || AppInfo.Id("layout", name) != layoutId)
			{
				throw new ArgumentException($"no layout resource 0x{layoutId:x}");
			}
			var path = Path.Combine(AppInfo.Dir, "Resources", "layout", name + ".axml");
			if (!File.Exists(path))
			{
				path = Path.ChangeExtension(path, ".xml");
			}
			return Build(context, XDocument.Load(path).Root, name);
		}

		static int Resolve(string value, string layout)
		{
			var parts = value.TrimStart('@', '+').Split('/');
			var id = parts.Length == 2 ? AppInfo.Id(parts[0], parts[1]) : 0;
			return id != 0 ? id : throw new InvalidOperationException($"layout {layout}: {value} is not in the app's Resource class");
		}

		/// <summary>
		/// Units other than px are scaled by a fixed factor of 3, while Android scales dp by the
		/// display density and sp by density and font scale.
		/// </summary>
		static int Dimension(string value) => value switch
		{
			"match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
			"wrap_content" => ViewGroup.LayoutParams.WrapContent,
			_ => (int)(float.Parse(value.TrimEnd('d', 'p', 's', 'x'), CultureInfo.InvariantCulture) * (value.EndsWith("px") ? 1 : 3))
		};

		static View Build(Context context, XElement element, string layout)
		{
			View view;
			var tag = element.Name.LocalName;
			if (tag == "include")
			{
				view = Inflate(context, Resolve((string)element.Attribute("layout"), layout));
			}
			else
			{
				var type = AppInfo.ViewType(tag) ?? throw new InvalidOperationException($"layout {layout}: no view type for <{tag}>");
				view = (View)(type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) is { } ctor
					? ctor.Invoke(new object[] { context, null })
					: Activator.CreateInstance(type, context));
			}
			foreach (var attribute in element.Attributes())
			{
				if (attribute.Name.Namespace != Android)
				{
					continue;
				}
				var value = attribute.Value;
				switch (attribute.Name.LocalName)
				{
					case "id":
						view.Id = Resolve(value, layout);
						break;
					case "text":
						((TextView)view).Text = value;
						break;
					case "hint":
						((TextView)view).Hint = value;
						break;
					case "visibility":
						view.Visibility = Enum.Parse<ViewStates>(value, true);
						break;
					case "src":
						((ImageView)view).SetImageResource(Resolve(value, layout));
						break;
					case "background" when value.StartsWith("@drawable/"):
						view.SetBackgroundResource(Resolve(value, layout));
						break;
					// Layout sizes on an include are ignored here, while Android applies them to
					// the included root when both width and height are given.
					case "layout_width" when tag != "include":
						view.LayoutParameters.Width = Dimension(value);
						break;
					case "layout_height" when tag != "include":
						view.LayoutParameters.Height = Dimension(value);
						break;
				}
			}
			foreach (var child in element.Elements())
			{
				(view as ViewGroup ?? throw new InvalidOperationException($"layout {layout}: <{tag}> cannot hold children")).AddView(Build(context, child, layout));
			}
			return view;
		}
	}
}
