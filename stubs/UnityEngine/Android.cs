// A stand-in of the Unity engine: its Java bridge. The Java class is looked up by its full name
// among the loaded C# classes and called by reflection; a class that is not there throws, as off Android.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class AndroidJNIHelper
	{
		public static bool debug;
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly object instance;
		internal AndroidJavaObject(object instance) { this.instance = instance; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly Type type;

		public AndroidJavaClass(string className) : base(null)
		{
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			if (type == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		/// <summary>The overload whose parameters take the arguments.</summary>
		object Invoke(string method, object[] args)
		{
			args = args.Select(a => a is AndroidJavaObject o && !(a is AndroidJavaClass) ? o.instance : a).ToArray();
			MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == method
				&& x.GetParameters().Length == args.Length
				&& x.GetParameters().Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok));
			if (m == null)
				throw new Exception("java.lang.NoSuchMethodError: " + method);
			try { return m.Invoke(null, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		public void CallStatic(string method, params object[] args) { Invoke(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return (T)Invoke(method, args); }

		public T GetStatic<T>(string field)
		{
			object v = type.GetField(field, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
				?? type.GetProperty(field, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(v);
			return (T)v;
		}
	}
}
