/*
 * Shows a rotating cross-promotion banner for another app and opens its store page once a parental
 * gate is passed. Show reads two counters from the extra data and turns them into an index into
 * parallel arrays of banner sprite names and store URLs. It then loads that sprite from Resources
 * and fades in. Closing, whether through Close or the Android back button, runs a coroutine that
 * fades out and waits. It then calls the finish callback and drops its references before unloading
 * unused assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Constants;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;

using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Popups
{
    public class CrossAppOfferView : FadingEventView, IClosable, IPopup
    {
        [SerializeField]
        private Image _loadedImage;

        private Action<PopupType, object> _onFinish;
        /// <summary>
        /// These run parallel to urls: the same index picks the banner sprite here and the store
        /// page there, so both arrays must keep the same order and length.
        /// </summary>
        private string[] bannersNames = { "FW_crossoffering", "LE_crossoffering", "ABC_crossoffering", "123_crossoffering", "KCW_crossoffering" };
        private string[] urls =
        {
            "https://play.google.com/store/apps/details?id=com.example.words",
            "https://play.google.com/store/apps/details?id=com.example.learnenglish",
            "https://play.google.com/store/apps/details?id=com.example.abc",
            "https://play.google.com/store/apps/details?id=com.example.numbers123",
            "https://play.google.com/store/apps/details?id=com.example.coloringworld"
        };

        private string urlToOpen;

        
        private bool _closing = false;
        private PopupType _popupType;
        
        void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
        {
            _popupType = type;
            // extraData must be a Dictionary<string,int> holding both keys. Any other type throws
            // InvalidCastException, a missing key throws KeyNotFoundException, and a
            // CrossOfferShowConfig of zero throws DivideByZeroException.
            Dictionary<string, int> data = (Dictionary<string, int>)extraData;
            // Example: AppEnteredTimes 6 with CrossOfferShowConfig 3 gives 6/3-1 = 1, the second
            // banner. Integer division drops the remainder, so 7 and 8 also give 1.
            int index = data["AppEnteredTimes"] / data["CrossOfferShowConfig"] - 1;
            // Wraps the index so it cycles through the banners: with 18 entries and config 3,
            // 18/3-1 = 5 wraps to 0.
            index = index % bannersNames.Length;
            if (index >= bannersNames.Length)
            {
                index = 0;
            }
            urlToOpen = urls[index];
            // The sprite is looked up by banner name under Images/Common, and Resources.Load
            // returns null when no such sprite exists.
            _loadedImage.sprite = Resources.Load<Sprite>("Images/Common/" + bannersNames[index]); ;
            _onFinish = OnFinish;
            FadeIn(0.5f);
            _closing = false;
        }

        bool IClosable.Close()
        {
            ClosePopup();
            return true;
        }

        public override void HandleAndroidBackButtonPressed()
        {
            // Back presses only close the popup while IsInteractable is true.
            if (IsInteractable == true)
            {
                ClosePopup();
            }
        }
        

        public void OnCloseClick()
        {
            AnalyticsService.Log("CrossMarketingOffersSelectedClose", "action", string.Empty);

            PopupSystem.Instance.RemovePopup(this);
        }

        private void ClosePopup()
        {
            if (_closing == true)
            {
                return;
            }

            _closing = true;
            // The _closing guard makes sure the finish coroutine starts only once.
            StartCoroutine(FinishCoroutine());
        }

        public void OnDownloadButton()
        {
            // The gate is created as a child of this popup, and its OnFinished result decides
            // whether the store page opens.
            ParentalGate gate = ViewUtil.Instantinate<ParentalGate>(UIPrefabPathes.Common.ParentalGate, transform,false);

            gate.OnFinished = delegate(bool result)
            {
                if (result == true)
                {
                    AnalyticsService.Log("ParentalGatePassed", "CrossOfferingTarget", string.Empty);
                    AnalyticsService.Log("CrossMarketingOffersSelectedOK", "action", string.Empty);
                    Application.OpenURL(urlToOpen);
                    PopupSystem.Instance.RemovePopup(this);
                }
                else
                {
                    AnalyticsService.Log("ParentalGateFailed", "CrossOfferingTarget", string.Empty);
                }
            };
        }

        private IEnumerator FinishCoroutine()
        {
            FadeOut(Config.FadingDuration);
            yield return new WaitForSeconds(0.5f);

            // _onFinish is called without a null check, so Show must have run with a non-null
            // callback before the popup closes.
            _onFinish.Invoke(_popupType, null);
            // Clearing these references lets Resources.UnloadUnusedAssets release the banner
            // sprite. After this, Show would fail on the null arrays, so the view must not be
            // shown again.
            urls = null;
            _loadedImage = null;
            bannersNames = null;
            urlToOpen = null;
            Resources.UnloadUnusedAssets();
        }
    }
}
