/*
 * Hosts the musical mini game. On start it zooms the camera, scales the scene anchor to the screen
 * aspect, stops the music and instantiates the band scene for the current location under that
 * anchor. When the user flag checked below is false, it runs a voice tutorial that blocks input.
 * CloseView closes the band scene before destroying itself.
 */
using System.Collections;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Utils;
using UnityEngine;
using Velterel.View.Components;
using Velterel.Constants;
using Velterel.MusicalSubviews;

namespace Velterel.View
{
	public class MusicalView : BaseMiniGameView
	{
		#region DATA

		[SerializeField] private GameObject _scenesAnchor;
		private BaseMiniGameUIView _viewUI;
		private MusicalMinigame game;

		#endregion DATA

		#region UNO METHODS

		protected override void InitGame()
		{
			
		}

		protected override void StartGame(bool isGameLocked = false)
		{
		}

		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			base.StartWith(viewUI, parameters);
			this._viewUI = viewUI as BaseMiniGameUIView;
			CameraService.ZoomCameraTo(ViewValues.CameraNormalSize);
			// Compares screen width with a 16:9 width at the same height. For example, 2400x1080
			// gives 2400 / 1920 = 1.25, and 1920x1080 gives 1.
			float scale = Screen.width / (Screen.height * 16f / 9f);
			this._scenesAnchor.transform.localScale = new Vector3(scale, scale, 1f);
			ScreensEventPayloads.OpenMiniGame payload = (ScreensEventPayloads.OpenMiniGame)parameters;
			this._location = payload.Location;

			#region BACKGROUND MUSIC
			SoundService.StopMusic();
			#endregion

			// The path ends with the location plus "Scene". MusicalMinigame strips "Scene(Clone)"
			// from the instance name to recover the area.
			this.game = Resources.Load<MusicalMinigame>(GamePrefabPathes.MiniGames.MusicalScenes + this._location + "Scene");
			this.game = Instantiate(this.game);
			this.game.transform.SetParent(this._scenesAnchor.transform, false);

			if (!UsersModel.GetIsFirstMusical())
			{
				this.StartCoroutine(this.StartSoundTutorial());
			}
		}

		public override void CloseView(object parameters)
		{
			base.CloseView(parameters);

			SoundService.ProcessScreenSwitching();

			this._scenesAnchor = null;		
			this.game.Close();
			this.game = null;

			Destroy(this.gameObject);
		}
		#endregion UNO METHODS

		#region GAME TUTORIAL
		private IEnumerator StartSoundTutorial()
		{
			// Both the UI and animal taps stay blocked until the voice line has played for the
			// length returned by PlayLocalizedSound.
			this._viewUI.SetEnabled(false);
			this.game.isTutorialActive = true;
			float length = 0f;

			length = SoundService.PlayLocalizedSound("Musical/sfx_Musical_tutorial2");
			yield return new WaitForSeconds(length);

			this._viewUI.SetEnabled(true);

			GuidedTutorial.SetStepAsPassed(GuidedTutorialEnum.MusicalBand);
			UsersModel.FirstMusicalComplete();

			this.dispatcher.Dispatch(AreaMenuEvents.SaveUserData);

			SimpleTutorialUtil.ShowHintForActiveAnimal(this.game.GetCentralAnimal());
			this.game.isTutorialActive = false;
		}
		#endregion GME TUTORIAL

		#region MINI GAME VIEW IMPLEMENTATION

		protected override MiniGame GetCurrentMiniGame()
		{
			return MiniGame.Musical;
		}

		protected override bool CheckIfGameLocked()
		{
			// Musical mini game available all the time
			return false;
		}
		#endregion MINI GAME VIEW IMPLEMENTATION
	}
}
