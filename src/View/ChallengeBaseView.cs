/*
 * Runs the challenge screen. StartWith parents a randomly picked background and an intro popup
 * under this view. When the intro is confirmed, OnConfirmedHandler destroys the intro and builds
 * either the puzzle game or the trivia game from the StartChallengeInfo payload. It wires that
 * game's callbacks back here: closing hides the back button, and a new difficulty can show a round
 * popup. Close requests go out as WantCloseChallenge on the view dispatcher, and CloseView
 * releases the intro and destroys the whole GameObject.
 */
using System;
using System.Collections;
using UnityEngine;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;

namespace Velterel.View
{
	public class ChallengeBaseView : BaseView
	{
		/// <summary>
		/// Fade durations in seconds, used by FadeInChallenge and FadeOutChallenge for both meshes
		/// and texts.
		/// </summary>
		private const float fadeinTime = 1.0f;
		private const float fadeoutTime = 2.0f;

		[SerializeField]
		private MeshesFader _meshesFader = null;
		[SerializeField]
		private TextsFader _textsFader = null;

		/// <summary>
		/// Kept from StartWith so OnConfirmedHandler can read the challenge type and pass the same
		/// payload on to the game view.
		/// </summary>
		private Velterel.Controller.ChallengesPayloads.StartChallengeInfo _info;
		private ChallengeIntroView _challengeIntro;
		private BaseChallengeUIView _viewUI;

		private RoundPopupView _roundPopupView;

		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			// Direct casts, so a UI or payload of another type throws InvalidCastException here
			// instead of yielding null.
			_viewUI = (BaseChallengeUIView)viewUI;
			_info = (Velterel.Controller.ChallengesPayloads.StartChallengeInfo)parameters;
			// The int overload of Random.Range excludes its upper bound, so randIndex is 1 to 4
			// and picks one of ChallengesBcg_1 to ChallengesBcg_4.
			int randIndex = UnityEngine.Random.Range(1, 5);

			ProfilerUtils.StartProfile("ChallengeBackground");
			var challengeBackgroundPrefab = Resources.Load<GameObject>(GamePrefabPathes.MiniGames.ChallengesBcg + "/ChallengesBcg_" + randIndex);
			var challengeBackgroundInstance = Instantiate(challengeBackgroundPrefab);
			// Parenting ties the background's lifetime to this view, so the Destroy in CloseView
			// removes it too.
			challengeBackgroundInstance.transform.SetParent(this.transform);
			ProfilerUtils.StopProfile("ChallengeBackground");

			_challengeIntro = ViewUtil.Instantinate<ChallengeIntroView>(GamePrefabPathes.MiniGames.ChallengeIntro, this.transform, false);
			// Set before Show, because the intro calls OnConfirmed with no null check, either
			// after a tap or after its idle timeout.
			_challengeIntro.OnConfirmed = OnConfirmedHandler;
			_challengeIntro.Show();
		}
		
		public override void CloseView(object parameters)
		{
			base.CloseView(parameters);

			_meshesFader = null;
			_textsFader = null;

			// The intro is already gone when the player has confirmed, because OnConfirmedHandler
			// destroys it and nulls this field.
			if(_challengeIntro != null)
			{
				_challengeIntro.Remove();
				_challengeIntro = null;
			}

			Destroy(this.gameObject);
		}
		
		private void OnConfirmedHandler()
		{
			// Nulling the field after Destroy stops CloseView from calling Remove on a destroyed
			// intro.
			Destroy(_challengeIntro.gameObject);
			_challengeIntro = null;
			// Every type other than Challenge.Puzzle falls through to the trivia game.
			if (_info.ChallengeData.ChallengeType == Challenge.Puzzle)
			{
				PuzzleGameView challengeView = ViewUtil.Instantinate<PuzzleGameView>(GamePrefabPathes.MiniGames.Puzzle.GameView, this.transform, false);
				challengeView.OnGameClosing = OnGameClosing;
				challengeView.OnNewDifficulty = OnNewDifficulty;
				challengeView.Initialize(_info);
			}
			else
			{
				TriviaChallengeView triviaChallengeView = ViewUtil.Instantinate<TriviaChallengeView>(GamePrefabPathes.MiniGames.TriviaChallenge, this.transform, false);
				triviaChallengeView.OnGameClosing = OnGameClosing;
				triviaChallengeView.OnNewDifficulty = OnNewDifficulty;
				triviaChallengeView.Show(_info);
			}
		}

		private void OnGameClosing()
		{
			_viewUI.SetBackButtonVisibility(false);
		}
		
		//-----------------------------------------------
		// HELPER
		//-----------------------------------------------
		public void HideChallenge(System.Object data)
		{
			dispatcher.Dispatch(Controller.ScreensEvent.WantCloseChallenge, data);
		}

		private IEnumerator CloseChallenge(System.Object data, float delay)
		{
			yield return new WaitForSeconds(delay);
			dispatcher.Dispatch(Controller.ScreensEvent.WantCloseChallenge, data);
		}
		
		private void FadeInChallenge()
		{
			_meshesFader.FadeIn(fadeinTime, null);
			_textsFader.FadeInText(fadeinTime, 0.0f);
		}
		
		private void FadeOutChallenge()
		{
			_meshesFader.FadeOut(fadeoutTime, null);
			_textsFader.FadeOutText(fadeoutTime, 0.0f);
		}

		/// <summary>
		/// Matches the game views' OnNewDifficulty callback and shows the popup with no close
		/// callback and no delay.
		/// </summary>
		private void OnNewDifficulty(int animalsCount)
		{
			ShowNewDifficultyLevelPopup(animalsCount);
		}

		protected void ShowNewDifficultyLevelPopup(int animals, System.Action OnClosed = null, float delay = 0f)
		{
			// Counts of 2 or less show nothing. For example, 3 starts the coroutine and the popup
			// appears after delay seconds.
			if(animals > 2)
			{
				StartCoroutine(CreateNewDifficultyLevelPopup(animals, OnClosed, delay));
			}
		}

		private IEnumerator CreateNewDifficultyLevelPopup(int animals, System.Action OnClosed, float delay)
		{
			yield return new WaitForSeconds(delay);
			
			// Each call creates a new popup, and the field keeps only the most recent one.
			_roundPopupView = ViewUtil.Instantinate<RoundPopupView>(GamePrefabPathes.MiniGames.RoundPopup, this.transform, false);
			_roundPopupView.Show(animals);
			_roundPopupView.InitForChallenge();
			if (OnClosed != null)
			{
				_roundPopupView.OnClosed += OnClosed;
			}
		}
	}
}
