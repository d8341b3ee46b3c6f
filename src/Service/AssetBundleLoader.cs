using System;
using System.Collections;
using UnityEngine;

namespace Velterel.Service
{
    // Loads a voice-over audio pack (an asset bundle) and hands out its sounds.
    // The packs and their download server are not here: a load finds nothing, says so to
    // BundleLoadedCallback on the next frame, and IsLoaded stays false.
    public class AssetBundleLoader : MonoBehaviour
    {
        public Action BundleLoadedCallback;

        public bool IsLoaded { get; private set; }

        private string _bundleName;

        public void Init(string bundleName, bool loadSounds)
        {
            _bundleName = bundleName;
            StartCoroutine(LoadBundle(loadSounds));
        }

        public AudioClip GetSoundByName(string soundName)
        {
            ProfilerUtils.Log("AssetBundleLoader. No sound " + soundName + " in " + _bundleName, 0, 100);
            return null;
        }

        private IEnumerator LoadBundle(bool loadSounds)
        {
            yield return null;

            ProfilerUtils.Log("AssetBundleLoader. Bundle " + _bundleName + " is not here (load sounds: " + loadSounds + ")", 0, 100);

            if (BundleLoadedCallback != null)
            {
                BundleLoadedCallback();
            }
        }
    }
}
