/*
 * Builds and drives a horizontally scrolling main menu of areas. Init instantiates the static
 * content prefab and an animations prefab under it, records the x positions of children named
 * AreaObjectContainer as checkpoints and of ConnectorContainer children as wrap points, adds a
 * collider and touch dispatcher per area, and places the content at the stored position. Swipes
 * tween the content to a neighbouring checkpoint, and a swipe past either end wraps round through
 * the connector points. After the content settles, coroutines on the MainMenuView instantiate the
 * current and neighbouring area prefabs, animation containers and connectors. Entering an area
 * runs the animals off, tweens content and camera, and once both tweens finish reparents objects
 * under GameRoot and raises OnAreaConfirmed.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Velterel.View.Components;
using Velterel.View.Utils;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.Utils;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;

namespace Velterel.View.MainMenuManagers
{
	public class ContentManager
    {
        /// <summary>
        /// Invoked without a null check once the entry tweens finish, so it must be assigned before
        /// an area can be entered.
        /// </summary>
        public System.Action<Model.Area, Transform, Armature, List<Transform>> OnAreaConfirmed;
        public System.Action OnAreaSelectedCallback;
		/// <summary>
		/// Starts as an empty lambda so callers can Invoke it without checking for null.
		/// </summary>
		public System.Action<Model.Area> OnAreaChanged = data => {};

        private const float CONNECTOR_COLLIDER_WIDTH = 40;

        private Transform _transformRoot;
        private Transform _staticContent;
        private Transform _animalsContainer;

        private Scroller _scroller;
 
        /// <summary>
        /// Local x of each AreaObjectContainer in hierarchy order; index i is area position i, and
        /// the content is moved to the negative of this value to show that area.
        /// </summary>
        private float[] _checkpoints;
        /// <summary>
        /// Local x of each ConnectorContainer; only elements 0 and 1 are read, as the two ends used
        /// when wrapping.
        /// </summary>
        private float[] _cyclepoints;
        private int _currentPositionIndex;
		
		private Transform[] _staticContentContainers;
		private Transform[] _animationsContainers;

        /// <summary>
        /// Static, so the position survives this instance; Init starts from it and every swipe
        /// writes it back.
        /// </summary>
        private static int _lastPosition = 0;

        private bool _swipeInProgess = false;
        /// <summary>
        /// Keyed by area position; filled lazily by CreateAnimalAreaContainer.
        /// </summary>
        private Dictionary<int, MenuAnimationsContainer> _animationContainers;
		private Dictionary<int, Transform> _loadedAreas = new Dictionary<int, Transform>();
		private Dictionary<int, Transform> _transitions = new Dictionary<int, Transform>();
        private List<TouchDispatcher> _touchDispatchers;
		private List<LoadingLayersInfo> _layersToLoad = new List<LoadingLayersInfo>();
        private List<int> _actiatedAnimalsIndexes = new List<int>();
        /// <summary>
        /// Counts the two completion callbacks of the entry sequence; Init resets it to zero.
        /// </summary>
        private int _completedTweensCount;
		private bool _needToEnterArea;

		private MainMenuView view;

		private static readonly float[] LocationEnteringCorrection = new float[] {2,4.27f,2.4f, 2, 1, 3, 5.5f, 3};

		/// <summary>
		/// Looks up the area's place in the enum's declaration order and returns the matching
		/// offset; for example the third declared area gives 2.4. An area past the eighth entry
		/// would throw.
		/// </summary>
		public static float GetMainMenuCorrection(Area areaID)
		{
			var areasList = System.Enum.GetValues(typeof(Area)) as Area[];
			var areas = new List<Area>(areasList);

			var areaIndex = areas.IndexOf(areaID);

			return LocationEnteringCorrection[areaIndex];
		}

		public static void SetLastContentPosition(int pos)
		{
			_lastPosition = pos;
		}

		public ContentManager (Transform transformRoot)
		{
			_transformRoot = transformRoot;
		}
		
		/// <summary>
		/// The call order matters: checkpoints must exist before the scroller and ScrollToArea read
		/// them, and GetTotalWidth must run before InitScroller uses the width.
		/// </summary>
		public void Init ()
		{
            _animationContainers = new Dictionary<int, MenuAnimationsContainer>();
            _completedTweensCount = 0;
            // Restores the position saved by an earlier menu or by SetLastContentPosition.
            _currentPositionIndex = _lastPosition;
			InitValues();
			CreateStaticContentContainer();
			CreateAnimationsContainer();
			SetCheckPoints();
			SetTouchDispatchers();
			GetTotalWidth();
			InitScroller();
            ScrollToArea();
			view = _transformRoot.GetComponent<MainMenuView>();
			// Coroutines run on the view component, since this class is not a MonoBehaviour.
			view.StartCoroutine(CreateNearbyLocationsContent());
		}

		public void SwipeContent(TouchUtil.SwipeDirection direction)
		{
			OnSwipe(direction);
		}

        /// <summary>
        /// Maps the position index to the area declared at that place in the enum.
        /// </summary>
        public Model.Area CurrentArea
        {
            get
            {
                var areasList = System.Enum.GetValues(typeof(Area)) as Area[];
                return areasList[_currentPositionIndex];
            }
        }

		public void SetScrollerActive(bool isActive)
		{
			_scroller.SetEnabled(isActive);
		}

		#region Private Methods

		void InitValues ()
		{
		}

		void CreateStaticContentContainer()
		{
			ProfilerUtils.StartProfile("CreateMainMenuContent");
			var prefab = Resources.Load<Transform>(GamePrefabPathes.MainMenuContent);
			_staticContent = ViewUtil.Instantinate<Transform>(prefab, _transformRoot, false);
			_staticContent.localPosition = new Vector3(0, 0, 0);
			ProfilerUtils.StopProfile("CreateMainMenuContent");

			// GetComponentsInChildren includes the root itself at element 0, which is why area and
			// connector roots are read at shifted indices elsewhere.
			_staticContentContainers = _staticContent.GetComponentsInChildren<Transform>();
		}

		void CreateAnimationsContainer()
		{
			var prefab = Resources.Load<Transform>(GamePrefabPathes.MainMenuAnimations);
			_animalsContainer = ViewUtil.Instantinate<Transform>(prefab, _staticContent, false);
			_animalsContainer.localPosition = new Vector3(0, 0, 0);

			_animationsContainers = _animalsContainer.GetComponentsInChildren<Transform>();
		}

        void CreateAnimalAreaContainer(Model.Area area, int index)
        {
            if (_animationContainers.ContainsKey(index))
            {
                return;
            }

            // Element index + 1 skips the root returned first by GetComponentsInChildren, so area
            // 0 uses child element 1.
            var menuContainer = ViewUtil.Instantinate<MenuAnimationsContainer>(GamePrefabPathes.MainMenuAreas.GetAnimationsFor(area), _animationsContainers[index + 1], false);
            _animationContainers.Add(index, menuContainer);
        }

		/// <summary>
		/// Both lists keep hierarchy order, so checkpoint order follows the order of the containers
		/// in the prefab.
		/// </summary>
		void SetCheckPoints ()
		{
			List<float> ckeckPointsList = new List<float>();
			var areasReferences = _staticContent.GetComponentsInChildren<Transform>();
			foreach (var reference in areasReferences)
			{
				if(reference.name.Contains ("AreaObjectContainer"))
				{
					ckeckPointsList.Add(reference.localPosition.x);
				}
			}
			_checkpoints = ckeckPointsList.ToArray();

			List<float> cyclePointsList = new List<float>();
			foreach (var reference in areasReferences)
			{
				if(reference.name.Contains ("ConnectorContainer"))
				{
					cyclePointsList.Add(reference.localPosition.x);
				}
			}
			_cyclepoints = cyclePointsList.ToArray();
		}

		/// <summary>
		/// Uses the same name filter and traversal as SetCheckPoints, so dispatcher i belongs to
		/// checkpoint i.
		/// </summary>
		void SetTouchDispatchers ()
		{
			_touchDispatchers = new List<TouchDispatcher>();
			
			var areasReferences = _staticContent.GetComponentsInChildren<Transform>();
			foreach (var reference in areasReferences)
			{
				if (reference.name.Contains("AreaObjectContainer"))
				{
					var collider = reference.gameObject.AddComponent<BoxCollider2D>();
                    // The collider covers the view size shrunk by fixed margins, so touches
                    // register over most of the visible area.
                    collider.size = new Vector2(ViewValues.ViewWidth - 4.2f, ViewValues.ViewHeight - 4f);
					var dispatcher = reference.gameObject.AddComponent<TouchDispatcher>();
					dispatcher.OnSwipe = OnSwipe;
					dispatcher.OnTouchUp = OnTouchUp;

					_touchDispatchers.Add(dispatcher);
				}
			}
		}

        /// <summary>
        /// Ignored while a swipe tween is running. An index outside the checkpoints becomes a wrap:
        /// with 8 checkpoints, swiping on from position 7 requests 8 and goes to DoCycleSwipe with
        /// right set, landing on 0.
        /// </summary>
        void SwipeToPosition (int positionIndex)
		{	
			if (_swipeInProgess)
            {
				return;
			}
			
			_swipeInProgess = true;
            // The scroller stays disabled until the tween completes, which also makes OnSwipe
            // ignore input meanwhile.
            _scroller.SetEnabled(false);

            if (positionIndex >= _checkpoints.Length || positionIndex < 0)
            {
                DoCycleSwipe(positionIndex >= _checkpoints.Length);
                return;
            }

            _currentPositionIndex = positionIndex;
            _lastPosition = positionIndex;

            // Finishing any running tween first lets the new tween start from a settled position.
            _staticContent.DOKill(true);
            _staticContent.DOLocalMoveX(-_checkpoints[positionIndex], 0.4f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ProfilerUtils.Log("ScrollComplete", 0, 100);
                _swipeInProgess = false;
                _scroller.SetEnabled(true);
                if (TouchUtil.IsTouchMove)
                {
                    // If a finger is still moving when the tween ends, the dispatcher of the new
                    // area is marked as touched.
                    _touchDispatchers[_currentPositionIndex].SetHasTouched(true);
                }
                view.StartCoroutine(CreateNearbyLocationsContent());
				OnSwipeComplete();
            });

            var area = (Area)_currentPositionIndex;
            AnalyticsService.Log("AnimalPackMainMenu", area.ToString(), string.Empty);
			// Listeners hear of the new area as the tween starts, not when it ends.
			OnAreaChanged.Invoke(area);
		}

        /// <summary>
        /// Starts entering the current area: stops nearby-content loading, runs animals off, and
        /// tweens content and camera in parallel, both reporting to OnTweeningsCompleted.
        /// </summary>
        public void OnAreaSelected()
        {
            if (OnAreaSelectedCallback != null)
            {
                OnAreaSelectedCallback();
            }

            var area = (Area)_currentPositionIndex;
            AnalyticsService.Log("AnimalPackChoosen", area.ToString(), string.Empty);
			
			view.RemoveLockScreenHandlers();
			view.StopAllCoroutines();
            // Completing a pending tween here runs its callback, which re-enables the scroller, so
            // the scroller is disabled after this call.
            _staticContent.DOKill(true);
			_scroller.SetEnabled(false);

            MoveAnimalsAway();
            // The target is the area's checkpoint shifted by its per-area entering offset from
            // LocationEnteringCorrection.
            _staticContent.DOLocalMoveX(-_checkpoints[_currentPositionIndex] + LocationEnteringCorrection[_currentPositionIndex], 1f).SetEase(Ease.Linear).OnComplete(OnTweeningsCompleted);
            CameraService.ZoomCameraTo(ViewValues.CameraZoomSize, 1f, 0.0f, OnTweeningsCompleted);

			Transform transition;
			// Connectors on both sides of the area (indices position - 1 and position) are hidden.
			if(_transitions.TryGetValue(_currentPositionIndex - 1, out transition))
			{
				transition.gameObject.SetActive(false);
			}
			if(_transitions.TryGetValue(_currentPositionIndex, out transition))
			{
				transition.gameObject.SetActive(false);
			}
        }

        /// <summary>
        /// Called once by the content tween and once by the camera zoom; only the second call
        /// proceeds.
        /// </summary>
        private void OnTweeningsCompleted()
        {
            _completedTweensCount++;

            if (_completedTweensCount == 2)
            {
                GameObject rootGame = GameObject.Find("GameRoot");
				// The first armature container of the area is the one handed on; MoveAnimalsAway
				// starts its loop at 1, so this one is not run off.
				ArmatureContainer[] staticAnimations = _animationsContainers[_currentPositionIndex + 1].GetComponentsInChildren<ArmatureContainer>();
				staticAnimations[0].transform.SetParent(rootGame.transform);
				ChangeParentstaticObjects(rootGame.transform);
				Transform staticLocation = _loadedAreas[_currentPositionIndex];
				staticLocation.transform.SetParent(rootGame.transform);
                LoadArea(staticLocation, staticAnimations[0].Armature, _animationContainers[_currentPositionIndex].GetStaticList());
				// Clearing the caches means a later return to the menu would recreate all areas
				// and connectors.
				_loadedAreas.Clear();
				_transitions.Clear();
            }
        }

		void LoadArea(Transform mainMenuLocation = null, Armature mainMenuAnimal = null, List<Transform> staticObjects = null) 
		{
			var area = (Area)_currentPositionIndex;
			OnAreaConfirmed(area, mainMenuLocation, mainMenuAnimal, staticObjects);
		}

        /// <summary>
        /// Tweens to one connector point, then jumps to the other, so the content can continue from
        /// the opposite end. Going right tweens to cyclepoints[1] and jumps to cyclepoints[0];
        /// going left does the reverse.
        /// </summary>
        void DoCycleSwipe (bool right)
        {
            _currentPositionIndex = right ? 0 : _checkpoints.Length - 1;
            _lastPosition = _currentPositionIndex;

            // Unlike SwipeToPosition, the running tween is killed without completing, so its
            // callback does not run.
            _staticContent.DOKill(false);
            _staticContent.DOLocalMoveX(-_cyclepoints[right ? 1 : 0], 0.2f ).SetEase (Ease.Linear).OnComplete (() =>
            {
                _swipeInProgess = false;
                _scroller.SetEnabled(true);
                _staticContent.localPosition = new Vector3(-_cyclepoints[right ? 0 : 1], _staticContent.localPosition.y, _staticContent.localPosition.z);
                view.StartCoroutine(CreateNearbyLocationsContent());
            });

            var area = (Area)_currentPositionIndex;
			OnAreaChanged.Invoke(area);
        }

        /// <summary>
        /// Each non-static animal from element 1 on, with its dummy, moves 18 local units along x
        /// over one second while playing Run, flipped if it is in the rotate list.
        /// </summary>
        void MoveAnimalsAway()
        {
            var timeToMove = 1f;
            var moveShift = 18;

            var biomeAnimals = _animationsContainers[_currentPositionIndex + 1].GetComponentsInChildren<ArmatureContainer>();
            // An area with no armature containers has nothing to move.
            if (biomeAnimals.Length <= 0)
            {
                return;
            }

            var rotateObjectsList = _animationContainers[_currentPositionIndex].GetRotateAnimals();
            var dummyObjectsList = _animationContainers[_currentPositionIndex].GetDummyList();
            var staticObjectsList = _animationContainers[_currentPositionIndex].GetStaticList();
            for (var i = 1; i < biomeAnimals.Length && i < biomeAnimals.Length; i++)
            {
                if (staticObjectsList.Contains(biomeAnimals[i].transform))
				{
					continue;
				}

				var animalLastX = biomeAnimals[i].transform.localPosition.x;
                var dummyLastX = dummyObjectsList[i + 1].localPosition.x;
                animalLastX += moveShift;
                dummyLastX += moveShift;
                biomeAnimals[i].transform.DOLocalMoveX(animalLastX, timeToMove).SetEase(Ease.Linear);
                dummyObjectsList[i + 1].DOLocalMoveX(dummyLastX, timeToMove).SetEase(Ease.Linear);
                biomeAnimals[i].Animation.GotoAndPlay("Run");
                RotateAnimal(biomeAnimals[i], rotateObjectsList);
            }
        }

        /// <summary>
        /// A zero-length scale tween sets the mirrored scale at once; a scale x of 1.5 becomes
        /// -1.5.
        /// </summary>
        void RotateAnimal(ArmatureContainer animalContainer, List<Transform> rotateObjectsList)
        {
            if (rotateObjectsList.Contains(animalContainer.transform))
            {
                var flippedScaleX = -1f;
                var animalTransformScale = animalContainer.transform.localScale.x;
                flippedScaleX *= animalTransformScale;
                animalContainer.transform.DOScaleX(flippedScaleX, 0f);
            }
       }

		/// <summary>
		/// Static objects move under the given parent and are reset to the first Idle frame, so
		/// they keep showing once the menu content goes away.
		/// </summary>
		void ChangeParentstaticObjects (Transform parent)
		{
			List<Transform> staticObjectList = _animationContainers[_currentPositionIndex].GetStaticList();
			for (int i = 0; i < staticObjectList.Count; i++)
			{
				staticObjectList[i].SetParent (parent);
				staticObjectList[i].GetComponent<ArmatureContainer>().Armature.GoFirstFrame("Idle");
			}
		}

        /// <summary>
        /// A left swipe moves to the next index and a right swipe to the previous one; input is
        /// dropped while the scroller is disabled.
        /// </summary>
        void OnSwipe (TouchUtil.SwipeDirection direction)
		{
			if (!_scroller.IsEnabled())
			{
				return;
			}
			
            switch (direction)
            {
                case TouchUtil.SwipeDirection.Left:
                    SwipeToPosition(_currentPositionIndex + 1);
                    AnalyticsService.Log("ArrowLeft", string.Empty, string.Empty);
                    break;
                case TouchUtil.SwipeDirection.Right:
                    SwipeToPosition(_currentPositionIndex - 1);
                    AnalyticsService.Log("ArrowRight", string.Empty, string.Empty);
                    break;
            }
        }

        /// <summary>
        /// A tap on an unlocked area enters it; a locked area shows the offer popup unless a popup
        /// is already open.
        /// </summary>
        void OnTouchUp (object data)
        {
			var isAreaAllowed = !Config.IsAreaLocked (CurrentArea);
			if (isAreaAllowed)
			{
                ProceedIntoArea();
			}
			else
			{
                if (!PopupSystem.Instance.IsAnyPopupNow())
                {
                    ShowBuyPremiumPackPopup();
                }
			}
        }

        private void ShowBuyPremiumPackPopup()
        {
            Dictionary<string, string> info = new Dictionary<string, string>() { };
            info["type"] = Config.IS_OFFER_DAY ? "UpgradeOffering" : "UpgradeOffer";

            // The result callback re-checks the lock, so entry is only armed if the purchase
            // actually unlocked the area.
            PopupSystem.Instance.Show(PopupType.OfferNotification, info, result_offer =>
            {
                if (!Config.IsAreaLocked (CurrentArea))
                {
                    _waitingTillSuccessPopupClosed = true;
                }
            }, true, true);
        }

        bool _waitingTillSuccessPopupClosed = false;
        /// <summary>
        /// Entry waits until the success popup has closed; the scroller is re-enabled first because
        /// ProceedIntoArea refuses while it is disabled.
        /// </summary>
        public void OnPurchaseSuccessPopupClosed()
        {
            if (_waitingTillSuccessPopupClosed)
            {
                SetScrollerActive(true);
                ProceedIntoArea();
            }
        }

        /// <summary>
        /// Swiping to the current index re-centres content left off-centre by a drag before the
        /// entry sequence starts.
        /// </summary>
        private void ProceedIntoArea()
        {
            if (!_scroller.IsEnabled())
            {
                return;
            }

            SwipeToPosition(_currentPositionIndex);

            OnAreaSelected();
        }

        float _contentWidth;

	#endregion
        
        /// <summary>
        /// The position is captured at the start, so a later swipe does not redirect work already
        /// under way; an area is activated only once.
        /// </summary>
        System.Collections.IEnumerator ActivateCurrentLocationAnimals()
        {
            var currentPos = _currentPositionIndex;

            if (ArrayUtil.Contains(_actiatedAnimalsIndexes, currentPos))
            {
                yield break;
            }


            yield return new WaitForSeconds(0.1f);

            // Element currentPos + 1 skips the root of the animations hierarchy.
            var animations = _animationsContainers[currentPos + 1].GetComponentsInChildren<ArmatureContainer>();
			for (var i = 0; i < animations.Length; i++)
            {
                animations[i].CreateSelectedArmature();
                animations[i].Armature.GoFirstFrame("Idle");

                // One armature is created per frame to spread the cost.
                yield return new WaitForEndOfFrame();
            }

            var currentContainer = _animationContainers[currentPos];
            if (currentContainer != null)
            {
                currentContainer.HideDummies();
            }

            // The index is recorded before Idle starts, so a second run for this area exits at
            // once.
            _actiatedAnimalsIndexes.Add(currentPos);

            for (var i = 0; i < animations.Length; i++)
            {
                animations[i].GotoAndPlay("Idle", 0);
            }
        }

        /// <summary>
        /// Picks the current area and its two neighbours, wrapping at the ends. Position 3 gives
        /// areas 3, 2, 4 and connectors 3, 2, 4; position 0 gives areas 0, 1, 7 and connectors 0,
        /// 1, 8.
        /// </summary>
        System.Collections.IEnumerator CreateNearbyLocationsContent()
        {
            var areasToCreate = new int[] { };
            var transitionsToCreate = new int[] { };

            ProfilerUtils.Log("=========================================", 0);

            var areas = System.Enum.GetValues(typeof(Area)) as Area[];

            var margin = 1;
            if (_currentPositionIndex == 0)
            {
                areasToCreate = new[]
                {
                    _currentPositionIndex, _currentPositionIndex + margin, 7
            };
                transitionsToCreate = new[] { _currentPositionIndex, _currentPositionIndex + margin, 8};
            }
            else if (_currentPositionIndex == 7)
            {
                areasToCreate = new[]
                {
                    _currentPositionIndex, _currentPositionIndex - margin, 0
            };
                transitionsToCreate = new[] { _currentPositionIndex, _currentPositionIndex - margin, _currentPositionIndex + 1};
            }
            else
            {
                areasToCreate = new[]
                {
                    _currentPositionIndex, _currentPositionIndex - margin, _currentPositionIndex + margin
            };
                transitionsToCreate = new[] { _currentPositionIndex, _currentPositionIndex - margin, _currentPositionIndex + 1};
            }

            var firstWaitPassed = false;
            for (var i = 0; i < areasToCreate.Length; i++)
            {
                var areaIndex = areasToCreate[i];

                // Only the current area loads its mesh layers at once; neighbours queue theirs for
                // LoadPendingLayers.
                var loadLayersWithDelay = areaIndex != _currentPositionIndex;

                // Area roots sit at elements (index + 1) * 2 of the static hierarchy, so area 0
                // uses element 2 and area 1 element 4.
                CreateAreaLocation(areas[areaIndex], areaIndex, loadLayersWithDelay, _staticContentContainers[(areaIndex + 1) * 2]);

                if (!loadLayersWithDelay)
                {
                    yield return new WaitForEndOfFrame();
                }

                CreateAnimalAreaContainer(areas[areaIndex], areaIndex);

                // On first launch the loop pauses one extra second after the first area.
                if (!firstWaitPassed && Config.IS_FIRST_LAUNCH)
                {
                    yield return new WaitForSeconds(1f);
                    firstWaitPassed = true;
                }

                yield return new WaitForEndOfFrame();
            }

			view.StartCoroutine(LoadPendingLayers());

            for (var i = 0; i < transitionsToCreate.Length; i++)
            {
                yield return new WaitForEndOfFrame();

                var transitionIndex = transitionsToCreate[i];
                // Connector roots sit at elements index * 2 + 1, between the area roots: connector
                // 0 at 1, connector 1 at 3.
                CreateLocationTransition(transitionIndex, _staticContentContainers[transitionIndex * 2 + 1]);                
                
                yield return new WaitForEndOfFrame();
            }
            
            ProfilerUtils.Log("==================================", 0);
            ProfilerUtils.Log("CreateAnimals", 0);
            view.StartCoroutine(ActivateCurrentLocationAnimals());
		}

		/// <summary>
		/// Loads one mesh per frame from Meshes/Menu/area/layer; a missing mesh leaves the filter
		/// as it was. Count is re-read every pass, so entries queued while it waits are also
		/// processed.
		/// </summary>
		System.Collections.IEnumerator LoadPendingLayers()
		{
			for (int i = 0; i < _layersToLoad.Count; i++)
			{
				var layersInfo = _layersToLoad[i];
				for (int j = 0; j < layersInfo.layers.Length; j++)
				{
					var obj = Resources.Load<Mesh>("Meshes/Menu/" + layersInfo.area + "/" + layersInfo.layers[j]);

					if (obj != null)
					{
						layersInfo.layersObjects[j].GetComponent<MeshFilter>().mesh = obj;
					}

					yield return new WaitForEndOfFrame();
				}
			}
		}

        /// <summary>
        /// Returns false without work when the position already has an area, so repeated passes
        /// over the same neighbours are cheap.
        /// </summary>
        bool CreateAreaLocation(Area area, int areaPosition, bool loadMeshesWithDelay, Transform areaRoot)
        {
            if (_loadedAreas.ContainsKey(areaPosition))
            {
                return false;
            }

			var areaPath = GamePrefabPathes.MainMenuAreas.GetAreaFor(area);
			ProfilerUtils.StartProfile("Creating AREA - " + areaPath);
			var prefab = Resources.Load<MainMenuLocation>(areaPath);
			var mainMenuLocation = ViewUtil.Instantinate<MainMenuLocation>(prefab, areaRoot, false);

			ProfilerUtils.Log("LOAD LAYERS - " + new System.DateTime().Millisecond, 2);
			if (!loadMeshesWithDelay)
			{
				mainMenuLocation.LoadLayers(area, loadMeshesWithDelay);
			}
			else
			{
				// Deferred layers are queued and applied later by LoadPendingLayers.
				_layersToLoad.Add(mainMenuLocation.GetLayersToLoad(area));
			}
			
			ProfilerUtils.StopProfile("Creating AREA - " + areaPath);
            
			_loadedAreas.Add(areaPosition, mainMenuLocation.transform);
            return true;
        }

		/// <summary>
		/// Connectors are cached by index like areas, so each is created once until the caches are
		/// cleared.
		/// </summary>
		bool CreateLocationTransition(int transitionIndex, Transform areaRoot)
		{
			if (_transitions.ContainsKey(transitionIndex))
			{
				return false;
			}

			var transitionPath = GamePrefabPathes.MainMenuAreas.GetConnector(transitionIndex);
			ProfilerUtils.StartProfile("Creating TRANSITION - " + transitionPath);
			var prefab = Resources.Load<Transform>(transitionPath);
			var transition = ViewUtil.Instantinate<Transform>(prefab, areaRoot, false);
			ProfilerUtils.StopProfile("Creating TRANSITION - " + transitionPath);
			
			_transitions.Add(transitionIndex, transition);
			return true;
		}

		void InitScroller ()
		{
			_scroller = _staticContent.gameObject.AddComponent <Scroller>();
			// The scroller limits the content between -_contentWidth and 0, matching the negative
			// checkpoint positions.
			_scroller.Init(_staticContent, -_contentWidth, 0f);
			_scroller.Inertia = false;
		}
		
		/// <summary>
		/// Takes the largest x among all children except those at the very largest x; child
		/// positions 0, 20, 40, 60 give a width of 40.
		/// </summary>
		void GetTotalWidth()
		{
			var areasReferences = _staticContent.GetComponentsInChildren<Transform>();
			float maxValue = 0f;
			
			foreach (var reference in areasReferences)
			{
				maxValue = Mathf.Max(maxValue, reference.localPosition.x);
			}
			
			foreach (var reference in areasReferences)
			{
				if (reference.localPosition.x != maxValue)
				{
					_contentWidth = Mathf.Max(_contentWidth, reference.localPosition.x);
				}
			}
		}
		
		/// <summary>
		/// Places the content directly at the stored checkpoint without a tween.
		/// </summary>
		void ScrollToArea()
		{
			_staticContent.localPosition = new Vector3(-_checkpoints[_currentPositionIndex], 0, 0);
		}

		private Area GetAreaByIndex(int index)
		{
			var areasList = System.Enum.GetValues(typeof(Area)) as Area[];
			return areasList[index];
		}

		/// <summary>
		/// Steps one place in the given direction and wraps: from the last area with a positive
		/// direction it returns 0, from 0 with a negative direction the last index.
		/// </summary>
		private int GetNextAreaIndex(int currentPos, int direct)
		{
			var areasList = System.Enum.GetValues(typeof(Area)) as Area[];
			var nextPos = currentPos + (1 * direct);
			if (currentPos == areasList.Length - 1 && direct > 0)
			{
				nextPos = 0;
			}
			if (currentPos == 0 && direct < 0)
			{
				nextPos = areasList.Length - 1;
			}

			return nextPos;
		}

		/// <summary>
		/// The flag is cleared before entering so one request enters only once.
		/// </summary>
		private void OnSwipeComplete()
		{
			if (_needToEnterArea)
			{
				_needToEnterArea = false;

				SetScrollerActive(true);

				ProceedIntoArea();

			}
		}

    }
}
