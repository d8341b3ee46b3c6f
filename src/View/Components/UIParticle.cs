/*
 * Twinkling star effect over a UI element. ActivateParticles turns the object on and starts a
 * coroutine that launches one loop per star image, staggered 0.1 seconds apart. Every 0.7 seconds
 * each loop either hides its star or shows it at half scale, grows it to full in 0.2 seconds and
 * fades it out. StopParticles clears _isActive, stops every coroutine and hides the stars and the
 * object.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

namespace Velterel.View.Components
{
	public class UIParticle : MonoBehaviour
	{
        [SerializeField] Image[] _starImages;

        bool _isActive;

        public bool IsActive{
            get
            {
                return _isActive;
            }
        }

        public void ActivateParticles()
        {
            // Guards against starting a second set of star loops over the running ones.
            if (_isActive)
                return;
            
            ProfilerUtils.Log("ActivateParticles");
            gameObject.SetActive(true);
            _isActive = true;
            StartCoroutine(ProcessAnimations());
        }

        public void StopParticles()
        {
            ProfilerUtils.Log("StopParticles");
            _isActive = false;
            // Stops the launcher, every star loop and any fade in progress at once.
            StopAllCoroutines();

            for (int i = 0; i < _starImages.Length; i++)
            {
                _starImages[i].gameObject.SetActive(false);

            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Copies only the size; position and anchors stay as the prefab set them.
        /// </summary>
        public void AlignToTransform(RectTransform targetTransform)
        {
            (gameObject.transform as RectTransform).sizeDelta = new Vector2(targetTransform.sizeDelta.x ,targetTransform.sizeDelta.y);
        }

        IEnumerator ProcessAnimations()
        {
            for (int i = 0; i < _starImages.Length; i++)
            {
                StartCoroutine(AnimateStar(i));
                yield return new WaitForSeconds(0.1f);
            }
        }

        IEnumerator AnimateStar(int index)
        {
            while (_isActive)
            {
                // Random.value is between 0 and 1, so a star shows on roughly 30% of ticks.
                if(Random.value > 0.3f)
                {
                    _starImages[index].gameObject.SetActive(false);
                }
                else
                {                    
                    _starImages[index].gameObject.SetActive(true);
                    _starImages[index].color = new Color(1f,1f,1f,1f);
                    _starImages[index].transform.localScale = new Vector3(0.5f , 0.5f , 1f);
                    _starImages[index].transform.DOScale(1f , 0.2f).SetEase(Ease.Linear);
                    StartCoroutine(FadeColor(_starImages[index] , delay: 0.2f , time:0.2f));
                }

                yield return new WaitForSeconds(0.7f);
            }
        }

        IEnumerator FadeColor(Image image , float delay , float time)
        {
            yield return new WaitForSeconds(delay);

            float alphaValue = 1f;
            image.color = new Color(1f, 1f, 1f, 1f);
            
            // Each step drops alpha by 0.1 and waits time divided by nine, so about ten steps fade
            // the star in roughly the given time.
            while (image.color.a > 0f)
            {
                alphaValue -= 0.1f;
                image.color = new Color(1f, 1f, 1f, alphaValue);

                yield return new WaitForSeconds(time / 9f);
            }
        }
    }
}
