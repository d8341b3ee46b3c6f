/*
 * Localizes the text of whichever Text, TMP_Text or TextMesh sits on the same object. On first
 * enable it captures that text, cut to 30 characters, as the lookup key. It then reapplies the
 * translation on enable and on each language change. Arabic goes through ArabicLabelsUtil, and
 * other languages replace the text.
 */
using Velterel.Model;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Velterel.View.Components
{
	public class Localizator : MonoBehaviour
	{
		[SerializeField]
		private bool ConvertToUpperCase = false;

		private string _id;
		private Text _text;
		private TMP_Text _tmpText;
		private TextMesh _textMesh;

		private bool _inited = false;

		#region Mono Behaviour

		private void OnEnable()
		{
			InitIfNotYet();

			LocalizeText();
			LocalizationModel.OnLanguageChange += LocalizeText;
		}

		private void OnDisable()
		{
			LocalizationModel.OnLanguageChange -= LocalizeText;
		}

		#endregion

		#region Private methods

		private void InitIfNotYet()
		{
			if (_inited == false)
			{
				_text = gameObject.GetComponent<Text>();
				_tmpText = gameObject.GetComponent<TMP_Text>();
				_textMesh = gameObject.GetComponent<TextMesh>();

				string text = string.Empty;

				// Only the first component found is used, checked in the order Text, TMP_Text,
				// TextMesh. With none present, the key stays empty.
				if (_text != null)
				{
					text = _text.text;
				}
				else if (_tmpText != null)
				{
					text = _tmpText.text;
				}
				else if (_textMesh != null)
				{
					text = _textMesh.text;
				}

				// The key is at most the first 30 characters; for example, a 45-character label is
				// keyed by its first 30 characters.
				_id = text.Length < 30 ? text : text.Substring(0, 30);

				_inited = true;
			}
		}

		private void LocalizeText()
		{
			if (_text != null)
			{
				if (LocalizationModel.CurrentLanguage == LocalizationLanguage.Arabic)
				{
					ArabicLabelsUtil.SetFor(_text, GetLocalisation(_id, _id));
				}
				else
				{
					// For non-Arabic languages the fallback is the current text, which after a
					// switch may already be a translation. Arabic always falls back to the key.
					_text.text = GetLocalisation(_text.text, _id);
				}
			}
			else if (_tmpText != null)
			{
				if (LocalizationModel.CurrentLanguage == LocalizationLanguage.Arabic)
				{
					ArabicLabelsUtil.SetFor(_tmpText, GetLocalisation(_id, _id));
				}
				else
				{
					_tmpText.text = GetLocalisation(_tmpText.text, _id);
				}
			}
			else if (_textMesh != null)
			{
				if (LocalizationModel.CurrentLanguage == LocalizationLanguage.Arabic)
				{
					ArabicLabelsUtil.SetFor(_textMesh, GetLocalisation(_id, _id));
				}
				else
				{
					_textMesh.text = GetLocalisation(_textMesh.text, _id);
				}
			}

			// Upper-casing applies only to Text components, after localization.
			if (LocalizationModel.CurrentLanguage != LocalizationLanguage.Arabic
				&& ConvertToUpperCase && _text != null)
			{
				_text.text = _text.text.ToUpper();
			}
		}

		private string GetLocalisation(string defaultText, string id)
		{
			string localValue = LocalizationModel.GetStringFor(id);

			// A lookup that returns the key unchanged is treated as a missing translation, and the
			// default text is kept.
			if (localValue.Equals(id))
			{
				return defaultText;
			}
			else
			{
				return localValue;
			}
		}

		#endregion

	}
}
