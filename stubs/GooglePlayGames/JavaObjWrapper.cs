// Stands in for the Google Play Games plugin's Java bridge: a wrapper holds its pointer, or the class and arguments it was asked to create; no Java runs.
using System;

namespace Google.Developers
{
	public class JavaObjWrapper
	{
		public IntPtr RawObject { get; private set; }
		public string ClassName { get; private set; }
		public object[] Arguments { get; private set; }

		protected JavaObjWrapper() { }

		public JavaObjWrapper(IntPtr rawObject) { RawObject = rawObject; }

		protected void CreateInstance(string className, params object[] args)
		{
			ClassName = className;
			Arguments = args;
		}
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result { }

	public class GoogleApiClient : global::Google.Developers.JavaObjWrapper
	{
		public GoogleApiClient(IntPtr ptr) : base(ptr) { }
	}
}
