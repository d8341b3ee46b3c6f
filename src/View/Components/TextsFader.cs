/*
 * Fades all TextMeshPro and TextMesh components under this object, inactive ones included, between
 * invisible and each text's own starting alpha. The first fade collects the texts and records
 * their alphas. Each frame of a fade then sets every text to its recorded alpha times a factor
 * that moves between 0 and 1 over the given time. Fade-in and fade-out differ only in the
 * direction of that factor.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Velterel.View.Components
{
    public class TextsFader : MonoBehaviour
    {
        private List<TextMeshPro> _textMeshProTexts;
        private List<float> _textMeshProStartAlpha;
        
        private List<TextMesh> _textMeshTexts;
        private List<float> _textMeshStartAlpha;
        
        public void FadeInText(float time, float delay = 0)
        {
            Init();
            StartCoroutine(FadeInCoroutine(time, delay));
        }

        public void FadeOutText(float time, float delay = 0)
        {
            Init();
            StartCoroutine(FadeOutCoroutine(time, delay));
        }

        private void Init()
        {
            // A non-null list means the texts are already collected, so the alphas are recorded
            // once at the first fade and later fades scale from those values.
            if (_textMeshProTexts != null)
            {
                return;
            }

            InitTextMeshProTexts();
            InitTextMeshTexts();
        }

        private void InitTextMeshProTexts()
        {
            _textMeshProTexts = new List<TextMeshPro>();
            _textMeshProTexts.AddRange(gameObject.GetComponentsInChildren<TextMeshPro>(true));

            _textMeshProStartAlpha = new List<float>();
            foreach (TextMeshPro text in _textMeshProTexts)
            {
                _textMeshProStartAlpha.Add(text.alpha);
            }
        }
        
        private void InitTextMeshTexts()
        {
            _textMeshTexts = new List<TextMesh>();
            _textMeshTexts.AddRange(gameObject.GetComponentsInChildren<TextMesh>(true));

            _textMeshStartAlpha = new List<float>();
            foreach (TextMesh text in _textMeshTexts)
            {
                _textMeshStartAlpha.Add(text.color.a);
            }
        }

        private void SetTextMeshProTextsAlpha(List<TextMeshPro> texts, float alpha)
        {
            for (int i = 0, count = texts.Count; i < count; i++)
            {
                // The start alphas run parallel to the text list by index, so a text recorded at
                // 0.6 gets 0.3 at factor 0.5.
                var startAlpha = _textMeshProStartAlpha[i];
                var text = texts[i];

                text.alpha = startAlpha * alpha;
            }
        }
        
        private void SetTextMeshTextsAlpha(List<TextMesh> texts, float alpha)
        {
            for (int i = 0, count = texts.Count; i < count; i++)
            {
                var startAlpha = _textMeshStartAlpha[i];
                var text = texts[i];

                // TextMesh has no separate alpha property, so the colour is rebuilt with its RGB
                // kept.
                text.color = new Color(text.color.r, text.color.g, text.color.b, startAlpha * alpha);
            }
        }
        
        private IEnumerator FadeInCoroutine(float time, float delay)
        {
            yield return StartCoroutine(FadingCoroutine(_textMeshProTexts, _textMeshTexts, 0, 1, time, delay));
        }

        private IEnumerator FadeOutCoroutine(float time, float delay)
        {
            yield return StartCoroutine(FadingCoroutine(_textMeshProTexts, _textMeshTexts, 1, 0, time, delay));
        }

        private IEnumerator FadingCoroutine(List<TextMeshPro> textMeshProTexts, List<TextMesh> textMeshTexts, int alphaFrom, int alphaTo, float time, float delay)
        {
            SetTextMeshProTextsAlpha(textMeshProTexts, alphaFrom);
            SetTextMeshTextsAlpha(textMeshTexts, alphaFrom);

            float startTime = Time.time;
            // A zero time skips the loop, and the final lines then set the end alpha directly.
            while (Time.time < startTime + time)
            {
                var currentAlpha = Mathf.Lerp(alphaFrom, alphaTo, (Time.time - startTime) / time);
                
                SetTextMeshProTextsAlpha(textMeshProTexts, currentAlpha);
                SetTextMeshTextsAlpha(textMeshTexts, currentAlpha);

                yield return null;
            }
            
            // Sets the exact end value, since the last loop frame usually stops short of it.
            SetTextMeshProTextsAlpha(textMeshProTexts, alphaTo);
            SetTextMeshTextsAlpha(textMeshTexts, alphaTo);
        }
    }
}
