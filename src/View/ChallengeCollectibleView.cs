/*
 * Plays the reward sequence for one collectible. StartWith plays a snapshot clip that ends by
 * revealing a shaking photo button with a hint hand. Tapping the button plays a flash and two more
 * snapshot clips, chained through OnComplete, and the last one calls ShowPhoto. ShowPhoto loads
 * the area animal's mesh and animation, plays confetti and sounds, records the first collectible
 * and asks for the user data to be saved. The animal button dispatches Confirmed, and when the
 * view was opened as a free gift it also quits the application.
 */
using System;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using DG.Tweening;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View
{
	public class ChallengeCollectibleView : BaseView
	{
		[SerializeField]
		private TouchDispatcher _photoButton;
		
		[SerializeField]
		private TouchDispatcher _animalButton;
		
		[SerializeField]
		private GameObject _animalPreview;
		
		[SerializeField]
		private MeshFilter _animalMeshFilter;

		private Area _area;
		private int _collectible;
		/// <summary>
		/// Created in ShowPhotoButton and reused by PlayPhotoAnimation. CloseView stops it, so
		/// CloseView needs StartWith to have run first.
		/// </summary>
		private Armature _snapshotArmature;
		private BaseChallengeUIView _viewUI;

		private bool _isFreeGift;
		
		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			_viewUI = (BaseChallengeUIView)viewUI;
			_viewUI.SetBackButtonVisibility(false);
			SetEventHandlers();

			// With `as`, a payload of another type becomes null, and the next line then throws
			// NullReferenceException.
			ScreensEventPayloads.OpenChallengeCollectible payload = parameters as ScreensEventPayloads.OpenChallengeCollectible;
			_area = payload.AreaID;
			_collectible = payload.Collectible;
			_isFreeGift = payload.FromFreeGift;
			// Back closes the view only in the free-gift case.
			_viewUI.CloseOnBack = _isFreeGift;

			// The preview stays hidden until ShowPhoto turns it on.
			_animalPreview.SetActive(false);
			// The armature is loaded for Snapshot, but the clip it plays is the base animation
			// named in the OutroSplash metadata.
			ShowPhotoButton(BoneAnimations.Names.Snapshot);

			if(payload.FromFreeGift == true)
			{
				this.transform.localScale = new Vector3(1.5f, 1.5f, 1);
				// Invoke looks the method up by its string name, so renaming AddBlocker breaks
				// this call without a compile error. The blocker comes 0.2 seconds after the
				// free-gift scale-up.
				this.Invoke("AddBlocker", 0.2f);
			}

		}
		
		public override void CloseView(object parameters)
		{
			base.CloseView(parameters);

			_snapshotArmature.Animation.Stop();
			_snapshotArmature = null;

			_photoButton.OnTouchUp = null;
			_animalButton.OnTouchUp = null;
			_photoButton = null;
			_animalButton = null;
			_animalPreview = null;
			_animalMeshFilter = null;

			// Called on every close, whether or not a blocker was added for a free gift.
			PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
			Destroy(this.gameObject);
		}

		void AddBlocker()
		{
			PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
			PopupSystem.Instance.AddFullScreenRaycastBlocker();
		}
		
		private void SetEventHandlers()
		{
			_photoButton.OnTouchUp = OnPhotoButton;
			_animalButton.OnTouchUp = OnAnimalButton;
		}
		
		private void OnPhotoButton(System.Object data)
		{
			_photoButton.gameObject.SetActive(false);
			// Shows again the armature that the intro clip's OnComplete hid.
			_snapshotArmature.Display.UnityTransform.gameObject.SetActive(true);
			PlayPhotoAnimation(BoneAnimations.Names.Snapshot);
		}

		private void OnAnimalButton(System.Object data)
		{
			// The int overload excludes 3, so the sound chosen is sfx_ui_tab_select_01 or
			// sfx_ui_tab_select_02.
			SoundService.PlaySound("sfx_ui_tab_select_0" + UnityEngine.Random.Range(1, 3), SoundService.SoundType.SFX, -1, false, false, 1.0f);
			dispatcher.Dispatch(ChallengeCollectibleEvent.Confirmed);

			if (_isFreeGift)
			{
				// Quitting comes after the dispatch, so the Confirmed event is already sent.
				QuitApp();
			}
		}

		private void QuitApp()
		{
			ProfilerUtils.Log("Application.Quit", 0, 100);
			Application.Quit();
		}

		
		private void ShowPhotoButton(string animationName)
		{
			Velterel.Service.SoundService.PlaySound("sfx_puzzle_game_select_piece", SoundService.SoundType.SFX, -1, false, false, 1.0f);
			
			_snapshotArmature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.CollectiblesDirectory + animationName + "/", animationName);
			_snapshotArmature.Display.UnityTransform.SetParent(this.transform, false);
			_snapshotArmature.Display.UnityTransform.localPosition = new Vector3(0, -0.06f, 0);

			string baseAnimationName = BoneAnimations.MetaData.GetFor(BoneAnimations.Names.OutroSplash).BaseAnimationName;
			_snapshotArmature.GoFirstFrame(baseAnimationName);
			_snapshotArmature.Animation.GotoAndPlay(baseAnimationName, -1f, -1f, 1f, 0u, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
			// When the intro clip ends, the armature is hidden and the photo button takes its
			// place.
			_snapshotArmature.Animation.OnComplete = () => 
			{
				_photoButton.gameObject.SetActive(true);											
				_snapshotArmature.Display.UnityTransform.gameObject.SetActive(false);
				OnPhotoButtonShow();																
			};
		}
		
		private void ShowPhoto()
		{
			_animalPreview.SetActive(true);
			// The collectible number is an index into the area's animal names, so a value out of
			// range throws here.
			string[] areaAnimals = Config.GetAreaAnimals(_area.ToString());
			string areaAnimal = areaAnimals[_collectible];
			// For area A and animal X, the path is Meshes/Collectibles/A/AnimalUnlockedX.
			Mesh animalMesh = Resources.Load<Mesh>("Meshes/Collectibles/" + _area.ToString() + "/AnimalUnlocked" + areaAnimal);
			_animalMeshFilter.mesh = animalMesh;	
			
			var pos = new Vector3(0, 0, -6);
			PlayPhotoAnim(_area, areaAnimal);
			PlayAnimation(BoneAnimations.Names.Confetti, pos);

			Velterel.Service.SoundService.PlaySound("sfx_collectible", SoundService.SoundType.SFX, -1, false, false, 1.0f);
			// The check has to run before UserGotFirstCollectible marks it. When
			// IsFirstCollectible is false, the tutorial line plays; otherwise the new-collectible
			// line plays.
			if(!UsersModel.IsFirstCollectible())
			{
				Velterel.Service.SoundService.PlayLocalizedSound("Challenge/sfx_challenge_tutorial3");	
			}
			else
			{
				Velterel.Service.SoundService.PlayLocalizedSound("Collectible/sfx_new_collectible");
			}
			UsersModel.UserGotFirstCollectible();

			// ChallengeCollectibleMediator relays this to the application dispatcher.
			dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
		}
		

		
		private void PlayPhotoAnimation(string animationName)
		{
			// Action2 plays first. Its OnComplete starts Action3 and replaces itself, so the end
			// of Action3 calls ShowPhoto.
			var baseAnimationName = "Action2";
			_snapshotArmature.GoFirstFrame(baseAnimationName);
			_snapshotArmature.Animation.GotoAndPlay(baseAnimationName, -1f, -1f, 1f, 0u, null, "sameLayerAndGroup", true, true, true, false, string.Empty);

			var pos = new Vector3(3.37f, 2.15f, -4f);
			PlayAnimation(BoneAnimations.Names.Flash, pos);

			_snapshotArmature.Animation.OnComplete = () =>
			{
				_snapshotArmature.Animation.GotoAndPlay("Action3", -1f, -1f, 1f, 0u, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
				_snapshotArmature.Animation.OnComplete = () =>
				{
					ShowPhoto();
				};
			};
			SoundService.PlaySound("sfx_photo", SoundService.SoundType.SFX, -1, false, false, 1.0f);
		}
		
		private void PlayAnimation(string animName, Vector3 position)
		{
			var armature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.CollectiblesDirectory + animName + "/", animName);
			armature.Display.UnityTransform.SetParent(this.transform, false);
			armature.Display.UnityTransform.localPosition = position;
			armature.GoFirstFrame(animName);
			armature.Animation.GotoAndPlay(animName, -1f, -1f, 1f, 0u, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
			// The empty handler replaces any earlier one. The armature is not stored, and it goes
			// away with this view because it is parented here.
			armature.Animation.OnComplete = () =>
			{
			};
		}
		

		private void OnPhotoButtonShow()
		{
			var btn = _photoButton.transform.gameObject;
			// With a loop count of -1, DOTween repeats the shake until the tween is killed.
			btn.transform
				.DOShakePosition(1.0f, 1.0f, 5, 90, false)
				.SetLoops(-1);

			HandViewUtil.WaitForTouch(btn, this.transform, () => 
			{
			});
		}

		private void PlayPhotoAnim(Area area, string animalName)
		{	 
			string groupName = "Collectible" + area.ToString() + animalName;
			// The group name is Collectible + area + animal, and the folder is the same name with
			// a trailing slash under CollectiblesDirectory.
			Armature armature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.CollectiblesDirectory + area.ToString() + animalName + "/", groupName, true);
			armature.Display.UnityTransform.SetParent(this._animalPreview.transform);
			armature.Animation.GotoAndPlay("action", -1f, -1f, float.NaN, 0u, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
			armature.Display.UnityTransform.localScale = new Vector3(0.95f, 0.95f, 1f);
			// Only z changes, and the x and y set by the parenting are kept.
			armature.Display.UnityTransform.localPosition = new Vector3(armature.Display.UnityTransform.localPosition.x, armature.Display.UnityTransform.localPosition.y, -1f);
		}


	}
}
