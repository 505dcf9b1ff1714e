// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): there is no Java here;
// calls do nothing and answer as a device on Wi-Fi would (see Answer).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Answer<FieldType>(fieldName);
        }

        // The device's Java side: objects (the activity, its window...) are blank objects, the
        // connectivity status is 1 (on Wi-Fi: this machine has its loopback network), the rest default.
        private static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(name);
            }
            if (name == "getConnectivityStatus" && typeof(T) == typeof(int))
            {
                return (T)(object)1;
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
