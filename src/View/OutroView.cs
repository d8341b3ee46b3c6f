/*
 * Shows the end-of-mini-game outro popup and routes the player onward. ShowOutro registers the
 * view with the popup system, activates the replay and fair buttons, plays the success sounds,
 * fades meshes and texts in, and creates two animated characters. A button touch fades everything
 * out and removes the popup after the same fade time. Close then dispatches either a reopen of the
 * finished mini-game or a return to the current area, depending on whether replay was touched.
 * Character armatures are kept in a list so they can be taken off the world clock when the view is
 * destroyed.
 */
namespace Velterel.View
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Constants;
	using Biz.cylaVik.DragonBones_v_ColoredMeshes;
	using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
	using Controller;
	using static Controller.ScreensEventPayloads;
	using Model;
	using strange.extensions.mediation.impl;
    using Service;
    using Utils;
    using UnityEngine;
    using View.OutroManagers;
	using View.Components;


	public class OutroView : EventView, IClosable
	{
		private const float FadeTime = 0.5f;

		[SerializeField]
		private GameObject _baseButtons;

		[SerializeField]
		private TouchDispatcher _replayButton;

		[SerializeField]
		private TouchDispatcher _fairButton;

		[SerializeField]
		private MeshesFader _meshesFader;
		[SerializeField]
		private TextsFader  _textsFader;

		private MiniGame			_finishedGame;
		private Area                _area;
        private BackgroundManager   _backgroundManager;

        /// <summary>
        /// Set only by the replay button; Close reads it to choose the destination.
        /// </summary>
        private bool _wasRepeateButtonClick;

        public Action OnReturnToFair;
        public Action OnCloseFinish;

        #region IClosable implementation

        bool IClosable.Close()
        {
            // Replay reopens the same game and area; any other close, including the back button,
            // returns to the area.
            if (_wasRepeateButtonClick)
            {
                OpenMinigame();
            }
            else
            {
                ReturnToFair();
            }

            return true;
        }

        #endregion

        public void ShowOutro(int progress, Area area, MiniGame minigame)
        {
			PopupSystem.Instance.OnNewViewOpened(this, false);
			_finishedGame = minigame;
			_area = area;

            // Reset so that a flag left from an earlier showing cannot redirect this one.
            _wasRepeateButtonClick = false;

            StartOutro();
            FadeIn();
            CreateCharacters();
		}

        List<Armature> _armatures = new List<Armature>();
        

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Each armature created here is detached from the world clock so it stops being
            // advanced once the view is gone.
            _armatures.ForEach(a => WorldClock.Clock.Remove(a));
        }

        private void StartOutro()
        {
            ActivateButtons();
            SoundService.PlayLocalizedSound(SoundService.Success);
            SoundService.PlaySound("sfx_mini_game_gift_explosion2", SoundService.SoundType.SFX);
        }

        private void CreateCharacters()
        {
            var armature = ViewUtil.CreateMeshedBoneAnimation(
                BoneAnimations.OutroDirectory + BoneAnimations.Names.EmmaLevel4 + "/",
                BoneAnimations.Names.EmmaLevel4
            );

            var armatureTransform = armature.Display.UnityTransform;
            armatureTransform.SetParent(transform, false);
            armatureTransform.localScale = new Vector3(1.6f, 1.6f, 1);
            // Positions scale with the half view width; if it were 10, this character would sit at
            // x -6.7 and the second at 11.8.
            armatureTransform.localPosition = new Vector3(-ViewValues.ViewWidthHalf * 0.67f, -8.4f, 0);
            armature.Animation.GotoAndPlay("happy", -1f, -1f, 0f);
           
            _armatures.Add(armature);

            var armature2 = ViewUtil.CreateMeshedBoneAnimation(
                BoneAnimations.OutroDirectory + BoneAnimations.Names.ScottLevel4 + "/",
                BoneAnimations.Names.ScottLevel4
            );

            var armatureTransform2 = armature2.Display.UnityTransform;
            armatureTransform2.SetParent(transform, false);
            armatureTransform2.localScale = new Vector3(2.4f, 2.4f, 1);
            armatureTransform2.localPosition = new Vector3(ViewValues.ViewWidthHalf * 0.67f + 5.1f, -4.2f, 0);
            armature2.Animation.GotoAndPlay("happy", -1f, -1f, 0f);
            
            _armatures.Add(armature2);
        }

        private void CreateBackground()
        {
            _backgroundManager = new BackgroundManager(transform, this);
            _backgroundManager.FadeIn();
        }

        private void ActivateButtons()
        {
            _baseButtons.SetActive(true);

            _replayButton.OnTouchUp = OnRepeateClick;
            // Both buttons go through ClosePopup; only replay sets the flag first.
            _fairButton.OnTouchUp = OnReturnToFairClick;
        }

        private void OnRepeateClick(object data)
        {
            _wasRepeateButtonClick = true;

            ClosePopup();
        }

        private void OnReturnToFairClick(object data)
        {
            ClosePopup();
        }

        private void ReturnToFair()
        {
            // Uses the same OpenArea arguments that OutroMediator builds for its area request.
            dispatcher.Dispatch(ScreensEvent.WantOpenArea, new OpenArea(EnvironmentManager.GetCurrentArea(), null, null, true, null, EnvironmentManager.GetLastAnimalIndex(), true));
        }

        private void OpenMinigame()
        {
            // Replays the stored game in the stored area.
            dispatcher.Dispatch(ScreensEvent.WantOpenMiniGame, new OpenMiniGame(_finishedGame, _area, 0));
        }

		private void StartSpecificOutro()
        {
        }

		private void SpecificOutroFinishedHandler()
        {
		}

        

        private void FadeIn()
        {
            _meshesFader.FadeIn(FadeTime);
			_textsFader.FadeInText(FadeTime, 0);
        }

        private void FadeOut()
        {
            _meshesFader.FadeOut(FadeTime);
			_textsFader.FadeOutText(FadeTime, 0);
        }

        private void ClosePopup()
        {
            FadeOut();
            // The removal delay equals FadeTime, so the popup is removed as the fade-out ends.
            StartCoroutine(RemovePopup(FadeTime));
        }

        private IEnumerator RemovePopup(float delay)
        {
            yield return new WaitForSeconds(delay);
            PopupSystem.Instance.RemovePopup(this);
        }

		public void OnBackClick() 
		{
            // Only the callback is cleared, not the flag, so the back button returns to the area
            // unless replay was already touched.
            OnCloseFinish = null;
			ClosePopup();
		}
    }
}
