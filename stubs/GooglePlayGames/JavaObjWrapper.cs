// Stand-in for the Google Play Games plugin's JNI bridge (Google.Developers.JavaObjWrapper and the
// Com.Google.Android.Gms.Common.Api types it wraps). There is no JVM here, so creating an instance
// records the Java class and the arguments it was asked for.
using System;

namespace Google.Developers
{
    public class JavaObjWrapper
    {
        public JavaObjWrapper()
        {
        }

        public JavaObjWrapper(IntPtr rawObject)
        {
            RawObject = rawObject;
        }

        public IntPtr RawObject { get; private set; }
        public string ClassName { get; private set; }
        public object[] Arguments { get; private set; }

        public void CreateInstance(string clazzName, params object[] args)
        {
            ClassName = clazzName;
            Arguments = args;
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Result : global::Google.Developers.JavaObjWrapper
    {
    }

    public class GoogleApiClient : global::Google.Developers.JavaObjWrapper
    {
    }
}
