/*
 * Shows a preview of one collected animal. SetAnimal loads the animal's bone animation and holds
 * it on its first idle frame, then the caller drives SetOpenedProgress, which scales the frame.
 * When progress first reaches exactly 1, the preview plays the action animation, arms the close
 * touch, plays a random localized sound, and two seconds later flags the animation as complete.
 * ClosePreview scales the frame down once, then clears references, destroys the object and stops
 * voice playback. SetAnimal must run before the full open, because that step reads the stored
 * area, index and armature.
 */
using System;
using System.Collections;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View
{
    public class CollectiblesPreview : MonoBehaviour
    {
        /// <summary>
        /// This is the exclusive upper bound of an integer Random.Range, so soundId is only ever 1
        /// or 2.
        /// </summary>
        private const int SOUNDS_PER_ANIMAL = 3;
        [SerializeField] private MeshFilter _animalMeshFilter;
        [SerializeField] private Camera _screenshotCamera;
        [SerializeField] private Transform _armatureContainer;
        [SerializeField] private TouchDispatcher _closeTouchDispatcher;
        [SerializeField] private Transform _frameContainer;

        private Armature _animationArmature;

        /// <summary>
        /// Set once closing starts; it blocks a second close as well as a late full open.
        /// </summary>
        private bool _isNowClosing;
        private bool _isFullOpened;
        private Area _area;
        private int _animalIndex;

        #region public

        /// <summary>
        /// Starts as an empty action so a close before any handler is set does nothing. Clear sets
        /// it to null, which OnCloseTouched checks.
        /// </summary>
        private Action _onCloseClicked =
            () =>
            {
            };

        internal Action OnCloseClicked
        {
            set
            {
                _onCloseClicked = value;
            }
        }

        /// <summary>
        /// False from SetAnimal until two seconds after the full open.
        /// </summary>
        public bool IsAnimationComplete { get; private set; }

        public bool IsFullOpened
        {
            get
            {
                return _isFullOpened;
            }
        }

        void Start()
        {
            _canClosePopup = true;
        }

        private bool _canClosePopup =  true;

        public void SetOpenedProgress(float progress)
        {
			// The scale is clamped to 0..1, so progress -1 collapses the frame to zero and still
			// reaches the close branch below.
			_frameContainer.localScale = new Vector3(Mathf.Clamp01(progress), Mathf.Clamp01(progress), 1f);

            // Uses the unclamped value with exact equality, so the open steps run only when the
            // caller passes exactly 1, and _isFullOpened makes them run only once.
            if (!_isFullOpened && progress == 1 && !_isNowClosing)
            {
                _isFullOpened = true;

                _closeTouchDispatcher.OnTouchUp = OnCloseTouched;
                OnAnimateTouched(null);
                StartCoroutine(EnableShareButton());

                string[] animalNames = Config.GetAreaAnimals(_area.ToString());
                string animalName = animalNames[_animalIndex];
                animalName = Config.GetCorrectVOSoundName(animalName);

                int soundId = UnityEngine.Random.Range(1, SOUNDS_PER_ANIMAL);
                // The path joins area, mapped voice name and id; for example, area Sea with mapped
                // name N and id 2 gives Sea/Museum/sfx_museum_N2.
                string soundPath = _area.ToString() + "/Museum/sfx_museum_" + animalName + soundId.ToString();
                SoundService.PlayLocalizedSound(soundPath);
            }

            // Progress -1 before a full open counts as a close request and goes through the same
            // guard as a touch.
            if (!IsFullOpened && progress == -1 && !_isNowClosing)
            {
                OnCloseTouched(null);
            }
        }

        public void ClosePreview()
        {
            if (!_isNowClosing)
            {
                _isNowClosing = true;
                // Cleanup waits for the scale-down tween to finish, so the frame animates out
                // before its object is destroyed.
                TweensUtil.DoScaleDown(_frameContainer, () =>
                {
                    Clear();
                    Destroy(gameObject);
                    SoundService.StopVO();
                });
            }
        }

        #endregion

        /// <summary>
        /// Drops the callbacks and the touch dispatcher, stops and releases the armature, then has
        /// Unity unload assets nothing references any more. After this the close touch can no
        /// longer fire.
        /// </summary>
        public void Clear()
        {
            _onCloseClicked = null;
            OnCloseClicked = null;

            _closeTouchDispatcher.OnTouchUp = null;
            _closeTouchDispatcher = null;

            if (_animationArmature != null && _animationArmature.Animation != null)
            {
                _animationArmature.Animation.Stop();
            }
            _animationArmature = null;

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// index must fall inside the list Config returns for the area. The armature built here is
        /// the one OnAnimateTouched later plays.
        /// </summary>
        public void SetAnimal(Area area, int index)
        {
            _area = area;
            _animalIndex = index;

            IsAnimationComplete = false;

            string[] animalNames = Config.GetAreaAnimals(area.ToString());
            string animalName = animalNames[index];

			_animalMeshFilter.gameObject.SetActive(false);
            // The file name and the folder both join area and animal name; for example, Sea with
            // name N loads CollectibleSeaN from the SeaN/ folder under the collectibles directory.
            string skeleFileName = "Collectible" + area.ToString() + animalName;
            _animationArmature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.CollectiblesDirectory + area.ToString() + animalName + "/", skeleFileName, true, "skeleton", false);

            _animationArmature.Display.UnityTransform.SetParent(_armatureContainer);
            _animationArmature.Display.UnityTransform.localPosition = new Vector3(0, 0, -5);
			_animationArmature.GoFirstFrame("idle");
            _armatureContainer.transform.position = new Vector3(-0.7f, 0.23f, -15);
            _armatureContainer.localScale = new Vector3(1.4f, 1.4f, 1);
        }

        /// <summary>
        /// Started once per full open. The timer sets the flag, not any callback from the animation
        /// itself.
        /// </summary>
        IEnumerator EnableShareButton()
        {
            yield return new WaitForSeconds(2);

            ProfilerUtils.Log("IsAnimationComplete - TRUE");
            IsAnimationComplete = true;
        }

        public Camera GetScreenshotCamera()
        {
            return _screenshotCamera;
        }

        public void CanClosePopup(bool flag)
        {
            _canClosePopup = flag;
        }

        /// <summary>
        /// Ignored while CanClosePopup(false) is in effect or after Clear. Otherwise it hides the
        /// touch area first, so the close cannot fire twice, and then calls the handler.
        /// </summary>
        private void OnCloseTouched(object data)
        {
            if (_canClosePopup && _onCloseClicked != null)
            {
                _closeTouchDispatcher.gameObject.SetActive(false);
                _onCloseClicked.Invoke();
            }
        }

        /// <summary>
        /// Starts the armature's action clip. The data argument is ignored.
        /// </summary>
        private void OnAnimateTouched(object data)
        {
            _animationArmature.Animation.GotoAndPlay("action",
                                                        -1f,
                                                        -1f,
                                                        float.NaN,
                                                        0,
                                                        null,
                                                        "sameLayerAndGroup",
                                                        true,
                                                        true,
                                                        true,
                                                        false,
                                                        string.Empty);
        }
    }
}
