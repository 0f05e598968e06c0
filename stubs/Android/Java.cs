// Stand-in for Xamarin.Android's Java.Lang and Android.Runtime on this machine, which has no Android.
using System;

namespace Java.Lang
{
	public interface ICharSequence
	{
	}

	public class Object : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	public class String : Object, ICharSequence
	{
		readonly string value;

		public String(string value)
		{
			this.value = value;
		}

		public override string ToString() => value;
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public class GeneratedEnumAttribute : Attribute
	{
	}
}
