using System.Collections;
using Velterel.Constants;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Velterel
{
    public class SplashVideo : MonoBehaviour
    {
        [SerializeField]
        private Camera _camera;
        [SerializeField]
        private CanvasGroup _canvasGroup;

        private void Awake()
        {
            PlayVideo();
            LoadNextSceneAfter();
        }

        private void PlayVideo()
        {
            var path = CommonPathes.SplashVideo;
            var backgourndColor = Color.white;
            var controlMode = FullScreenMovieControlMode.Hidden;
            var scalimgMode = FullScreenMovieScalingMode.AspectFill;

            Handheld.PlayFullScreenMovie(path, backgourndColor, controlMode, scalimgMode);
        }

        private void LoadNextSceneAfter()
        {
            StartCoroutine(LoadNextSceneAfterTimeoutCoroutine());
        }

        private IEnumerator LoadNextSceneAfterTimeoutCoroutine()
        {
            yield return new WaitForEndOfFrame();
            float startTime = Time.time;

            while (Time.time < startTime + Config.FadingDuration)
            {
                float t = (Time.time - startTime) / Config.FadingDuration;

                _canvasGroup.alpha = t;
                _camera.backgroundColor = Color.Lerp(Color.black, Color.white, t);

                yield return null;
            }

            _camera.backgroundColor = Color.white;
            _canvasGroup.alpha = 1f;

            SceneManager.LoadScene(1, LoadSceneMode.Single);
        }
    }
}
