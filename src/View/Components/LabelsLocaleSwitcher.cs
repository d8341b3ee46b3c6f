/*
 * Shows one of two alternative label objects depending on the current language. It refreshes on
 * enable and on every language change while enabled.
 */
using UnityEngine;
using Velterel.Model;

namespace Velterel.View.Components
{
	public class LabelsLocaleSwitcher : MonoBehaviour
	{
		[SerializeField] private GameObject _goDefault;
		[SerializeField] private GameObject _goRussian;
		[SerializeField] private GameObject _goHieroglyph;
		
		

		#region Mono Behaviour

		

		private void OnEnable()
		{
			// Applying once before subscribing picks up any language change made while the object
			// was disabled.
			SwitchLabels();
			LocalizationModel.OnLanguageChange += SwitchLabels;
		}

		private void OnDisable()
		{
			LocalizationModel.OnLanguageChange -= SwitchLabels;
		}

		#endregion



		#region Private methods

		private void SwitchLabels()
		{
			// The Russian variant takes priority. When it is assigned, the hieroglyph object is
			// never touched, and with neither variant assigned nothing changes.
			if (_goRussian != null)
			{
				_goDefault.SetActive (!(LocalizationModel.CurrentLanguage == LocalizationLanguage.Russian));
				_goRussian.SetActive (LocalizationModel.CurrentLanguage == LocalizationLanguage.Russian);
			}
			else if (_goHieroglyph != null)
			{
				// Chinese, Japanese, Arabic and Hindi show the hieroglyph variant; every other
				// language shows the default.
				bool isHieroglyph = LocalizationModel.CurrentLanguage == LocalizationLanguage.Chinese ||
				                    LocalizationModel.CurrentLanguage == LocalizationLanguage.Japanese ||
				                    LocalizationModel.CurrentLanguage == LocalizationLanguage.Arabic ||
				                    LocalizationModel.CurrentLanguage == LocalizationLanguage.Hindi;

				_goDefault.SetActive (!isHieroglyph);
				_goHieroglyph.SetActive (isHieroglyph);
			}
		}

		#endregion

	}
}
