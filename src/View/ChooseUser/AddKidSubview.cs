/*
 * Drives a staged add-child form in which the name field must reach two characters before the age
 * toggles are revealed, and an age toggle must be on before the confirm button appears. Text
 * events hide the later stages again when the name gets too short, while ending the edit with a
 * long enough name moves on as if accept were pressed. Confirm reports the name and a one-based
 * age to the owner through OnAccepted, then logs an analytics event. Reset must run before each
 * new showing, or earlier input and stages stay visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.ChooseUser
{
    public class AddKidSubview : FadingSubview
    {
        [SerializeField] private List<Toggle> _togglesAge;
        [SerializeField] private InputField _inputFieldName;
        [SerializeField] private BumpButton _buttonAccept;
        [SerializeField] private BumpButton _buttonConfirm;
        [SerializeField] private GameObject _gameObjectAge;

        /// <summary>
        /// Records that some age toggle was turned on, so that revealing the age step again later
        /// also shows confirm straight away.
        /// </summary>
        public bool _ageSelected = false;
        
        /// <summary>
        /// Names shorter than this hide every later stage: "A" (length 1) hides them, while "Al"
        /// (length 2) lets ending the edit move on.
        /// </summary>
        private static int MinNameLength = 2;

        public Action OnCanceled = () => { };
        public Action<string, int> OnAccepted = (name, age) => { };

        public void OnCancelClick()
        {
            OnCanceled();
        }

        public void OnTextInput()
        {
            ReactOnTextChanged();
        }
        
        public void OnTextInputEnd()
        {
            ReactOnTextChanged();
            ReactOnTextEnd();
        }
        
        public void OnAcceptClick()
        {
            // Hides accept and reveals the age block. ActivateIfNotYet bumps only objects that
            // were hidden, so repeated calls don't replay the animation.
            _buttonAccept.gameObject.SetActive(false);

            ActivateIfNotYet(_gameObjectAge);

            if (_ageSelected)
            {
                ActivateIfNotYet(_buttonConfirm.gameObject);
            }
        }
        
        public void OnToggle()
        {
            // Find returns the first toggle that is on, or null. Unity's object-to-bool conversion
            // makes null false, so this branch runs only while at least one toggle is on.
            if (_togglesAge.Find(t => t.isOn))
            {
                _ageSelected = true;
                ActivateIfNotYet(_buttonConfirm.gameObject);
            }
        }

        public void OnConfirmClick()
        {
            var name = _inputFieldName.text;
            // Age is the index of the first selected toggle plus one, so the third toggle in the
            // list gives age 3. With no toggle on, FindIndex yields -1 and age becomes 0.
            var age = _togglesAge.FindIndex(toggle => toggle.isOn) + 1;
            
            OnAccepted(name, age);
            
            AnalyticsService.Log("CreateKidScreenAddNewKid", name, age.ToString());
        }

        public void Reset()
        {
            _ageSelected = false;
            
            _togglesAge.ForEach(t => t.isOn = false);

            _inputFieldName.text = string.Empty;
            _buttonAccept.gameObject.SetActive(false);
            _buttonConfirm.gameObject.SetActive(false);
            _gameObjectAge.SetActive(false);
        }

        /// <summary>
        /// Every time the object is enabled, a coroutine moves focus to the name field after a
        /// delay.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(OpenKeyboardCoroutine());                 
        }

        private void ReactOnTextChanged()
        {
            var text = _inputFieldName.text;

            // Only dropping below the minimum changes anything here. Growing past it leaves the
            // stages hidden until the edit ends.
            if (text.Length < MinNameLength)
            {
                _buttonAccept.gameObject.SetActive(false);
                _buttonConfirm.gameObject.SetActive(false);
                _gameObjectAge.SetActive(false);
            }
        }

        private void ReactOnTextEnd()
        {
            if (_inputFieldName.text.Length >= MinNameLength)
            {
                OnAcceptClick();
            }
        }

        /// <summary>
        /// Checking activeSelf first keeps an already visible object from bumping again.
        /// </summary>
        private void ActivateIfNotYet(GameObject go)
        {
            if (!go.activeSelf)
            {
                go.SetActive(true);
                TweensUtil.DoBump(go.transform);
            }
        }

        private IEnumerator OpenKeyboardCoroutine()
        {
            yield return new WaitForSeconds(1.5f);
            // Select followed by ActivateInputField focuses the field and starts editing, which on
            // touch devices raises the on-screen keyboard.
            _inputFieldName.Select();
            _inputFieldName.ActivateInputField();
        }

        private IEnumerator PressAcceptCoroutine()
        {
            yield return new WaitForSeconds(0.5f);
            
            _buttonAccept.BumpPress();
        }
    }
}
