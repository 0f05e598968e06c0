// Stand-in for the Android package manager on this machine, which has no Android: finds the app, its Resource ids and its types.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Util;
using Android.Views;

namespace Android.Host
{
	static class AppInfo
	{
		static readonly Lazy<Assembly> assembly = new Lazy<Assembly>(Find);
		static readonly Lazy<(Dictionary<string, int> Ids, Dictionary<int, string> Names)> resources = new Lazy<(Dictionary<string, int>, Dictionary<int, string>)>(LoadResources);
		static readonly Lazy<string> packageName = new Lazy<string>(ReadPackageName);
		static readonly ConcurrentDictionary<string, Type> viewTypes = new ConcurrentDictionary<string, Type>();

		public static Assembly Assembly => assembly.Value;
		public static string Dir => Path.GetDirectoryName(Assembly.Location);
		public static string PackageName => packageName.Value;

		public static Type Launcher => Activities.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
			?? throw new InvalidOperationException("no [Activity(MainLauncher = true)] in " + Assembly.GetName().Name);

		static IEnumerable<Type> Activities => Assembly.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract);

		public static Type ActivityType(string name) =>
			Activities.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
			?? throw new ArgumentException("no activity " + name);

		static bool IsResource(Type t) => t.Name == "Resource" && t.GetNestedType("Id") != null;

		static bool IsApp(Assembly a) => a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android") && a.GetTypes().Any(IsResource);

		static Assembly Find()
		{
			var found = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(IsApp);
			foreach (var path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				var file = Path.GetFileName(path);
				if (found != null)
				{
					break;
				}
				if (file.StartsWith("System.") || file.StartsWith("Microsoft.") || file == "Mono.Android.dll")
				{
					continue;
				}
				try
				{
					var a = Assembly.Load(AssemblyName.GetAssemblyName(path));
					found = IsApp(a) ? a : null;
				}
				catch (Exception)
				{
				}
			}
			return found ?? throw new InvalidOperationException("no Android app assembly in " + AppContext.BaseDirectory);
		}

		static (Dictionary<string, int>, Dictionary<int, string>) LoadResources()
		{
			var ids = new Dictionary<string, int>();
			var names = new Dictionary<int, string>();
			var resource = Assembly.GetTypes().First(IsResource);
			foreach (var kind in resource.GetNestedTypes())
			{
				foreach (var field in kind.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
				{
					var value = (int)field.GetRawConstantValue();
					ids[kind.Name + "/" + field.Name] = value;
					names[value] = field.Name;
				}
			}
			return (ids, names);
		}

		static string ReadPackageName()
		{
			var manifest = Path.Combine(Dir, "Properties", "AndroidManifest.xml");
			return File.Exists(manifest) ? XDocument.Load(manifest).Root.Attribute("package")?.Value : Assembly.GetName().Name.ToLowerInvariant();
		}

		public static int Id(string kind, string name)
		{
			kind = kind == "anim" ? "Animation" : char.ToUpperInvariant(kind[0]) + kind.Substring(1);
			return resources.Value.Ids.GetValueOrDefault(kind + "/" + name);
		}

		public static string Name(int id) => resources.Value.Names.GetValueOrDefault(id);

		public static Type ViewType(string tag) => viewTypes.GetOrAdd(tag, t => t.Contains('.')
			? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(t, false, true)).FirstOrDefault(x => x != null)
			: typeof(View).Assembly.GetType("Android.Widget." + t) ?? typeof(View).Assembly.GetType("Android.Views." + t));
	}

	sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		/// <summary>
		/// Every window reports a fixed 1080 by 1920 pixel display in this stub, where Android
		/// reports the real screen.
		/// </summary>
		internal static readonly DisplayMetrics Metrics = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920 };

		public Display DefaultDisplay { get; } = new Display();
	}

	sealed class OptionsMenu : Java.Lang.Object, IMenu
	{
		internal readonly List<Item> Items = new List<Item>();

		/// <summary>
		/// Ignores groupId, which Android keeps for calls that show, hide or enable a whole group.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new Item { ItemId = itemId, Order = order, Title = title };
			Items.Insert(Items.Count(i => i.Order <= order), item);
			return item;
		}

		internal sealed class Item : Java.Lang.Object, IMenuItem
		{
			internal int Order;
			internal string Title;

			public int ItemId { get; set; }
			public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title);

			public override string ToString() => Title;
		}
	}
}
