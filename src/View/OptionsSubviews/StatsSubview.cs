/*
 * Options tab that fills its labels, fill bars and a ranked list of viewed animals from
 * UsersModel. UpdateView redraws everything on Awake and again after a confirmed reset. Resetting
 * takes two steps: OnResetStats only reveals a confirmation object, and OnConfirmReset hides it,
 * runs the externally assigned OnResetStatsClicked handler, then redraws. Analytics events are
 * logged on open, on reset, and with the current counters on each redraw.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.OptionsSubviews
{
	public class StatsSubview : MonoBehaviour
	{
		[SerializeField] private Text _childNameTitle;
		[SerializeField] private Text _childNameText;
		[SerializeField] private Text _playSinceDate;
		[SerializeField] private Text _textTimesPlayed;
		[SerializeField] private Text _textMinutesPlayed;
		[SerializeField] private Text _textPlayedGames;
		[SerializeField] private Text _textAccuracy;
		[SerializeField] private Text _textConstancy;
		[SerializeField] private Text _textDificulty;
		[SerializeField] private Image _imageAccuracy;
		[SerializeField] private Image _imageConstancy;
		[SerializeField] private Image _imageDificulty;
		[SerializeField] private Transform _transformStatsAnimalItemContainer;
		[SerializeField] private GameObject _confirmStatsResetPopup;

		/// <summary>
		/// Rows created by the last UpdateViewedAnimals, kept so they can be destroyed before the
		/// list is rebuilt.
		/// </summary>
		private List<StatsAnimalItemView> _animalsItems;
		/// <summary>
		/// Defaults to a no-op so OnConfirmReset can call it when nothing has subscribed.
		/// </summary>
		public Action OnResetStatsClicked = () => {};

		public void OnResetStats()
		{
			_confirmStatsResetPopup.SetActive(true);
		}

		public void OnConfirmReset()
		{
			_confirmStatsResetPopup.SetActive(false);
			// The reset handler runs before UpdateView so the redraw reads the cleared values.
			OnResetStatsClicked();
			UpdateView();
			AnalyticsService.Log("ResetStats");
		}

		public void OnCancelReset()
		{
			_confirmStatsResetPopup.SetActive(false);
		}

		private void Awake()
		{
			AnalyticsService.Log("StatsTabOpened", "action");
			UpdateView();
		}

		private void UpdateView()
		{
			UpdateTopTexts();
			UpdateMiddleTexts();
			UpdateAccuracy();
			UpdateConstancy();
			UpdateDifficulty();
			UpdateViewedAnimals();
			AnalyticsService.Log("StatsMinutePlayed", UsersModel.GetUserMinutesPlayed().ToString());
			AnalyticsService.Log("StatsTimesPlayed", UsersModel.GetUserTimesAppLaunched().ToString());
			AnalyticsService.Log("StatsPlayedGames", UsersModel.GetUserTotalPlayedTimes().ToString());
		}

        /// <summary>
        /// Logs whether a culture name can be turned into a CultureInfo, and prints the exception
        /// message when construction throws.
        /// </summary>
        private void TryCulture(string cult)
        {
			Debug.Log("=================================");
			Debug.Log("cult - " + cult);
			try
			{
				CultureInfo info = new CultureInfo(cult);
				Debug.Log("CultureInfo - " + info.Name);
			}			
			catch(Exception ex)
			{
				Debug.Log(ex.Message);
			}
			Debug.Log("=================================");
		}

		public void UpdateTopTexts()
		{
			// The name title is hidden while the default user is active.
			_childNameTitle.gameObject.SetActive(!UsersModel.IsDefaultUserNow());
			_childNameText.text = UsersModel.GetUserName();
			long startTicks = UsersModel.GetUserTicksStart();
			DateTime startDate = new DateTime(startTicks);
            
			string cult = LocalizationModel.GetCulture();

            // If the localization culture name cannot be built into a CultureInfo, the catch
            // formats the date with the thread's current culture instead.
            try
            {
                var culture = new System.Globalization.CultureInfo(cult);
                _playSinceDate.text = startDate.ToString("MMM. dd, yyyy", culture);
            }
            catch(Exception)
            {
                _playSinceDate.text = startDate.ToString("MMM. dd, yyyy");
            }
        }

		private void UpdateMiddleTexts()
		{
			_textTimesPlayed.text = UsersModel.GetUserTimesAppLaunched().ToString();
			_textMinutesPlayed.text = UsersModel.GetUserMinutesPlayed().ToString();
			_textPlayedGames.text = UsersModel.GetUserTotalPlayedTimes().ToString();
		}

		private void UpdateAccuracy()
		{
			float accuracy = UsersModel.GetUserAccuracy();
			// The model value is a 0–1 fraction. For example, 0.456 gives RoundToInt(45.6) = 46,
			// shown as "46%", and the same value drives the bar fill.
			_textAccuracy.text = Mathf.RoundToInt(accuracy * 100).ToString() + "%";
			_imageAccuracy.fillAmount = accuracy;
		}

		private void UpdateConstancy()
		{
			float constancy = UsersModel.GetUserConstancy();
			_textConstancy.text = Mathf.RoundToInt(constancy * 100).ToString() + "%";
			_imageConstancy.fillAmount = constancy;
		}

		private void UpdateDifficulty()
		{
			float difficulty = UsersModel.GetUserAverageDifficulty();
			_textDificulty.text = Mathf.RoundToInt(difficulty * 100).ToString() + "%";
			_imageDificulty.fillAmount = difficulty;
		}

		private void UpdateViewedAnimals()
		{
			Dictionary<string, int> animalsViewed = UsersModel.GetUserAnimalsViewed();
			
			// Insertion sort into descending view count. A new key goes before the first key with
			// a smaller count, so ties keep enumeration order. For example, a=3, b=5, c=3 gives
			// [a], then [b, a], then [b, a, c].
			List<string> keys = new List<string>();
			foreach(KeyValuePair<string, int> kvp in animalsViewed)
			{
				int insertIndex;
				for(insertIndex = 0; insertIndex != keys.Count; insertIndex++)
				{
					if(animalsViewed[keys[insertIndex]] < kvp.Value)
					{
						break;
					}
				}
				keys.Insert(insertIndex, kvp.Key);
			}

			// Rows from a previous redraw are destroyed so repeated updates do not stack
			// duplicates.
			if(_animalsItems != null)
			{
				for(int i = 0; i < _animalsItems.Count; i++)
				{
					GameObject.Destroy(_animalsItems[i].gameObject);
				}
			}
			_animalsItems = new List<StatsAnimalItemView>();
			for(int i = 0; i < keys.Count; i++)
			{
				StatsAnimalItemView v = ViewUtil.Instantinate<StatsAnimalItemView>(UIPrefabPathes.OptionsAnimalCountItem, _transformStatsAnimalItemContainer);
				// Ranks are 1-based, matching the sorted position.
				v.Initialize(i + 1, keys[i]);
				_animalsItems.Add(v);
			}
		}
	}
}
