/*
 * Shows a popup that asks the user to tap three distinct digits from one to nine, shown as
 * localized words, on number toggles in order. Awake registers the popup with the popup system,
 * fades it in, builds the sequence and schedules a voice-over. A correct tap advances and
 * highlights the shown words, while a wrong tap shakes the toggles and starts the same sequence
 * over. Too many mistakes at one position end the gate. Finish stores the result and asks the
 * popup system to remove the popup, and Close fades it out, reports the result through OnFinished
 * and destroys the object.
 */
using System;
using ArabicSupport;
using Velterel.Constants;
using Velterel.Model;
using UnityEngine;
using Velterel.View.Utils;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using Velterel.Service;

namespace Velterel.View.Components
{
    public class ParentalGate : FadingEventView, IClosable
    {
        //buttons' targets
        public const string OptionsShopTarget = "OptionsShopTarget";
		public const string MainMenuShopTarget = "MainMenuShopTarget";
		public const string CollectiblesShopTarget = "CollectiblesShopTarget";
		public const string OptionsTarget = "OptionsTarget";
		public const string CrossOfferingTarget = "CrossOfferingTarget";
		public const string RateUsTarget = "RateUsTarget";
		public const string ShareNameMiniGameTarget = "ShareNameMiniGameTarget";
        public const string IntroOfflinePopupViewTarget = "IntroOfflinePopupViewTarget";

        private const int MaxMistakesCount = 4;

        [SerializeField]
        private Text _questText;
        [SerializeField]
        private Text _questTextRu;

        [SerializeField]
        private Transform _togglesContainer;

        /// <summary>
        /// The default is an empty handler, so it can be invoked without a null check.
        /// </summary>
        public Action<bool> OnFinished = result => { };

        private bool _result;

        /// <summary>
        /// Holds one mistake counter for each position in the three-number sequence.
        /// </summary>
        private int[] _mistakesCount = new int[3];
        private System.Collections.Generic.List<int> _requiredNumbersList;
        /// <summary>
        /// Set on the first build and reused by each reset, so every retry asks for the same
        /// numbers in the same order.
        /// </summary>
        private int[] _requiredNumbers = null;

        /// <summary>
        /// Returns true at once, while the fade-out, the result callback and the destruction happen
        /// over the next half fading duration.
        /// </summary>
        bool IClosable.Close()
        {
            StartCoroutine(FinishCoroutine());

            return true;
        }

        public void OnClose()
        {
            // Escape or the close button count as a failure only while the view is interactable.
            if (IsInteractable)
            {
                Finish(false);
            }
        }

        public void OnCircleTap()
        {
            SoundService.PlayLocalizedSound("ParentalGate");
        }

        public void OnNumberPressed(Toggle toggle)
        {
            // Each toggle must be named with its digit, because a non-numeric name makes int.Parse
            // throw.
            var number = int.Parse(toggle.name);

            if (number == _requiredNumbersList[0])
            {
                // The index is the position of the expected number: with 3 left it is 0, and with
                // 2 left it is 1.
                _mistakesCount[_mistakesCount.Length - _requiredNumbersList.Count] = 0;
                _requiredNumbersList.RemoveAt(0);
                // The highlight count is the number of finished entries, for example 3 in total
                // minus 2 left gives 1.
                UpdateTexts(_requiredNumbers.Length - _requiredNumbersList.Count);

                if (_requiredNumbersList.Count == 0)
                {
					Finish(true);
                }
            }
            else
            {
                // The mistake is counted at the expected position, and that counter is cleared
                // only by a correct tap at the same position.
                _mistakesCount[_mistakesCount.Length - _requiredNumbersList.Count]++;

                toggle.isOn = false;
                // The fifth mistake at one position, a count above 4, fails the gate.
                if (_mistakesCount[_mistakesCount.Length - _requiredNumbersList.Count] > MaxMistakesCount)
                {
                    Finish(false);
                }

                ShakeToggles(3);

                // Restores the full sequence, so the next tap must again be the first number.
                ResetParentalGate();
            }
        }

        protected override void Awake()
        {
            base.Awake();

            PopupSystem.Instance.OnNewViewOpened(this, true);
            FadeIn(Config.FadingDuration / 2f);

            ResetParentalGate();

            StartCoroutine(PlayVoiceOverCoroutine());

            AnalyticsService.Log("ParentalGateShown", "action", string.Empty);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnClose();
            }
        }

        private void Finish(bool result)
        {
            _result = result;

            if (result)
            {
                // Random.Range with ints excludes the upper bound, so this picks suffix 1 or 2.
                SoundService.PlaySound("sfx_ui_finger_slide_0" + UnityEngine.Random.Range(1, 3).ToString());
            }
            else
            {
                SoundService.PlaySound("sfx_memory_game_wrong_01");
            }

            PopupSystem.Instance.RemovePopup(this);
        }

        private void ResetParentalGate()
        {
            CreateOrUpdateRequirement();
            UpdateTexts(0);
            ResetToggles();
        }

        private void CreateOrUpdateRequirement()
        {
            string numbers = string.Empty;

            _requiredNumbersList = new System.Collections.Generic.List<int>();

            if (_requiredNumbers == null)
            {
                // Range(1, 10) yields 1 to 9, and duplicates are skipped, so the list ends with
                // three distinct numbers, for example 4, 7, 2, logged as "4 | 7 | 2 | ".
                while (_requiredNumbersList.Count < 3)
                {
                    var number = UnityEngine.Random.Range(1, 10);

                    if (!_requiredNumbersList.Contains(number))
                    {
                        _requiredNumbersList.Add(number);
                        numbers += number + " | ";
                    }
                }

                _requiredNumbers = _requiredNumbersList.ToArray();
            }
            else
            {
				for (int i = 0; i < _requiredNumbers.Length; i++)
				{
					_requiredNumbersList.Add(_requiredNumbers[i]);
					numbers += _requiredNumbers[i] + " | ";
				}
            }

            ProfilerUtils.Log("Numbers - " + numbers);
        }

        private void UpdateTexts(int rightAnswers)
        {
            // Arabic words are reshaped and prepended, with the separator on their left, so the
            // sequence reads right to left.
            bool isArabic = LocalizationModel.CurrentLanguage == LocalizationLanguage.Arabic;

            string result = string.Empty;

            for (int i = 0; i < _requiredNumbers.Length; i++)
            {
                string number = GetTextForNumber(_requiredNumbers[i]);

                if (isArabic)
                {
                    number = ArabicFixer.Fix(number);
                }

                // The first rightAnswers words are coloured to mark them as entered.
                if (i < rightAnswers)
                {
                    number = "<color=#FEB940>" + number + "</color>";
                }

                // Only the first two words get a separator, which leaves the third of the three
                // required numbers without one.
                if (i < 2)
                {
                    if (isArabic)
                    {
                        number = " ، " + number;
                    }
                    else
                    {
                        number += ", ";
                    }
                }

                if (isArabic)
                {
                    result = number + result;
                }
                else
                {
                    result += number;
                }
            }

            _questText.text = result;
            _questTextRu.text = result;
        }

        private void ResetToggles()
        {
            var toggles = _togglesContainer.GetComponentsInChildren<Toggle>();
            foreach (var toggle in toggles)
            {
                toggle.isOn = false;
            }
        }

        /// <summary>
        /// Each level moves the container to -50 and then to +50, taking 0.05 s for each move, and
        /// at loopCount 0 it recentres. The default of 3 therefore gives four swings and about 0.45
        /// s in total.
        /// </summary>
        private void ShakeToggles(int loopCount = 3)
        {
            _togglesContainer.DOLocalMoveX(-50, 0.05f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _togglesContainer.DOLocalMoveX(50, 0.05f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (loopCount <= 0)
                    {
                        _togglesContainer.DOLocalMoveX(0, 0.05f).SetEase(Ease.Linear);
                    }
                    else
                    {
                        ShakeToggles(loopCount - 1);
                    }
                });
            });
        }

        /// <summary>
        /// Numbers outside 1 to 9 yield an empty string.
        /// </summary>
        private string GetTextForNumber(int number)
        {
            string result = string.Empty;

            switch (number)
            {
                case 1:
                    result = LocalizationModel.GetStringFor("ONE");
                    break;
                case 2:
                    result = LocalizationModel.GetStringFor("TWO");
                    break;
                case 3:
                    result = LocalizationModel.GetStringFor("THREE");
                    break;
                case 4:
                    result = LocalizationModel.GetStringFor("FOUR");
                    break;
                case 5:
                    result = LocalizationModel.GetStringFor("FIVE");
                    break;
                case 6:
                    result = LocalizationModel.GetStringFor("SIX");
                    break;
                case 7:
                    result = LocalizationModel.GetStringFor("SEVEN");
                    break;
                case 8:
                    result = LocalizationModel.GetStringFor("EIGHT");
                    break;
                case 9:
                    result = LocalizationModel.GetStringFor("NINE");
                    break;
            }

            return result;
        }

        private IEnumerator FinishCoroutine()
        {
			FadeOut(Config.FadingDuration / 2f);
            // Waits until the fade has run for its full time before reporting the result, so
            // OnFinished runs after the popup has faded.
            yield return new WaitForSeconds(Config.FadingDuration / 2f);

            OnFinished(_result);

            Destroy(gameObject);
        }

        private IEnumerator PlayVoiceOverCoroutine()
        {
            yield return new WaitForSeconds(1.0f);
            SoundService.PlayLocalizedSound("ParentalGate");
        }
    }
}
