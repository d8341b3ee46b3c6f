// Stand-in for UnityEngine.Purchasing.MiniJsonExtensions (Unity IAP's JSON helpers): written for this project from its caller,
// LocalNotificationsModel; the parsing is Com.Viperstudio.Utils.Json's.
using System.Collections.Generic;
using System.IO;
using Com.Viperstudio.Utils;

namespace UnityEngine.Purchasing
{
    public static class MiniJsonExtensions
    {
        public static List<object> ArrayListFromJson(string json)
        {
            return Json.Deserialize(new StringReader(json)) as List<object>;
        }

        public static Dictionary<string, object> HashtableFromJson(string json)
        {
            return Json.Deserialize(new StringReader(json)) as Dictionary<string, object>;
        }
    }
}
