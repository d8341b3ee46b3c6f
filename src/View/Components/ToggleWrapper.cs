/*
 * Drives a Toggle by a horizontal swipe as well as by a click, swaps its on and off views, and
 * reports each view sync to a listener. A pointer press plays a sound and clears the drag flag.
 * Dragging right turns an interactable toggle on and dragging left turns it off, marking it as
 * dragged. Awake syncs the views and subscribes to value changes. These refresh the views, and can
 * bump the on view, only when the state differs from the last one seen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Velterel.View.Utils;
using Velterel.Service;

namespace Velterel.View.Components
{
    [RequireComponent (typeof (Toggle))]
    
    /// Represents a toggle with two opposite state [On <-> Off].
    /// On start all views that are not relevant to current state will be deactivated. 
    /// On switch chip state automatically disables old one and enables new one.
    public class ToggleWrapper : MonoBehaviour, IPointerClickHandler, IDragHandler, IPointerDownHandler
    {
        [SerializeField] GameObject _onSubview      = null;
        [SerializeField] PopupType _subviewType;
        [SerializeField] private GameObject _onToggleView;
        [SerializeField] private GameObject _offToggleView;
        [SerializeField] private bool _doBump = false;

        private Toggle _toggle              = null;
        private bool _lastIsOn              = false;
        private bool _wasDragged            = false;
        private Transform _subview          = null;

        public Action<PopupType, bool> OnClickToogle    = null;

        #region PRIVATE_METHODS

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            SoundService.PlaySound("sfx_ui_tab_select_0" + UnityEngine.Random.Range(1, 3), SoundService.SoundType.SFX);

            _wasDragged = false;
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (eventData.delta.x > 0) {
                if (_toggle.isOn == false && _toggle.IsInteractable() == true)
                {
                    _toggle.isOn = true;
                    _wasDragged = true;
                }
            }
            else if (eventData.delta.x < 0) {
                if (_toggle.isOn == true && _toggle.IsInteractable() == true)
                {
                    _toggle.isOn = false;
                    _wasDragged = true;
                }
            }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            // The Toggle on this object also flips itself on click. After a drag, this extra flip
            // cancels that one and keeps the state the drag chose; after a plain click only the
            // Toggle's own flip applies.
            if (_wasDragged == true)
                _toggle.isOn = !this._toggle.isOn;
        }

        private void Awake()
        {
            _toggle                     = gameObject.GetComponent<Toggle> ();
            SetViewsActiveState();
            
            _lastIsOn                   = _toggle.isOn;
            _toggle.onValueChanged.AddListener (ValueChangedHandler);
        }
        
        private void ValueChangedHandler (bool isOn)
        {
            if (_toggle.isOn != _lastIsOn)
            {
                /// Set views states only if we need to switch it
                SetViewsActiveState();

                if (_doBump == true)
                {
                    if (_toggle.isOn == true)
                    {
                        TweensUtil.DoBump(_onToggleView.transform);
                    }
                }

                _lastIsOn = _toggle.isOn;
            }
        }

        private void SetViewsActiveState()
        {
            _onToggleView.SetActive(_toggle.isOn);
            _offToggleView.SetActive(!_toggle.isOn);
            
            // The listener is called only when a subview object is assigned. It fires on each view
            // sync, including the one made in Awake.
            if (_onSubview != null && OnClickToogle != null)
            {
                OnClickToogle(_subviewType, _toggle.isOn);
            }
        }
        
        #endregion
    }
}
