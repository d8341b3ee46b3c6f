// Stand-in for UnityEngine (Unity's engine API): AndroidJavaClass, the bridge to the device's Java classes. There is no Java VM here: calls reach nothing and static fields read as unset (default). Written for this project from its callers.
namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) { }

        public void CallStatic(string methodName, params object[] args) { }

        public T GetStatic<T>(string fieldName) { return default(T); }
    }
}
