/*
 * Scene-wide instance that opens popups from prefabs under a UI root, tracks open closables in a
 * stack and routes each popup's completion back to its caller. Show registers the caller's
 * callback and the created object under the popup type, hands the popup FinishHandler and pushes
 * it on the stack. RemovePopup asks a closable to Close and pops it when that returns true. When
 * the stack empties, the transparent raycast blockers under the game root are destroyed and
 * OnAllPopupsClosed fires.
 */
using System;
using System.Collections.Generic;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.Utils;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View
{
	public class PopupSystem : MonoBehaviour
	{
        [SerializeField] private Transform _transformUIRoot;
        [SerializeField] private Transform _transformGameRoot;
		
		/// <summary>
		/// Show puts the same instantiated transform into both type-keyed registries, and
		/// FinishHandler destroys what each holds.
		/// </summary>
		private Dictionary<PopupType, Transform> _popupsTransformsRegistry;
        private Dictionary<PopupType, Transform> _popupsUITransformsRegistry;
        private Dictionary<PopupType, Action<object>> _popupsCallbackRegistry;

        public Action OnLockScreen = null;
        public Action OnUnlockScreen = null;
        public Action OnAllPopupsClosed = () => { };

        /// <summary>
        /// Open closables in opening order; the last element is the one CloseOpenedPopup closes.
        /// </summary>
        private List<IClosable> _popupsStack;

		public static PopupSystem Instance
        {
			private set;
			get;
		}

        private GameObject _boxBlocker;
		private GameObject _box2DBlocker;

        /// <summary>
        /// Instance is already set in Awake, but these collections exist only once Start has run.
        /// </summary>
        void Start()
        {
            _popupsStack = new List<IClosable>();
            _popupsCallbackRegistry = new Dictionary<PopupType, Action<object>>();
            _popupsTransformsRegistry = new Dictionary<PopupType, Transform>();
            _popupsUITransformsRegistry = new Dictionary<PopupType, Transform>();
        }

        /// <summary>
        /// Forwards the back button to every BaseViewUI, then every BaseView, found under the UI
        /// root; each view decides whether to react.
        /// </summary>
        public void HandleAndroidBackButtonPressed()
        {
            List<BaseViewUI> subViewsUI = new List<BaseViewUI>();
            _transformUIRoot.gameObject.GetComponentsInChildren<BaseViewUI>(subViewsUI);
            subViewsUI.ForEach((v) =>
            {
                v.HandleAndroidBackButtonPressed();
            });

            List<BaseView> subViews = new List<BaseView>();
            _transformUIRoot.gameObject.GetComponentsInChildren<BaseView>(subViews);
            subViews.ForEach((v) =>
            {
                v.HandleAndroidBackButtonPressed();
            });
        }

		/// <summary>
		/// Destroys the children of both roots without touching the stack, registries or blockers.
		/// </summary>
		public void DestroyCurrentPopupIfPresent()
		{
			ViewUtil.DestroyChildren(_transformUIRoot);
			ViewUtil.DestroyChildren(_transformGameRoot);
		}

		public bool IsBlockerCreated()
		{
			return _boxBlocker != null;
		}

		public bool IsAnyPopupNow()
		{
			return _transformUIRoot.childCount > 0 || _transformGameRoot.childCount > 0;		
		}

        public IPopup Show(PopupType type, object extraData = null, Action<object> onFinished = null, bool addRacastBlocker = true, bool playShowSound = true)
        {
            ProfilerUtils.Log("IPopup SHOW - " + type);

            if (playShowSound)
            {
                // Random.Range with integers excludes the upper bound, so this picks clip 1 or 2.
                SoundService.PlaySound("sfx_ui_popup_0" + UnityEngine.Random.Range(1, 3), SoundService.SoundType.SFX);
            }

			// Showing a type again replaces its stored callback, so only the latest caller is
			// notified.
			if(_popupsCallbackRegistry.ContainsKey(type))
            {
				_popupsCallbackRegistry.Remove(type);
			}
            _popupsCallbackRegistry.Add(type, onFinished);

			string prefabPath = UIPrefabPathes.Popups.GetFor(type);
            Transform go = ViewUtil.Instantinate<Transform>(prefabPath, _transformUIRoot);
			IPopup popup = go.gameObject.GetComponent<IPopup>();
            // FinishHandler is passed so the popup can report completion, which destroys its
            // object and runs the stored callback.
            popup.Show(type, _transformGameRoot, FinishHandler, extraData);

			if(_popupsTransformsRegistry.ContainsKey(type))
            {
				_popupsTransformsRegistry.Remove(type);
			}
            _popupsTransformsRegistry.Add(type, go);

            if (_popupsUITransformsRegistry.ContainsKey(type))
            {
                _popupsUITransformsRegistry.Remove(type);
            }
            _popupsUITransformsRegistry.Add(type, go);

			if(addRacastBlocker)
				AddRaycastsBlocker();

            // The cast requires every shown popup prefab to also implement IClosable; otherwise it
            // throws InvalidCastException.
            _popupsStack.Add((IClosable)popup);

			ProfilerUtils.Log("PopupSystem. Open count - " + _popupsStack.Count);
			return popup;
		}

		public void CloseOpenedPopup()
		{
			if(_popupsStack.Count > 0)
			{
				IClosable popup = _popupsStack[_popupsStack.Count - 1];
				RemovePopup(popup);
            }
		}

		/// <summary>
		/// Empties the stack without closing the popups, then removes the blockers;
		/// OnAllPopupsClosed is not raised.
		/// </summary>
		public void ClearOpenPopupsData()
		{
			if(_popupsStack.Count > 0)
			{
				_popupsStack.Clear();
			}
			RemoveFullScreenRaycastBlocker();
		}

        public void RemovePopup(IClosable popup)
        {
			if (popup == null)
			{
				ProfilerUtils.Log("RemovePopup. Popup is null! RETURN");
				return;
			}

            // Closables not on the stack are ignored, and one whose Close returns false stays on
            // the stack.
            if (_popupsStack.IndexOf(popup) != -1)
            {
				bool finished = popup.Close();
				if (finished)
				{
					_popupsStack.RemoveAt(_popupsStack.IndexOf(popup));

					ProfilerUtils.Log("PopupSystem | CLOSE. Open count - " + _popupsStack.Count);

					if (_popupsStack.Count == 0)
					{
						RemoveFullScreenRaycastBlocker();
						_popupsStack.Clear();

                        if (OnAllPopupsClosed != null)
						{
							OnAllPopupsClosed();
						}
					}

					ProfilerUtils.Log("Popus Count - " + _popupsStack.Count);
                }			
			}        
        }

		/// <summary>
		/// Removes from the stack without calling Close or touching the blockers, even when the
		/// stack becomes empty.
		/// </summary>
		public void RemovePopupFromShown(IClosable popup)
		{
			if (_popupsStack.IndexOf(popup) != -1)
			{
				_popupsStack.RemoveAt(_popupsStack.IndexOf(popup));
				ProfilerUtils.Log("PopupSystem | REMOVE. Open count - " + _popupsStack.Count);
			}
		}

		/// <summary>
		/// Lets views not created by Show join the stack so close handling treats them like popups.
		/// A view already present is not added twice and adds no blocker.
		/// </summary>
		public void OnNewViewOpened(IClosable view, bool addBlocker = true)
		{
			if (_popupsStack.IndexOf(view) == -1)
			{
				_popupsStack.Add(view);
				ProfilerUtils.Log("PopupSystem | OPEN. Open count - " + _popupsStack.Count);

				if(addBlocker)
					AddFullScreenRaycastBlocker();
			}
		}

        /// <summary>
        /// Instantiates the popup prefab without calling IPopup.Show, storing a callback, pushing
        /// onto the stack or adding a blocker.
        /// </summary>
        public GameObject ShowAndGet(PopupType type)
        {
            SoundService.PlaySound("sfx_ui_popup_0" + UnityEngine.Random.Range(1, 3), SoundService.SoundType.SFX);

            string prefabPath = UIPrefabPathes.Popups.GetFor(type);
            GameObject prefab = Resources.Load<GameObject>(prefabPath);
            return ViewUtil.Instantinate(prefab, _transformUIRoot, false, false);
        }

		public void AddFullScreenRaycastBlocker()
		{
			AddRaycastsBlocker();
		}

		public void RemoveFullScreenRaycastBlocker()
        {
            // Unlock fires only while a 3D blocker exists, pairing with the lock raised when it
            // was created.
            if (OnUnlockScreen != null && _boxBlocker != null)
            {
                OnUnlockScreen();
            }

            if(_boxBlocker != null)
			{
				Destroy(_boxBlocker);
				_boxBlocker = null;

				ProfilerUtils.Log("PopupSystem. RemoveFullScreenRaycastBlocker");
            }

            if (_box2DBlocker != null)
            {
                Destroy(_box2DBlocker);
                _box2DBlocker = null;
            }
		}

		public bool IsPopupShow()
		{
			return _popupsStack.Count > 0;
		}

		public int PopupCount()
		{
			return _popupsStack.Count;		
		}

		/// <summary>
		/// Clears the stack only; blockers and open objects are left in place.
		/// </summary>
		public void CheckFreezedPopups()
		{
			_popupsStack.Clear();        
        }

		void Awake()
		{
            PopupSystem.Instance = this;
		}

        void AddRaycastsBlocker()
        {
            // Lock fires only when the 3D blocker is about to be created, so repeated calls raise
            // it once.
            if(OnLockScreen != null && _boxBlocker == null)
            {
                OnLockScreen();
            }

            if (_boxBlocker == null)
            {
                // Transparent quad, ViewWidth on both sides, placed at z -1 under the game root;
                // its BoxCollider stops 3D physics raycasts.
                _boxBlocker = ViewUtil.CreateQuadWith("Box Blocker", Color.clear, ViewValues.ViewWidth, ViewValues.ViewWidth, new Vector2(0.5f, 0.5f));
                _boxBlocker.transform.SetParent(_transformGameRoot, false);
                _boxBlocker.transform.localPosition = new Vector3(0, 0, -1);
                _boxBlocker.AddComponent<BoxCollider>();
            }

			if (_box2DBlocker == null)
            {
				// The second quad carries a BoxCollider2D so 2D physics raycasts are stopped as
				// well.
				_box2DBlocker = ViewUtil.CreateQuadWith("Box2D Blocker", Color.clear, ViewValues.ViewWidth, ViewValues.ViewWidth, new Vector2(0.5f, 0.5f));
                _box2DBlocker.transform.SetParent(_transformGameRoot, false);
                _box2DBlocker.transform.localPosition = new Vector3(0, 0, -1);
                _box2DBlocker.AddComponent<BoxCollider2D>();
            }
		}

        private void FinishHandler(PopupType type, object data)
        {
			if(_popupsTransformsRegistry.ContainsKey(type) && _popupsTransformsRegistry[type].gameObject != null)
            {
				Destroy(_popupsTransformsRegistry[type].gameObject);
			}

            if (_popupsUITransformsRegistry.ContainsKey(type) && _popupsUITransformsRegistry[type].gameObject != null)
            {
                Destroy(_popupsUITransformsRegistry[type].gameObject);
            }

            Action<object> callback = null;
            // The callback gets the popup's result data and is then dropped, so a second finish
            // for the same type only logs an error.
            if (_popupsCallbackRegistry.ContainsKey(type))
            {
                callback = _popupsCallbackRegistry[type];
                callback.CallIfNotNull(data);
                _popupsCallbackRegistry.Remove(type);
            }
            else
            {
                ProfilerUtils.Log("Error: popup " + type + " callback could not be found");
            }
		}
    }
}
