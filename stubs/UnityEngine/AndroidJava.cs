// Stand-in for the Unity engine: the Android Java bridge. There is no device here, so nothing is called and results are default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		internal AndroidJavaObject() { }
		internal string className;
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		// There is no Java VM here: like Unity off a device, the class cannot be found.
		public AndroidJavaClass(string className) { throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className, ""); }
	}
	public class AndroidJavaProxy
	{
		public readonly AndroidJavaClass javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }
		public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }
		public virtual AndroidJavaObject Invoke(string methodName, object[] args) { return null; }
		public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs) { return null; }
	}
}
