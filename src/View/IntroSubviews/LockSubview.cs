/*
 * Lock overlay shown before a mini-game. Show stores the letter, builds a letter mesh with a
 * dashed contour once under the locked object, and scales the locked object in. Start wires three
 * touch dispatchers. Each handler acts only while _isInteractible is set: it clears the flag,
 * plays a sound and bumps its button, then hides the overlay (draw or games) or calls CallUnlock.
 * The flag starts false and only MarkAsInteractible sets it, so all touches are ignored until the
 * owner enables them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;
using Velterel.Service;
using Velterel.Controller;
using Velterel.View.Utils;
using Velterel.View.Components;

namespace Velterel.View.IntroSubviews {
	public class LockSubview : MonoBehaviour {

		[SerializeField] private GameObject _gameObjectLocked;

		[SerializeField] private GameObject _gameObjectUnlock;

		[SerializeField] private GameObject _gameObjectDraw;

		[SerializeField] private GameObject _gameObjectGames;

		[SerializeField] private TouchDispatcher _touchDispatcherGames;

		[SerializeField] private TouchDispatcher _touchDispatcherDraw;

		[SerializeField] private TouchDispatcher _touchDispatcherUnlock;

		private string _nextLetter;

		/// <summary>
		/// Each accepted touch clears this flag, so one MarkAsInteractible allows exactly one tap,
		/// and repeat taps during the bump tween do nothing.
		/// </summary>
		private bool _isInteractible;

		private GameObject _gameObjectLetter;

		public void Show(string nextLetter, Action OnDrawClicked, Action OnGamesClicked, Action OnUnlockClicked) {
			_nextLetter = nextLetter;

			CreateLetterIfNotYet();

			ShowImpl();
		}

		public void MarkAsInteractible() {
			_isInteractible = true;
		}

		public void Hide() {
			HideImpl();
		}

		/// <summary>
		/// These colours are parsed once per class: the first is for the dashed contour, the second
		/// for the vertex fill.
		/// </summary>
		private static Color ColorLetterContour = ColorUtil.FromHex("fbde92");
		private static Color ColorLetterFill = ColorUtil.FromHex("fa9b01");

		private void Start() {
			// Handlers are assigned only at Unity's Start, so a touch before that does not reach
			// them.
			_touchDispatcherGames.OnTouched = GamesTouchedHandler;
			_touchDispatcherDraw.OnTouched = DrawTouchedHandler;
			_touchDispatcherUnlock.OnTouched = UnlockTouchedHandler;
		}

		private void CreateLetterIfNotYet() {

			// The letter is built only once. A later Show with another letter keeps the existing
			// mesh.
			if (_gameObjectLetter == null) {
				// Only the first character of the stored string selects the mesh, and the same
				// character selects the ring and hole data below.
				Mesh letterMesh = MeshUtil.LoadLetterMesh(_nextLetter[0], NumberMeshValues.Font.Burbank);
	            _gameObjectLetter = new GameObject("Letter Deactived");
	            _gameObjectLetter.transform.SetParent(_gameObjectLocked.transform, false);
	            // The letter sits 1.7 up and -2 on z from the locked object, and its dashed lines
	            // sit a further -1 on z.
	            _gameObjectLetter.transform.localPosition = new Vector3(0f,1.7f,-2);
	            MeshUtil.ApplyMeshFor(letterMesh, _gameObjectLetter, CustomMaterials.OnlyVerticesColorMaterial, false);

	            // Vertex colours are set to the fill colour after the mesh has been applied to the
	            // object.
	            MeshUtil.ChangeVerticesColor(_gameObjectLetter.GetComponent<MeshFilter>().mesh, ColorLetterFill);

	            GameObject dashedLines = LetterViewUtil.CreateDashedLinesFor(letterMesh, NumberMeshValues.GetRingsHolesDataFor(_nextLetter[0], NumberMeshValues.Font.Burbank),
	                                                                        ColorLetterContour, 0.04f, 0.07f, 0.1f, 1f);
	            dashedLines.transform.SetParent(_gameObjectLetter.transform, false);
	            dashedLines.transform.localPosition = new Vector3(0f,0f,-1f);
			}

		}

		private void ShowImpl() {
			Activate(_gameObjectLocked, ActivateButtons);
		}

		private void ActivateButtons() {
		}

		private void CallUnlock() {
	  }

	  private void CallDrawOrGames() {
			HideImpl();
	  }

		private void HideImpl() {
			// Both objects scale down, and each is deactivated only after its own tween completes.
			Deactivate(_gameObjectLocked);
			Deactivate(_gameObjectUnlock);
		}

	  private void GamesTouchedHandler(object data, float time, int touchesCount) {
			if (_isInteractible) {
				_isInteractible = false;
				SoundService.PlaySound("sfx_ui_boing");

				TweensUtil.DoBump(_gameObjectGames.transform, ()=>{
					CallDrawOrGames();
				});
			}
	  }

	  private void DrawTouchedHandler(object data, float time, int touchesCount) {
			if (_isInteractible) {
				_isInteractible = false;
				SoundService.PlaySound("sfx_ui_boing");

				TweensUtil.DoBump(_gameObjectDraw.transform, ()=>{
					CallDrawOrGames();
				});
			}
	  }

	  private void UnlockTouchedHandler(object data, float time, int touchesCount) {
			if (_isInteractible) {
				_isInteractible = false;
				SoundService.PlaySound("sfx_ui_boing");

				TweensUtil.DoBump(_gameObjectUnlock.transform, ()=>{
					CallUnlock();
				});
	    }
	  }

	  private void Activate(GameObject go, Action onFinished = null) {
			go.SetActive(true);
			// Scale is reset to one before tweening. A null callback is replaced with an empty
			// lambda, so TweensUtil always receives a delegate.
			go.transform.localScale = Vector3.one;
			TweensUtil.DoScaleUp(go.transform, onFinished == null ? ()=>{} : onFinished);
		}

		private void Deactivate(GameObject go) {
			go.transform.localScale = Vector3.one;
			// SetActive(false) is deferred to the tween's completion, so the object stays visible
			// while it shrinks.
			TweensUtil.DoScaleDown(go.transform, ()=> {
				go.SetActive(false);
			});
		}

		private IEnumerator CallAfterDelayCoroutine(Action Callback) {
			yield return new WaitForSeconds(0.325f);
			Callback();
		}
	}
}
