/*
 * Shows an extra object while the attached Toggle is on, and plays a bump tween and a random
 * select sound when it turns on. Awake syncs the object and remembers the starting state. The
 * value-changed handler compares against that remembered state, so only real changes react.
 */
using UnityEngine;
using UnityEngine.UI;
using Velterel.View.Utils;
using Velterel.Service;

namespace Velterel.View.Components
{
    [RequireComponent (typeof (Toggle))]
    
    /// Represents a toggle switcher to on and off state
    public class ToggleSwitcher : MonoBehaviour
    {
        [SerializeField] private GameObject _gameObjectOn;

        private Toggle _toggle;

        private bool _lastIsOn = false;
        private bool _isBumpNow = false;

        #region PRIVATE_METHODS
        
        private void Awake()
        {
            _toggle                     = gameObject.GetComponent<Toggle> ();
            SetViewsActiveState();
            
            _lastIsOn                   = _toggle.isOn;
            _toggle.onValueChanged.AddListener (ValueChangedHandler);
        }
        
        private void ValueChangedHandler (bool isOn)
        {
            SetViewsActiveState();

            if (_toggle.isOn != _lastIsOn)
            {
                if (_toggle.isOn)
                {
                    // The bump and the sound are skipped until the running tween's callback clears
                    // _isBumpNow, so quick toggles do not stack tweens.
                    if (_isBumpNow == false)
                    {
                        _isBumpNow = true;
                        TweensUtil.DoBump(this.transform, () => {_isBumpNow = false;});
                        // Random.Range with int bounds excludes the upper one, so the sound name
                        // ends in 1 or 2.
                        SoundService.PlaySound("sfx_ui_tab_select_0" + Random.Range(1, 3), SoundService.SoundType.SFX);
                    }
                }
                _lastIsOn = _toggle.isOn;
            }
        }

        private void SetViewsActiveState()
        {
            _gameObjectOn.SetActive(_toggle.isOn);
        }
        
        #endregion
    }
}
