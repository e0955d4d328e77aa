// Stands in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable):
// each Java class or object is a named stand-in for the device; every call is printed with its
// class, method and arguments, runOnUiThread runs the runnable at once, and a call or static field
// that returns an object gives a new stand-in named after it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		readonly string javaName;

		public AndroidJavaObject(string className, params object[] args)
		{
			javaName = className;
			Debug.Log("Android: new " + className + "(" + Args(args) + ")");
		}

		protected AndroidJavaObject(string javaName, bool existing) { this.javaName = javaName; }

		public void Call(string methodName, params object[] args)
		{
			Print(methodName, args);
			if (methodName == "runOnUiThread")
				foreach (object a in args)
					if (a is AndroidJavaRunnable) ((AndroidJavaRunnable)a)();
		}

		public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Result<T>(methodName); }

		public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return Result<T>(methodName); }

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("Android: " + javaName + "." + fieldName);
			return Result<T>(fieldName);
		}

		public void Dispose() { Debug.Log("Android: " + javaName + " released"); }

		public override string ToString() { return javaName; }

		void Print(string methodName, object[] args)
		{
			Debug.Log("Android: " + javaName + "." + methodName + "(" + Args(args) + ")");
		}

		T Result<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(javaName + "." + member, true);
			return default(T);
		}

		static string Args(object[] args)
		{
			List<string> parts = new List<string>();
			foreach (object a in args ?? new object[0])
				parts.Add(a is string ? "\"" + a + "\"" : a is AndroidJavaRunnable ? "runnable" : a == null ? "null" : a.ToString());
			return string.Join(", ", parts);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
