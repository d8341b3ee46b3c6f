/*
 * Drives a horizontal carousel of language flags inside a ScrollRect, where the flag nearest the
 * viewport center becomes the selected language and LateUpdate eases the scroll to center it.
 * ShowFor must be called first: it records the language, enlarges its flag and starts a coroutine
 * that sizes the side spacers, shows only that flag and wires each flag's click to
 * LanguageItemClickedHandler. ShowAll then reveals every flag and, a frame later, measures the
 * content width and scrolls to the selection. Flag index i maps to enum value i + 1, so the list
 * order must follow the enum.
 */
using UnityEngine;
using UnityEngine.UI;
using Velterel.Model;
using System;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

namespace Velterel.View.ConfirmLanguage
{
	public class LanguagesPanel : MonoBehaviour
	{
        [SerializeField]
        private LayoutElement _layoutElementSpaceLeft;

        [SerializeField]
        private LayoutElement _layoutElementSpaceRight;

		[SerializeField]
		private List<LanguageItem> _flags;

		[SerializeField]
		private ScrollRect _scrollRect;
    	
        public bool IsShowed { get; private set; }

        public Action<LocalizationLanguage, LanguageItem> OnLanguageSelected = (LocalizationLanguage language, LanguageItem currentFlag) => { };
		public Action OnConfirmed = () => { };
        
        private LocalizationLanguage _languageSelected;
        /// <summary>
        /// Index of the flag the scroll is easing toward; -1 means no snap is pending, which both
        /// LateUpdate and OnScrollValueChanged test.
        /// </summary>
        private int _currentIndex = -1;
        /// <summary>
        /// Both widths are measured after layout; they feed every conversion from a flag's midpoint
        /// to a normalized scroll position.
        /// </summary>
        private float _viewportWidth;
		private float _contentWidth;
		
		private LanguageItem _currentFlag;

        /// <summary>
        /// Re-picks the nearest flag only when no snap target is set or the horizontal speed is at
        /// least 500. This keeps the slow LateUpdate ease toward a chosen flag from being
        /// overridden by its own small movements.
        /// </summary>
        public void OnScrollValueChanged()
        {
            var newIndex = 0;
            var minDistance = float.MaxValue;

            if (_currentIndex < 0 || Mathf.Abs(_scrollRect.velocity.x) >= 500)
            {
                for (var i = 0; i < _flags.Count; i++)
                {
                    var flagCenterX = (_flags[i].rectTransform.offsetMin.x + _flags[i].rectTransform.offsetMax.x) / 2.0f;
                    // Converts the flag's midpoint into the normalized position that would center
                    // it. With a viewport of 400, content of 1200 and a midpoint of 800: (800 -
                    // 200) / (1200 - 400) = 0.75.
                    var flagNormX = (flagCenterX - _viewportWidth / 2.0f) / (_contentWidth - _viewportWidth);
                    var distanceFromCenter = Mathf.Abs(_scrollRect.horizontalNormalizedPosition - flagNormX);

                    if (distanceFromCenter < minDistance)
                    {
                        minDistance = distanceFromCenter;
                        newIndex = i;
                    }
                }

                // Only a change of flag calls SelectLanguage, so repeated scroll events over the
                // same flag do not re-fire OnLanguageSelected.
                if (newIndex + 1 != (int)_languageSelected)
                {
                    SelectLanguage((LocalizationLanguage)newIndex + 1);
                }
            }

        }

		/// <summary>
		/// The flag index is the language value minus one, so the value must lie between 1 and the
		/// flag count. The returned flag is the enlarged one.
		/// </summary>
		public LanguageItem ShowFor(LocalizationLanguage language, bool showAll = false)
        {
            _languageSelected = language;

            _currentFlag = _flags[(int)_languageSelected - 1];
            _currentFlag.rectTransform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.3f);

            CheckIfNeedToDisplayDownloadIcon(_currentFlag);
            // Layout sizes are read a frame later inside the coroutine, which also hides every
            // other flag and calls ShowAll when showAll is true.
            StartCoroutine(InitCoroutine(showAll));
			return _currentFlag;
		}

		/// <summary>
		/// Must run after InitCoroutine, because that coroutine hides the other flags and disables
		/// scrolling. Passing showAll to ShowFor guarantees this order. IsShowed is what the view
		/// checks on confirm.
		/// </summary>
		public void ShowAll ()
		{
            IsShowed = true;

            foreach (var flag in _flags)
            {
                flag.gameObject.SetActive(true);
                CheckIfNeedToDisplayDownloadIcon(flag);
            }

            StartCoroutine(SetScrollPositionForSelectedLanguage());
            _scrollRect.enabled = true;

        }
        
        public LanguageItem GetCurrentFlag()
        {
            return _currentFlag;
        }

		void Awake ()
		{
            IsShowed = false;
        }

        /// <summary>
        /// While a snap target is set and the speed is at most 500, moves the normalized position
        /// toward the target by 0.5 per second (about 0.0083 per frame at 60 fps). Within 0.01 it
        /// lands exactly, zeroes the velocity and clears the target.
        /// </summary>
        void LateUpdate()
        {
            if (Mathf.Abs(_scrollRect.velocity.x) <= 500 && _currentIndex >= 0)
            {
                var flagCenterX = (_flags[_currentIndex].rectTransform.offsetMin.x + _flags[_currentIndex].rectTransform.offsetMax.x) / 2.0f;
                var flagNormX = (flagCenterX - _viewportWidth / 2.0f) / (_contentWidth - _viewportWidth);

                if (Mathf.Abs(_scrollRect.horizontalNormalizedPosition - flagNormX) <= 0.01f)
                {
                    _scrollRect.horizontalNormalizedPosition = flagNormX;
                    _scrollRect.velocity = Vector2.zero;
                    _currentIndex = -1;
                }
                else
                {
                    _scrollRect.horizontalNormalizedPosition = Mathf.MoveTowards(_scrollRect.horizontalNormalizedPosition, flagNormX, Time.deltaTime * 0.5f);
                }
            }
        }

        /// <summary>
        /// Needs _currentFlag from ShowFor. Running tweens are killed before each new scale tween
        /// so the two do not fight. Setting _currentIndex starts the LateUpdate snap to the new
        /// flag.
        /// </summary>
        private void SelectLanguage (LocalizationLanguage language)
        {
            _languageSelected = language;
            _currentIndex = (int)_languageSelected - 1;
            _currentFlag.rectTransform.DOKill(false);
            _currentFlag.rectTransform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.3f);
            _currentFlag.UnSelectDownloadIcon();
            _currentFlag = _flags[_currentIndex];
            _currentFlag.rectTransform.DOKill(false);
            _currentFlag.rectTransform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.3f);
            _currentFlag.SelectDownloadIcon();
            OnLanguageSelected(_languageSelected, _currentFlag);
        }
        
        /// <summary>
        /// Shows the badge only when the flag's voice pack is neither integrated nor cached as
        /// audiopack_ plus the lowercase language code. This method never hides a badge.
        /// </summary>
        private void CheckIfNeedToDisplayDownloadIcon(LanguageItem flag)
        {
            string audioBundleName = "audiopack_" + LocalizationModel.LocalizationLanguageToLanguageCode(flag.Language).ToLower();
            bool isNeedToDownloadVOPack = !LocalizationModel.IsVOPackIntegrated(flag.Language) && !AssetBundles.AssetBundleManager.IsAssetBundleCached(audioBundleName);
            if (isNeedToDownloadVOPack)
            {
                flag.ShowDownloadIcon();
                flag.UnSelectDownloadIcon();
            }
        }

		void LanguageItemClickedHandler (LocalizationLanguage language)
		{
            if (_languageSelected == language)
            {
                OnConfirmed();
            }
            else
            {
                SelectLanguage(language);
            }
        }

		IEnumerator InitCoroutine (bool showAll)
		{
            // Waits until the end of the frame so the viewport and flag rects report their
            // laid-out sizes.
            yield return new WaitForEndOfFrame();
			// Each spacer is half the viewport minus half an end flag's width, so the end flags
			// can reach the viewport center; a 400 viewport with a 100-wide flag gives 150. The
			// right spacer reads index 5, so the list needs at least six flags.
			_layoutElementSpaceLeft.minWidth = _scrollRect.viewport.rect.width /2 - _flags[0].rectTransform.rect.width / 2;
			_layoutElementSpaceRight.minWidth = _scrollRect.viewport.rect.width /2 - _flags[5].rectTransform.rect.width / 2;
			
            _viewportWidth = _scrollRect.viewport.rect.width;
            for (var i = 0; i < _flags.Count; i++)
            {
                // Add functionality to flags (call the appropriate actions with proper params)
                _flags[i].gameObject.SetActive((int)_languageSelected - 1 == i);
                // Assigns rather than adds the handler, so repeated ShowFor calls do not stack
                // click handlers.
                _flags[i].gameObject.GetComponent<LanguageItem>().OnClicked = LanguageItemClickedHandler;
            }

            _scrollRect.horizontalNormalizedPosition = 0.5f;
            // Scrolling stays off until ShowAll re-enables it.
            _scrollRect.enabled = false;

            if (showAll == true)
            {
                ShowAll();
            }
        }

		IEnumerator SetScrollPositionForSelectedLanguage ()
		{
                // We need to wait longer for the row to set its width,
                // unfortunatelly
                yield return new WaitForEndOfFrame();

                // Measured only after ShowAll has activated every flag and the row has widened.
                // The same midpoint formula as OnScrollValueChanged then centers the selected
                // flag.
                _contentWidth = _scrollRect.content.rect.width;

                var flagX = (_flags[(int)_languageSelected - 1].rectTransform.offsetMin.x + _flags[(int)_languageSelected - 1].rectTransform.offsetMax.x) / 2.0f;

                _scrollRect.horizontalNormalizedPosition = (flagX - _viewportWidth / 2.0f) / (_contentWidth - _viewportWidth);
		}
	}
}
