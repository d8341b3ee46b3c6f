/*
 * Shows the locked area's id in upper case on a text field and its shadow. An unlock click opens
 * the store popup, and the view asks for the overlay to close if the area is no longer locked when
 * the popup reports back.
 */
using Velterel.Constants;
using static Velterel.Controller.ScreensEventPayloads;
using TMPro;
using UnityEngine;

namespace Velterel.View
{
    public class LockedOverlayUIView : BaseViewUI
    {
        [SerializeField] private TextMeshProUGUI _textArea;
        [SerializeField] private TextMeshProUGUI _textAreaShadow;

        private AreaInfo _data;

        public override void StartWith(object parameters)
        {
            base.StartWith(parameters);
            // parameters must be an AreaInfo, because the next lines read its AreaID.
            _data = parameters as AreaInfo;
            _textArea.text = _data.AreaID.ToString().ToUpper();
            _textAreaShadow.text = _data.AreaID.ToString().ToUpper();
        }

        public void OnUnlockClicked()
        {
            PopupSystem.Instance.Show(PopupType.Store, _data, delegate(object result)
            {
                // The popup's result is ignored; the lock state is read again from Config.
                if (!Config.IsAreaLocked(_data.AreaID))
                {
                    dispatcher.Dispatch(Velterel.Controller.ScreensEvent.MustCloseLockedOverlay);
                }
            });
        }
    }
}
