// Stand-in for the Unity engine's Android bridge (the ad host): every call on a Java object is
// logged as "Android: <Method> <args>" and kept in Engine.AndroidCalls; nothing calls back.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A Java object in the Android host.</summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_className;

        internal AndroidJavaObject(string className) => m_className = className;

        /// <summary>A static field; Java objects (e.g. "currentActivity") are stand-ins that log calls.</summary>
        public T GetStatic<T>(string fieldName)
        {
            object value = typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(m_className + "." + fieldName) : null;
            return value == null ? default : (T)value;
        }

        /// <summary>Logs the call and keeps it in Engine.AndroidCalls.</summary>
        public void Call(string methodName, params object[] args)
        {
            string line = string.Join(" ", new[] { methodName }.Concat(args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))));
            Engine.AndroidCalls.Add(line);
            Debug.Log("Android: " + line);
        }

        /// <summary>Releases nothing.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A Java class in the Android host.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>Names the class.</summary>
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
