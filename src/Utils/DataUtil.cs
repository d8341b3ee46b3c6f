using System.Collections.Generic;
using System.IO;
using Com.Viperstudio.Utils;
using UnityEngine;

namespace Velterel.Utils
{
    /// <summary>
    /// Reads JSON data files shipped under Resources; a file the project does not have gives null.
    /// </summary>
    public static class DataUtil
    {
        public static Dictionary<string, object> LoadRawData(string path)
        {
            TextAsset data = Resources.Load<TextAsset>(path);
            if (data == null)
            {
                return null;
            }

            using (StringReader reader = new StringReader(data.text))
            {
                return Json.Deserialize(reader) as Dictionary<string, object>;
            }
        }

        public static T LoadRawData<T>(string path) where T : class
        {
            TextAsset data = Resources.Load<TextAsset>(path);
            return data == null ? null : JsonUtility.FromJson<T>(data.text);
        }
    }
}
