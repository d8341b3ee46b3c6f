/*
 * Shows the challenge intro. Show resets its state, fades in the meshes and texts, creates two
 * character armatures, starts a two-line voice-over and plays a sound. A play tap, or ten seconds
 * with no tap as counted in Update, goes through OnPlayClick once: it fades out, and one second
 * later it stops the voice-over and calls OnConfirmed. Remove and OnDestroy take the armatures off
 * the world clock.
 */
using UnityEngine;
using Velterel.View.Components;
using Velterel.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.View.Utils;
using Velterel.Constants;
using strange.extensions.mediation.impl;

namespace Velterel.View
{
	public class ChallengeIntroView : EventView
	{
		private const float FadeDuration = 0.5f;
		/// <summary>
		/// Seconds without a tap before Update presses play on the player's behalf.
		/// </summary>
		private const float AutoPlayChallenge = 10.0f;

		public Action OnConfirmed;

		[SerializeField]
		private TouchDispatcher _playButton = null;
		[SerializeField]
		private TouchDispatcher _closeButton = null;
		
		[SerializeField]
		private MeshesFader _meshesFader = null;
		[SerializeField]
		private TextsFader _textsFader = null;

		/// <summary>
		/// Tracked so they can be faded and later taken off the world clock.
		/// </summary>
		private List<Armature> _armatures = new List<Armature>();
		private float _timeSpent = 0.0f;
		/// <summary>
		/// Makes a tap and the timeout, or two taps, lead to only one confirmation.
		/// </summary>
		private bool _playClicked = false;

		/// <summary>
		/// Stored so OnPlayPress can stop this same coroutine.
		/// </summary>
		private IEnumerator _playVOCoroutine;

		public void Show()
		{
			_timeSpent = 0.0f;
			_playClicked = false;
			
			_playButton.OnTouchUp = OnPlayClick;
			
			AnalyticsService.Log("PopupChallenges", "", "");

			FadeIn();

			CreateCharacters();
			
			_playVOCoroutine = PlayVO();
			StartCoroutine(_playVOCoroutine);
			
			SoundService.PlaySound("sfx_mini_game_gift_explosion2", SoundService.SoundType.SFX, -1, false, false, 1.0f);
		}

		private IEnumerator PlayVO()
		{
			// PlaySound returns the clip length, so the second line starts when the first one
			// ends.
			float length = SoundService.PlaySound("IP_Lio_onomat_youjuuu2", SoundService.SoundType.VoiceOver, -1, false, false, 1.0f);
			yield return new WaitForSeconds(length);
			SoundService.PlaySound("IP_Emma_onomat_jejeje", SoundService.SoundType.VoiceOver, -1, false, false, 1.0f);
		}

		private void OnPlayClick(System.Object data)
		{
			if (!_playClicked)
			{
				_playClicked = true;
				FadeOut();
				// The one-second wait is longer than the 0.5-second fade, so OnConfirmed runs
				// after the fade-out.
				StartCoroutine(OnPlayPress(1.0f));
			}
		}

		public void Remove()
		{
			OnConfirmed = null;
			_playButton.OnTouchUp = null;
			_meshesFader = null;
			_textsFader = null;

			// Nulling the list lets OnDestroy skip clearing the clock a second time.
			_armatures.ForEach(a => Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock.Clock.Remove(a));
			_armatures = null;
		}

		private void Update()
		{
			if (_playClicked)
			{
				return;
			}

			_timeSpent += Time.deltaTime;
			// The time adds up every frame until it passes 10 seconds. The timeout then calls the
			// same handler as a tap, with null data.
			if (_timeSpent > AutoPlayChallenge)
			{
				_timeSpent = 0;
				OnPlayClick(null);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (_armatures != null)
			{
				_armatures.ForEach(a => Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock.Clock.Remove(a));
				_armatures = null;
			}
		}
		
		//--------------------------------
		// BEGIN::CHARACTERS
		//--------------------------------
		private void CreateCharacters()
		{
			// Armatures created between the On and Off calls are built in fade mode.
			Biz.cylaVik.DragonBones_v_ColoredMeshes.Core.DragonBones.MarkCreateFadeArmatureModeOn();

			Armature emma = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.OutroDirectory + BoneAnimations.Names.EmmaLevel4 + "/", BoneAnimations.Names.EmmaLevel4);
			var emmaTransform = emma.Display.UnityTransform;
			emmaTransform.SetParent(this.transform,false);
			// A negative x scale mirrors the character horizontally.
			emmaTransform.localScale = new Vector3(-1.1f, 1.1f, 1);
			// x follows the view width. For example, with ViewWidthHalf 10, x is 3.6.
			emmaTransform.localPosition = new Vector3(ViewValues.ViewWidthHalf * 0.36f, -6, -4);
			emma.Animation.GotoAndPlay("happy", -1f, -1f, 0f, 0u, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
			_armatures.Add(emma);

			Armature scott = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.OutroDirectory + BoneAnimations.Names.ScottLevel4 + "/", BoneAnimations.Names.ScottLevel4);
			var scottTransform = scott.Display.UnityTransform;
			scottTransform.SetParent(this.transform,false);
			scottTransform.localScale = new Vector3(-1.5f, 1.5f, 1);
			// Placed on the opposite side. With ViewWidthHalf 10, x is -3.3 - 3.6 = -6.9.
			scottTransform.localPosition = new Vector3(-3.3f - ViewValues.ViewWidthHalf * 0.36f, -2.7f, -4);
			scott.Animation.GotoAndPlay("happy", -1f, -1f, 0f, 0u, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
			_armatures.Add(scott);
			
			Biz.cylaVik.DragonBones_v_ColoredMeshes.Core.DragonBones.MarkCreateFadeArmatureModeOff();
		}
		//--------------------------------
		// END::CHARACTERS
		//--------------------------------
		
		private IEnumerator OnPlayPress(float delay)
		{
			yield return new WaitForSeconds(delay);
			// Stops the voice-over if its second line has not started yet.
			StopCoroutine(_playVOCoroutine);
			OnConfirmed();
		}
		
		private void FadeIn()
		{
			_meshesFader.FadeIn(FadeDuration);
			_textsFader.FadeInText(FadeDuration);

			_armatures.ForEach(arm => 
			{
				FadeInFor(arm);
			});
		}
		
		private void FadeOut()
		{
			_meshesFader.FadeOut(FadeDuration);
			_textsFader.FadeOutText(FadeDuration);
			
			_armatures.ForEach(arm => 
			{
				FadeOutFor(arm);
			});
		}
		
		/// <summary>
		/// Each call switches to the fade material and adds a new MeshesFader component. The
		/// default material comes back when the fade completes.
		/// </summary>
		private void FadeInFor(Armature armature)
		{
			armature.ChangeMaterialForFadeMode();
			
			var component = armature.Display.UnityTransform.gameObject.AddComponent<MeshesFader>();
			component.FadeIn(FadeDuration, armature, true, () => 
			{
				armature.ChangeMaterialForDefaultMode();
			});
		}
		

		private void FadeOutFor(Armature armature)
		{
			armature.ChangeMaterialForFadeMode();
			
			var component = armature.Display.UnityTransform.gameObject.AddComponent<MeshesFader>();
			component.FadeOut(FadeDuration, armature, true, () => 
			{
				armature.ChangeMaterialForDefaultMode();
			});
		}


	}
}
