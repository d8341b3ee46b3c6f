/*
 * UI layer of a mini-game. StartWith reads the OpenMiniGame parameters, slides the home button
 * into view and turns input back on. A back press, from the button or the Android back key, sends
 * a WantOpenArea request to return to the fair, but only while the UI is enabled. The IMiniGameUI
 * members do nothing in this class.
 */
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Popups;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Velterel.Constants;

namespace Velterel.View
{
    public class BaseMiniGameUIView : BaseViewUI, IMiniGameUI
    {
        #region Variables
        [SerializeField]
        private RectTransform _homeButton;

        /// <summary>
        /// Starts as an empty handler, so other classes can use += and a call never meets null.
        /// </summary>
        public System.Action OnBackClick = () => { };

        private MiniGame _miniGame;
        /// <summary>
        /// Gates OnBackButtonClick only; ReturnToFair itself is not checked.
        /// </summary>
        private bool _isUIEnabled = true;
        #endregion

        #region IMiniGameUI
        void IMiniGameUI.InitWith(MiniGame miniGame)
        {
        }

        void IMiniGameUI.MarkGameFinished()
        {
        }

        void IMiniGameUI.SetLocation(Area location)
        {
        }
        #endregion

        #region public methods
        public void SetEnabled(bool flag)
        {
            this._isUIEnabled = flag;
        }

        public void OnBackButtonClick()
        {
            if (_isUIEnabled)
            {
                ReturnToFair();
            }
        }

        public void ReturnToFair()
        {
            // The request uses the area and last animal index held by EnvironmentManager, with
            // isReturningFromFair set to true.
            dispatcher.Dispatch(ScreensEvent.WantOpenArea,
                new ScreensEventPayloads.OpenArea(EnvironmentManager.GetCurrentArea(), null, null,
                    isReturningFromFair: true, lastActiveAnimal: EnvironmentManager.GetLastAnimalIndex()));
        }


        public override void StartWith(object parameters)
        {
            base.StartWith(parameters);
            // The parameters must be a ScreensEventPayloads.OpenMiniGame, or the cast throws.
            var openMiniGameParams = (ScreensEventPayloads.OpenMiniGame)parameters;
            _miniGame = openMiniGameParams.MiniGame;
            ShowUIButtons(true);
            _isUIEnabled = true;
        }

        public override void HandleAndroidBackButtonPressed()
        {
            // This acts only when the home button is active and its Selectable is interactable, so
            // a hidden or disabled button also blocks the hardware back key.
            if ((_homeButton.gameObject.activeSelf)
                && _homeButton.gameObject.GetComponent<Selectable>().IsInteractable())
            {
                OnBackButtonClick();
            }
        }
        #endregion

        #region private methods      
        /// <summary>
        /// With flag true, the button first jumps to the mirrored y and then tweens back over 0.5
        /// s. For y=80 it moves to -80 and slides to 80. With flag false it slides from y to -y.
        /// The Musical game also switches the button to the blue sprite.
        /// </summary>
        private void ShowUIButtons(bool flag)
        {
            float offset = _homeButton.anchoredPosition.y;

            if (flag)
            {
                _homeButton.anchoredPosition = new Vector2(_homeButton.anchoredPosition.x, -offset);
            }
            else
            {
                offset = -offset;
            }

            DOTween.To(
                () => { return _homeButton.anchoredPosition; },
                x => { _homeButton.anchoredPosition = x; },
                new Vector2(_homeButton.anchoredPosition.x, offset),
                0.5f
            );

            if (_miniGame == MiniGame.Musical)
            {
                ChangeButtonImage();
            }
        }

        private void ChangeButtonImage()
        {
            var image = _homeButton.GetComponent<Button>().image;
            // If the sprite is missing, the `as` cast gives null and the button's image is left
            // with no sprite.
            var sprite = Resources.Load("Images/CommonOptimized/BackButtonBlue", typeof(Sprite)) as Sprite;

            image.sprite = sprite;
        }
        #endregion
    }
}
