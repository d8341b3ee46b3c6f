/*
 * Logs a "PopupGoodJob" analytics event, with empty second and third arguments, when Unity starts
 * the component.
 */
using System;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using Velterel.Constants;
using UnityEngine;

namespace Velterel.View.OutroSubviews
{
    public class GoodJobSubview : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gameObjectGreatJob;

        [SerializeField]
        private GameObject _gameObjectNext;
        [SerializeField]
        private TouchDispatcher _touchDispatcherNext;

        public void Show(
            string letter,
            Action<MiniGame, string> OnNext,
            Action<string> OnLock,
            bool lockMode = false,
            bool onlyGreatJobMode = false,
            bool wantPrevLetter = false
        )
        {
        }

        void Start()
        {
            // Unity calls Start once per instance before its first frame update, so each instance
            // logs once.
            AnalyticsService.Log("PopupGoodJob", string.Empty, string.Empty);
		}

        private void ActivateGreatJob()
        {
        }

        private void ActivateNextButton()
        {
        }

        private void GoNext()
        {
        }

        private void Hide()
        {
        }

        private void DeactivateGreatJob()
        {
        }

        private void DeactivateNextButton()
        {
        }

        private void NextTouchedHandler(object data)
        {
        }
    }
}
