// Stand-in for UnityEngine (Unity's engine API): WWW. There is no network here: a request is done at once and answers with an error, as an offline device does. Written for this project from its callers.
namespace UnityEngine
{
    public sealed class WWW : YieldInstruction
    {
        public WWW(string url) { error = "Cannot connect to " + url + ": no network in the stand-in"; }

        public string error { get; private set; }
    }
}
