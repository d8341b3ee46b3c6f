/*
 * Runs before a mini-game starts. Play stores the callbacks, and when the activity is active
 * PlayImpl fires the loaded callback and then the finish callback. Otherwise a background fades in
 * and the lock subview appears. Its unlock path opens a parental gate, and a passed gate opens the
 * store popup. After that popup the active check runs again, and either the game proceeds or the
 * lock accepts touches again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Constants;
using Velterel.View.Utils;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.Controller;
using Velterel.Service;
using Velterel.View.IntroSubviews;
using Velterel.View.OutroManagers;

namespace Velterel.View {
	public class Intro : strange.extensions.mediation.impl.EventView {

		/// <summary>
		/// Both callbacks start as empty lambdas so the fields hold a delegate before Play assigns
		/// them.
		/// </summary>
		private Action _onFinish = () => {};

		private Action _onMiniGameLoaded = () => {};

		private List<Armature> _armatures = new List<Armature>();

		private string _letterOrName;

		private BackgroundManager _backgroundManager;

		private ParentalGate _parentalGate;

		private bool _parentalGateNow;

		private IMiniGameUI _miniGameUI;

		[SerializeField] private LockSubview _lockSubview;

		public void Play(MiniGame miniGame, IMiniGameUI miniGameUI, string letterOrName, Action OnFinish, Action OnMiniGameLoaded) {
			_miniGameUI = miniGameUI;
			_letterOrName = letterOrName;
			_onFinish = OnFinish;
			_onMiniGameLoaded = OnMiniGameLoaded;

			if (CurrentActivityActive()) {
				PlayImpl();
				return;
			}

			CreateBackground();
			ShowLock();
		}

		private void PlayImpl() {
			// The loaded callback always fires before the finish callback.
			_onMiniGameLoaded.Invoke();
			_onFinish.Invoke();
		}

		#region Background

		private void CreateBackground() {
			_backgroundManager = new BackgroundManager(transform, this);
			_backgroundManager.FadeIn();
		}

		#endregion Background

		private void WaitForTouch(GameObject go, Action OnTouched) {
			// The collider is added first, so the object has a mesh-shaped collider while the
			// touch wait is active.
			go.AddComponent<MeshCollider>();

			HandViewUtil.WaitForTouch(go, transform, OnTouched);
		}

		private void Explode(GameObject go, bool isRobots = false) {
			TweensUtil.DoScaleDown(go.transform, null);

			if (isRobots) {
		    Armature armature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.OutroDirectory + "Smoke/", BoneAnimations.Names.OutroSmoke, false, "skeleton", false);
		    armature.Display.UnityTransform.SetParent(transform, false);
		    armature.Display.UnityTransform.localPosition = new Vector3(1f,0f,-4f);
				_armatures.Add(armature);

				string baseAnim = BoneAnimations.MetaData.GetFor(BoneAnimations.Names.OutroSplash).BaseAnimationName;
				armature.GoFirstFrame(baseAnim);

				armature.Animation.GotoAndPlay(baseAnim, -1, -1, 1,0,null,"sameLayerAndGroup",true, true,true,false, "");
				// When the smoke finishes, the armature is taken out of the list and the world
				// clock and then destroyed. Finish then fades the background out before invoking
				// _onFinish.
				armature.Animation.OnComplete = ()=> {
					_armatures.Remove(armature);
					Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock.Clock.Remove(armature);
					Destroy(armature.Display.UnityTransform.gameObject);

					Finish();
				};
			} else {
					// Random.Range with ints excludes its upper bound, so it returns 1 or 2 and
					// the sound name ends in 01 or 02.
					SoundService.PlaySound("sfx_tubtime_bubble_pop_correct_0"+UnityEngine.Random.Range(1, 3));
			}
		}

		private void Finish() {
			// This needs _backgroundManager, which only CreateBackground sets.
			_backgroundManager.FadeOut(()=>{
				_onFinish.Invoke();		
			});
		}

		#region Screen Lock Functionality

		private void ShowLock() {
			_lockSubview.Show(_letterOrName, LockDrawHandler, LockGamesHandler, LockUnlockHandler);
		}

		private void LockDrawHandler() {
		}

		private void LockGamesHandler() {
		}

		private void LockUnlockHandler() {
			// The flag stops a second parental gate from being created while one is already
			// showing.
			if (!_parentalGateNow) {
				// The cast requires the mini-game UI to be a BaseMiniGameUIView. The gate is
				// placed under that view's parent.
				Transform parent = ((BaseMiniGameUIView)_miniGameUI).transform.parent;
				_parentalGate = ViewUtil.Instantinate<ParentalGate>(UIPrefabPathes.Common.ParentalGate, parent, false);

				_parentalGate.OnFinished = ParentalGateFinishedHandler;

				_parentalGateNow = true;
			}
		}

		private void ParentalGateFinishedHandler(bool result) {
			Destroy(_parentalGate.gameObject);
			_parentalGateNow = false;

			if (result) {
				// A passed gate opens the store. A failed gate only lets the lock take touches
				// again.
				PopupSystem.Instance.Show(PopupType.Store, null, PurchasePopupFinishedHandler);
			} else {
				_lockSubview.MarkAsInteractible();
			}
		}

		private void PurchasePopupFinishedHandler(object result) {
			// The activity is checked again after the store closes, and the popup's result object
			// is not read.
			if (CurrentActivityActive()) {
				_lockSubview.Hide();
				PlayImpl();
			} else {
				_lockSubview.MarkAsInteractible();
			}
		}
		#endregion Screen Lock Functionality

		/// <summary>
		/// Returns true unconditionally, so Play and PurchasePopupFinishedHandler both take their
		/// active branch.
		/// </summary>
		private bool CurrentActivityActive() {
			return true;
		}
	}
}
