// Stands in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): there is no Java VM here, so calls throw; the game makes them only on Android, which this never is.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw NoJava(); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw NoJava(); }
        public void Dispose() { }

        static NotSupportedException NoJava() { return new NotSupportedException("No Java VM: not running on Android."); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
