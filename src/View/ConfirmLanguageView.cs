/*
 * Runs the language confirmation screen. For a language whose voice pack is neither integrated nor
 * cached, Download replaces Confirm and the pack name and size are shown. Start picks the
 * language, builds the carousel through LanguagesPanel.ShowFor and subscribes to its selection and
 * confirm callbacks. Download checks the connection, clones the selected flag onto an anchor,
 * creates an AssetBundleLoader and polls its progress in Update; cancelling or finishing destroys
 * the loader. Confirm dispatches Confirmed with the language and starts its voice bundle, while a
 * shared _clicked flag guards the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.View.Utils;
using Velterel.Service;
using Velterel.Constants;
using Velterel.View.ConfirmLanguage;

namespace Velterel.View
{
	public class ConfirmLanguageView : FadingEventViewWithLoader, IClosable
    {
        [SerializeField]
        private BumpButton _buttonChange;

        [SerializeField]
        private BumpButton _buttonConfirm;

        [SerializeField]
        private BumpButton _buttonDownload;

        [SerializeField]
        private BumpButton _buttonCancel;

        [SerializeField]
        private LanguagesPanel _languagesPanel;

        [SerializeField]
        private Text _textLanguage;  

        [SerializeField]
        private Text _textAudioPackName;

        [SerializeField]
        private Text _textAudioPackSize;

        [SerializeField]
        private GameObject _loadLanguagePanel;

        [SerializeField]
        private Transform _flagGameobjectAnchor;
        
        [SerializeField]
        private GameObject _packInfo;
        
        [SerializeField]
		private ScrollRect _scrollRect;
		
		[SerializeField]
		private RectTransform _contentPanel;


        [Inject]
        public ILocalNotificationsModel LocalNotificationsModel { get; set; }

        [Inject]
        public IInternetConnection InternetConnection { get; set; }

        private bool _fromOptions;
        /// <summary>
        /// _defaultLanguage keeps the language the screen opened with, so OnConfirmClick can log a
        /// change separately from a plain confirm.
        /// </summary>
        private LocalizationLanguage _language = LocalizationLanguage.English_UK;
        private LocalizationLanguage _defaultLanguage = LocalizationLanguage.English_UK;

		private LanguageItem _currentFlag;
		/// <summary>
		/// Clone of the selected flag placed on _flagGameobjectAnchor during a download; the
		/// percentage label lives on this copy.
		/// </summary>
		private LanguageItem _flagCopy;
		
		private bool _isBundleLoading;
        private string _loadingBundleName;
		private AssetBundleLoader _bundleLoader;
        private float _percentLoaded;
        
        /// <summary>
        /// Set by Confirm, Change and Download to block repeat actions. It is cleared by Update
        /// while progress arrives, by Cancel and when no connection is found.
        /// </summary>
        private bool _clicked;

		bool IClosable.Close ()
        {
            return true;
        }

        /// <summary>
        /// Polls the manager under the bundle name with ".1" appended. The progress is shown as a
        /// truncated percentage, so 0.427 displays 42. Each poll also clears _clicked, which makes
        /// Cancel and the other buttons respond again during the download.
        /// </summary>
        void Update()
        {
            if (_isBundleLoading && AssetBundles.AssetBundleManager.isBundleDownloading(_loadingBundleName + ".1"))
            {
                float progress = AssetBundles.AssetBundleManager.GetDownloadingProgress(_loadingBundleName + ".1");
                if (_flagCopy != null)
                {
                    _percentLoaded = progress * 100;
                    _flagCopy.UpdateLoadingProgress((int)_percentLoaded);
                    ProfilerUtils.Log("_persentLoaded - " + _percentLoaded);
                    _clicked = false;
                }
            }
        }

        public void  OnConfirmClick ()
        {
            if (_clicked)
            {
                return;
            }
            _clicked = true;
            PopupSystem.Instance.RemovePopupFromShown(this);
            if (_defaultLanguage != _language)
            {
                AnalyticsService.Log("LanguageScreenChange", _defaultLanguage.ToString(), _language.ToString());
            }
            else
            {
                AnalyticsService.Log("LanguageScreenConfirm", _language.ToString(), string.Empty);
            }
            StopLoadingBackgroundIfExist();
            // The mediator re-dispatches this event with the language as its payload.
            dispatcher.Dispatch(ConfirmLanguageEvent.Confirmed, _language);
            string audioBundleName = GetAssetBundleName(_language);
            SoundService.InitVOSoundBundle(audioBundleName, _language);
        }

        public void OnChangeClick()
        {
            if (_clicked)
            {
                return;
            }
            _clicked = true;
            StopLoadingBackgroundIfExist();
            _buttonChange.gameObject.SetActive(false);
            _languagesPanel.ShowAll();
        }

        /// <summary>
        /// Forces a canvas layout pass so the positions are current. It then shifts the content by
        /// the difference between its own position and the target's, both in scroll rect space,
        /// which brings the target to the scroll rect's local origin.
        /// </summary>
        public void SnapTo(RectTransform target) {
			Canvas.ForceUpdateCanvases();

			_contentPanel.anchoredPosition =
				(Vector2)_scrollRect.transform.InverseTransformPoint(_contentPanel.position)
				- (Vector2)_scrollRect.transform.InverseTransformPoint(target.position);
		}

        public void OnDownloadClick()
        {
            if (_clicked)
            {
                return;
            }
            AnalyticsService.Log("LanguageScreenDownloadStarted", _language.ToString(), string.Empty);
            _clicked = true;
            // Progress is reset before the connection check, which calls back either
            // OnConnectionFound or OnInternetConnectionNotFound.
            _percentLoaded = 0;
            InternetConnection.CheckInternetConnection(OnConnectionFound, OnInternetConnectionNotFound);
        }

        public void OnCancelClick()
        {
            // A download that has reached 100% can no longer be cancelled.
            if (_percentLoaded >= 100f)
            {
                return;
            }
            AnalyticsService.Log("LanguageScreenDownloadCanceled", _language.ToString(), string.Empty);
            string audioBundleName = GetAssetBundleName(_language);
            AssetBundles.AssetBundleManager.CancelCurrentDownload(audioBundleName);
            _isBundleLoading = false;
            _clicked = false;
            _loadLanguagePanel.SetActive(false);
            ShowConfirmOrDownloadButton();
            _packInfo.SetActive(true);
            // _bundleLoader is only created in OnConnectionFound, so cancelling requires a started
            // download.
            Destroy(_bundleLoader.gameObject);
            SoundService.PlaySound("sfx_memory_game_wrong_01");
        }

        public override void StartWith (object parameters)
        {
            // The cast requires an OpenConfirmLanguage payload. Both language fields start from
            // the current localization language.
            _fromOptions = ((Controller.ScreensEventPayloads.OpenConfirmLanguage)parameters).IsFromOptions;
            _language = LocalizationModel.CurrentLanguage;
            _defaultLanguage = LocalizationModel.CurrentLanguage;
        }

        protected override void Start ()
        {
            base.Start ();
            // When the options hold no language, the current language defaults to English_US if it
            // is unset. _fromOptions is then forced true, which opens the full carousel at once
            // and hides Change.
            if (OptionsModel.LocalizationLanguage == LocalizationLanguage.NotSelected)
            {
                if (LocalizationModel.CurrentLanguage == LocalizationLanguage.NotSelected)
                {
                    LocalizationModel.SetCurrentLanguage(LocalizationLanguage.English_US);
                    _language = LocalizationModel.CurrentLanguage;
                }
                _fromOptions = true;
            }

            PopupSystem.Instance.OnNewViewOpened(this, true);

            UpdateForCurrentlanguage();

			_currentFlag  = _languagesPanel.ShowFor(_language, _fromOptions);

			_languagesPanel.OnLanguageSelected = (LocalizationLanguage language, LanguageItem currentFlag) =>
			{
				_language = language;
				_currentFlag = currentFlag;
				_textLanguage.SetSimpleOrArab(LocalizationModel.GetStringFor(language.ToString()));
				UpdateForCurrentlanguage();
			};

			// Clicking the already-selected flag does nothing while its pack still needs
			// downloading. Otherwise, if the carousel is open it confirms directly; if only one
			// flag is showing it presses Change to open the carousel.
			_languagesPanel.OnConfirmed = () =>
			{
				var assetBundName = GetAssetBundleName(_language);
				var needToDownload = !LocalizationModel.IsVOPackIntegrated(_language) && !AssetBundles.AssetBundleManager.IsAssetBundleCached(assetBundName);
				if(needToDownload)
				{
					return;
				}
				//languagesPanel is opened (selecting language without changing)
				if (_languagesPanel.IsShowed)
				{
					LoadingFinishedHandler();
				}
				else
				{
					_buttonChange.BumpPress();
				}
			};

			_textLanguage.SetSimpleOrArab(LocalizationModel.GetStringFor(_language.ToString()));

            if (_fromOptions)
            {
                _buttonChange.gameObject.SetActive(false);
                StopLoadingBackgroundIfExist();
            }
        }

        protected override void SetLoadingParams()
        {
            _loadingParams.backgorundColor = Colors.ConfirmLanguageBackgorundColor;
            _loadingParams.loaderColor = Colors.ConfirmLanguageLoaderColor;
            _loadingParams.duration = Config.ConfirmLanguageDuration;
            _loadingParams.delay = Config.ConfirmLanguageDelay;
            // Unlike the cover screen, finishOnTap is false here.
            _loadingParams.finishOnTap = false;
        }
        
        protected override void LoadingFinishedHandler ()
        {
            // Reached both from the inherited loader and from the panel's OnConfirmed callback; it
            // triggers the Confirm button's press.
            _buttonConfirm.BumpPress();
        }
        
        private void StopLoadingBackgroundIfExist()
        {
            // _loadingBackground is inherited and may be null; it is reset before being stopped.
            if (_loadingBackground != null)
            {
                _loadingBackground.Reset();
                _loadingBackground.Stop();
            }
        }

        private void ShowConfirmOrDownloadButton()
        {
            string audioBundleName = GetAssetBundleName(_language);
            bool isNeedToDownloadVOPack = !LocalizationModel.IsVOPackIntegrated(_language) && !AssetBundles.AssetBundleManager.IsAssetBundleCached(audioBundleName);
           
            _buttonConfirm.gameObject.SetActive(!isNeedToDownloadVOPack);
            _buttonDownload.gameObject.SetActive(isNeedToDownloadVOPack);
        }

        private void UpdateForCurrentlanguage()
        {
            string audioBundleName = GetAssetBundleName(_language);
            bool isNeedToDownloadVOPack = !LocalizationModel.IsVOPackIntegrated(_language) && !AssetBundles.AssetBundleManager.IsAssetBundleCached(audioBundleName);

            _textLanguage.gameObject.SetActive(!isNeedToDownloadVOPack);
            _textAudioPackName.gameObject.SetActive(isNeedToDownloadVOPack);
            _textAudioPackSize.gameObject.SetActive(isNeedToDownloadVOPack);
            
            _packInfo.SetActive(isNeedToDownloadVOPack);
            
            if (isNeedToDownloadVOPack)
            {
                _textAudioPackName.SetSimpleOrArab(LocalizationModel.GetStringFor(_language.ToString()));
                string loadedStringData = LocalNotificationsModel.GetLoadedStringData(_language.ToString());
                // An empty size string leaves the label empty; otherwise "45" becomes "(45 MB)".
                _textAudioPackSize.text = (loadedStringData == string.Empty) ? string.Empty : "(" + loadedStringData + " MB)";
            }
            else
            {
                _textLanguage.SetSimpleOrArab(LocalizationModel.GetStringFor(_language.ToString()));
            }
            ShowConfirmOrDownloadButton();
        }

        private void OnBundleLoaded()
        {
            // Callback of the AssetBundleLoader. It clears the loading state and hides the badge
            // and progress label. ShowConfirmOrDownloadButton then re-checks the cache, so Confirm
            // appears once the manager reports the bundle cached.
            _isBundleLoading = false;
            
            if (_currentFlag != null)
            {
                _currentFlag.HideDownloadIcon();
            }

            if (_flagCopy != null)
            {
                _flagCopy.HideLoadingProgress();
            }
            
            _loadLanguagePanel.SetActive(false);
            ShowConfirmOrDownloadButton();
            Destroy(_bundleLoader.gameObject);
            AnalyticsService.Log("LanguageScreenDownloadStarted", _language.ToString(), string.Empty);
            SoundService.PlaySound("sfx_mini_game_great_job");
        }

        private void OnConnectionFound()
        {
            _loadLanguagePanel.SetActive(true);
            _buttonDownload.gameObject.SetActive(false);
            _buttonCancel.gameObject.SetActive(true);

			// Falls back to the panel's current flag when none was recorded from Start or a
			// selection.
			if(_currentFlag == null)
			{
				_currentFlag = _languagesPanel.GetCurrentFlag();
			}

            SnapTo(_currentFlag.transform as RectTransform);

			// The clone sits on the anchor at 1.1 scale with the original's size, so the progress
			// label appears on the copy rather than inside the carousel.
			_flagCopy = Instantiate(_currentFlag);
			var rectTransform = _flagCopy.transform as RectTransform;
			rectTransform.SetParent(_flagGameobjectAnchor);
			rectTransform.localPosition = new Vector3(0, 0, 0);
			rectTransform.sizeDelta = (_currentFlag.transform as RectTransform).sizeDelta;
			rectTransform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

			_packInfo.SetActive(false);

            // The loader lives on its own new GameObject, which OnBundleLoaded or OnCancelClick
            // destroys. Setting _isBundleLoading enables the polling in Update.
            var go = new GameObject();
            _bundleLoader = go.AddComponent<AssetBundleLoader>();
            _loadingBundleName = GetAssetBundleName(_language);
            _bundleLoader.Init(_loadingBundleName, false);
            _bundleLoader.BundleLoadedCallback = OnBundleLoaded;
            _isBundleLoading = true;

            _flagCopy.ShowLoadingProgress();
        }

        private void OnInternetConnectionNotFound()
        {
            // Re-enables the buttons before showing the no-internet popup, so Download can be
            // tried again.
            _clicked = false;
            PopupSystem.Instance.Show(PopupType.NoInternetPopup, null, null, true, false);
        }

        private string GetAssetBundleName(LocalizationLanguage language)
        {
            // Bundle names take the form audiopack_ plus the lowercase language code, the same
            // form LanguagesPanel checks against the cache.
            return "audiopack_" + LocalizationModel.LocalizationLanguageToLanguageCode(_language).ToLower();
        }
    }
}
