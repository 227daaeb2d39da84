// Stand-in for the Unity engine (UnityEngine): the Android Java bridge; calls are recorded, nothing runs.
namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
            StandIn.Host.AndroidCalls.Add((methodName, args ?? new object[0]));
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            StandIn.Host.AndroidCalls.Add((methodName, args ?? new object[0]));
            // Always gives the default of ReturnType in this stub, where Unity returns the Java
            // method's result.
            return default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject) && fieldName == "currentActivity")
                return (FieldType)(object)new AndroidJavaObject(fieldName);
            return default(FieldType);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
