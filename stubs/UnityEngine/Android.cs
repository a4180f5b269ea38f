// Stand-in for the Unity engine's bridge to Java (AndroidJavaClass, AndroidJavaObject, AndroidJNI).
// There is no Java here: each call goes to the stand-in registered for that Java class and method
// (stubs/Plugins registers the SDKs' Java sides). The activity that UnityPlayer.currentActivity gives
// is the class "com.unity3d.player.UnityPlayerActivity". A call nobody registered is logged and does nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Func<object[], object>> s_handlers = new Dictionary<string, Func<object[], object>>();
        public const string Activity = "com.unity3d.player.UnityPlayerActivity";
        public readonly string javaClass;

        public AndroidJavaObject(string className, params object[] args) { javaClass = className; }

        /// <summary>What the Java side does for a method of a class (static or not).</summary>
        public static void Register(string className, string method, Func<object[], object> handler) { s_handlers[className + "." + method] = handler; }

        object Dispatch(string method, object[] args)
        {
            if (javaClass == "com.unity3d.player.UnityPlayer" && method == "currentActivity") return new AndroidJavaObject(Activity);
            Func<object[], object> h;
            if (s_handlers.TryGetValue(javaClass + "." + method, out h)) return h(args ?? new object[0]);
            Debug.Log("AndroidJavaObject: no Java side for " + javaClass + "." + method);
            return null;
        }
        static T As<T>(object v) { return v == null ? default(T) : v is T ? (T)v : (T)Convert.ChangeType(v, typeof(T)); }

        public void Call(string methodName, params object[] args) { Dispatch(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Dispatch(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Dispatch(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Dispatch(methodName, args)); }
        public T Get<T>(string fieldName) { return As<T>(Dispatch(fieldName, null)); }
        public T GetStatic<T>(string fieldName) { return As<T>(Dispatch(fieldName, null)); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int DetachCurrentThread() { return 0; }
    }
}
