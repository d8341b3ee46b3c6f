/*
 * Colours a toggle's front image by whether it is on, and when it turns on, plays a bump animation
 * and one of two tab sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using Velterel.View.Utils;

namespace Velterel.View.ParentalGateItems
{
    [RequireComponent(typeof(Toggle))]
    public class NumberToggle : MonoBehaviour
    {
        [SerializeField]
        private Image _imageFront;

        public static Color DisabledColor = ColorUtil.FromHex("FB178A");
        public static Color EnabledColor = ColorUtil.FromHex("FDC835");

        private Toggle _toggle;
        private bool _lastIsOn;
        private bool _isBumpNow;

        private void Awake()
        {
            _toggle = gameObject.GetComponent<Toggle>();
            // Stored so the handler can tell a real change from a repeated value.
            _lastIsOn = _toggle.isOn;
            _toggle.onValueChanged.AddListener(ValueChangedHandler);

            UpdateView();
        }

        private void ValueChangedHandler(bool isOn)
        {
            UpdateView();

            // Only real state changes count, and a bump that is already running blocks a new one
            // until its completion callback clears _isBumpNow.
            if (_toggle.isOn != _lastIsOn)
            {
                if (_toggle.isOn && !_isBumpNow)
                {
                    _isBumpNow = true;

                    TweensUtil.DoBump(this.transform, () =>
                    {
                        _isBumpNow = false;
                    }, 0);

                    // The integer Range excludes 3, so the suffix is 1 or 2.
                    Service.SoundService.PlaySound("sfx_ui_tab_select_0" + UnityEngine.Random.Range(1, 3).ToString());
                }

                _lastIsOn = _toggle.isOn;
            }
        }

        private void UpdateView()
        {
            _imageFront.color = _toggle.isOn ? EnabledColor : DisabledColor;
        }
    }
}
