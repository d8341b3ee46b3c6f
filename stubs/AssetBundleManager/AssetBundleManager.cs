// Stand-in for AssetBundleManager (Unity's asset bundle download-and-cache manager): written for this project from its callers.
// No bundle server or bundle cache is here: nothing is cached, nothing is downloading.
using UnityEngine;

namespace AssetBundles
{
    public static class AssetBundleManager
    {
        public static bool IsAssetBundleCached(string assetBundleName)
        {
            return false;
        }

        public static bool isBundleDownloading(string assetBundleName)
        {
            return false;
        }

        public static float GetDownloadingProgress(string assetBundleName)
        {
            return 0f;
        }

        public static void CancelCurrentDownload(string assetBundleName)
        {
            Debug.Log("AssetBundleManager: no download of " + assetBundleName + " to cancel");
        }
    }
}
