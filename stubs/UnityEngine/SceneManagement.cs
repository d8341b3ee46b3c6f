// Stand-in for UnityEngine.SceneManagement (Unity's engine API): scenes are the host's part, so LoadScene only logs the request. Written for this project from its callers.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Debug.Log("SceneManager.LoadScene: " + sceneBuildIndex + " (" + mode + ")"); }
    }
}
