/*
 * Introduces the offline activity for the current area. Show fades in and loads an area-specific
 * animal mesh plus localized header and description texts, and one frame later plays the area's
 * localized title sound. The continue button logs analytics, dispatches WantOpenOfflineActivity
 * (which IntroOfflineMediator turns into a mini-game request) and asks PopupSystem to remove the
 * popup. Closing fades out over FadeTime and destroys the object after the same delay.
 */
using UnityEngine;
using System.Collections;
using Velterel.Service;
using Velterel.Model;
using Velterel.Constants;
using UnityEngine.UI;
using Velterel.View.Components;

namespace Velterel.View.Popups
{
	public class IntroOfflinePopupView : FadingEventView, IClosable,  IPopup
	{
		/// <summary>
		/// Used both for the fades and for the wait before destroy, so changing it keeps the two in
		/// step.
		/// </summary>
		private const float FadeTime = 0.4f;
		[SerializeField]
	            private UIMesh _animalIcon;

		[SerializeField]
		private Text _descrText;

		[SerializeField]
		private Text _titleText;

		private bool _closing;

		#region IPopup implementation
		void IPopup.Show (PopupType type,Transform gamePopupsRoot, System.Action<PopupType, object> OnFinish, object extraData)
		{
			_closing = false;
			FadeIn(FadeTime);

			Area currentArea = EnvironmentManager.GetCurrentArea();

			InitAnimalIcon(currentArea);
			InitTexts(currentArea);

			StartCoroutine(PlayOfflineGameTitle());
		}
		#endregion

		bool IClosable.Close()
		{
			ClosePopup();
			return true;
		}

		private IEnumerator PlayOfflineGameTitle()
		{
			// Waiting for the end of the frame delays the sound until Show has returned and the
			// popup's first frame has rendered.
			yield return new WaitForEndOfFrame();
			// The area name fills both placeholders: for Area.Farm this gives
			// Farm/IntroOffline/sfx_offline_Farm_title.
			string offlineTitle = string.Format("{0}/IntroOffline/sfx_offline_{0}_title",EnvironmentManager.GetCurrentArea().ToString());
			SoundService.PlayLocalizedSound(offlineTitle);
		}

		private void ClosePopup()
		{
			// The guard stops a second Close from starting another fade-and-destroy coroutine.
			if (_closing == false)
			{
				_closing = true;
				Finish();
			}
		}

		private void Finish()
		{
			StartCoroutine(FinishCoroutine());
		}

		private void InitAnimalIcon(Area area)
		{
			// This default covers any area not listed in the switch. Birds maps to a literal name
			// rather than a BoneAnimations constant.
			string animalName = BoneAnimations.Names.JungleBear;

			switch (area)
			{
				case Area.Jungle :
					animalName = BoneAnimations.Names.JungleBear;
				break;
				case Area.Farm :
					animalName = BoneAnimations.Names.FarmHorse;
				break;
				case Area.Forest:
					animalName = BoneAnimations.Names.ForestOwl;
				break;
				case Area.Home:
					animalName = BoneAnimations.Names.HomeCat;
				break;
				case Area.Insects:
					animalName = BoneAnimations.Names.InsectsMosquito;
				break;
				case Area.Birds:
					animalName = "Boy";
					break;
				case Area.Sea:
					animalName = BoneAnimations.Names.SeaCrab;
					break;
				case Area.Ice:
					animalName = BoneAnimations.Names.IcePenguin;
					break;
			}

			// The mesh comes from the puzzle mini-game mesh folder, so each name chosen above must
			// exist there as a Mesh resource.
			string path = MeshPathes.MiniGames.Puzzle + animalName;
			LoadMeshIcon(path);
		}

		private void InitTexts(Area area)
		{
			// Keys are built from the area name, for example intro_offline_Sea_header and
			// intro_offline_Sea_descr.
			ArabicLabelsUtil.SetSimpleOrArab(_titleText, LocalizationModel.GetStringFor(string.Format("intro_offline_{0}_header", area.ToString())));
			ArabicLabelsUtil.SetSimpleOrArab(_descrText, LocalizationModel.GetStringFor(string.Format("intro_offline_{0}_descr", area.ToString())));
		}

		private void LoadMeshIcon(string path)
		{
			Mesh iconMesh = Resources.Load<Mesh>(path);
			_animalIcon.SetMesh(iconMesh);
		}

		private IEnumerator FinishCoroutine()
		{
			FadeOut(FadeTime);
			yield return new WaitForSeconds(FadeTime);
			
			Destroy(this.gameObject);
		}
		
		public void OnCloseClick()
		{
			PopupSystem.Instance.RemovePopup(this);
		}

		public void OnContinueClick()
		{
			AnalyticsService.Log("OpenOfflineActivity", string.Empty, string.Empty);
			dispatcher.Dispatch(IntroOfflineEvent.WantOpenOfflineActivity);
			PopupSystem.Instance.RemovePopup(this);
		}
	}
}
