// Stand-in for UnityEngine (Unity's engine API): JsonUtility.FromJson, filling the serialized fields (public, or [SerializeField]) of a new object, as Unity does. Written for this project from its callers.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)PrefabLoader.Convert(JsonDocument.Parse(json).RootElement, typeof(T), null); }
    }
}
