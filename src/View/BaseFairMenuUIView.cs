/*
 * Slides the home button into place when the screen starts (StartWith), sends the player back to
 * the current area when the button or Android back is pressed, and reuses the OpenFairMenu payload
 * from StartWith to pass its last active animal along.
 */
using Velterel.Controller;
using static Velterel.Controller.ScreensEventPayloads;
using Velterel.Model;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velterel.View
{
    public class BaseFairMenuUIView : BaseViewUI
    {
        public Action OnHomeButtonClick;

        /// <summary>
        /// Set only in StartWith; null if the parameters were not an OpenFairMenu.
        /// </summary>
        private OpenFairMenu _data;

        [SerializeField]
        private RectTransform _homeButton;

        public override void StartWith(object parameters)
        {
            base.StartWith(parameters);

            _data = parameters as OpenFairMenu;

            ShowUIButtons(true);
        }

        public override void HandleAndroidBackButtonPressed()
        {
            if (_homeButton.gameObject.activeSelf && _homeButton.gameObject.GetComponent<Selectable>().IsInteractable())
            {
                OnHomeButtonClicked();
            }
        }

        /// <summary>
        /// With flag true the button jumps to the mirrored y and tweens back over 0.5 s; e.g. y =
        /// 80 is set to -80, then slides to 80. With false it tweens from 80 to -80.
        /// </summary>
        private void ShowUIButtons(bool flag)
        {
            float shift = _homeButton.anchoredPosition.y;

            if (flag)
            {
                _homeButton.anchoredPosition = new Vector2(_homeButton.anchoredPosition.x, -shift);
            }
            else
            {
                shift = -shift;
            }

            DOTween.To(() => _homeButton.anchoredPosition, x => _homeButton.anchoredPosition = x, new Vector2(_homeButton.anchoredPosition.x, shift), 0.5f);
        }

        #region UI
        public void OnHomeButtonClicked()
        {
            OnHomeButtonClick();
            ReturnToArea();
        }

        public void ReturnToArea()
        {
            // Reads _data.LastActiveAnimal, so StartWith must have received an OpenFairMenu
            // payload first.
            dispatcher.Dispatch(ScreensEvent.WantOpenArea, new OpenArea(EnvironmentManager.GetCurrentArea(), null, null, true, null, _data.LastActiveAnimal, false));
        }
        #endregion
    }
}
