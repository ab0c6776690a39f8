// Stand-in for UnityEngine's AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable (engine not available here):
// there is no Android device, so nothing is called; results are default values, except that a Java object result is an
// inert AndroidJavaObject so that call chains go on doing nothing.
namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		static T Nothing<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default;

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) => Nothing<T>();
		public T CallStatic<T>(string methodName, params object[] args) => Nothing<T>();
		public T Get<T>(string fieldName) => Nothing<T>();
		public T GetStatic<T>(string fieldName) => Nothing<T>();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
