/*
 * Shows a short well-done popup. Show stores two callbacks, plays a sound and logs an analytics
 * event; after 2 seconds the shown callback runs and the popup closes itself.
 */
using System;
using Velterel.Service;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Velterel.View
{
    public class WellDonePopup : EventView
    {
        private Action _onClosed;
        private Action _onShownCallback;

        public void Show(Action onShownCallback, Action onClosed)
        {
            _onClosed = onClosed;
            _onShownCallback = onShownCallback;
            Invoke("NeedClosePopup", 2);
            SoundService.PlaySound("sfx_mini_game_great_job", SoundService.SoundType.SFX);
            AnalyticsService.Log("PopupWellDone", string.Empty, string.Empty);
        }

        private void NeedClosePopup()
        {
            if (_onShownCallback != null)
                _onShownCallback();
            Close();
        }

        public void Close()
        {
            // The shown callback is cleared first, so an early Close never runs it. The closed
            // callback runs after Destroy has been requested.
            _onShownCallback = null;
            Destroy(gameObject);
            if (_onClosed != null)
                _onClosed();
        }
    }
}
