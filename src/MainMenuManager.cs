/*
 * Runs a looping horizontal menu of eight areas. The current area and its left and right
 * neighbours, joined by transition views, sit on a movement layer that slides by drag or arrow
 * taps, and a short tap on the area zooms the camera in and hands over to the area manager.
 * StartWith builds the three areas; once the current area's menu is built, the neighbours load,
 * one-time glimpse and tutorial sequences may play, and input unlocks. Each scroll updates
 * currentAreaIndex and currentPosition, then CreateAreas runs again for the new neighbours, while
 * _scrollingInProgress and canClickOnLocation gate input during animations.
 */
using DG.Tweening;
using Velterel.Constants;
using Velterel.Controller;
using static Velterel.Controller.ScreensEventPayloads;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Components;
using Velterel.View.Popups;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuManager : BaseView
{
	/// <summary>
	/// Used by GetNewIndexIfScroll to wrap the area index.
	/// </summary>
	private const int AreasCount = 8;

	/// <summary>
	/// Neighbouring area slots are AreaWidth + TransitionWidth = 61 units apart on the movement
	/// layer, so slot n sits at x = 61 * n.
	/// </summary>
	private const float AreaWidth = 29f; // 30 - 1

	private const float TransitionWidth = 32f; // 30 + 2

	private const float ScrollTime = 0.5f;

	/// <summary>
	/// Minimum movement-layer shift, in local units, that a released drag needs to change area;
	/// smaller drags snap back.
	/// </summary>
	private const float MinShiftForScroll = 4f;

	/// <summary>
	/// Slot of the current area along the movement layer, with no bound: it moves by +1 or -1 per
	/// scroll while currentAreaIndex wraps, so after three right scrolls it is 3 and the current
	/// area sits at x 183.
	/// </summary>
	private int currentPosition;

	private int previousPosition;

	private int currentAreaIndex; // from 0 to 7

	/// <summary>
	/// Set only after the menu and any tutorial finish; OnAreaClicked ignores taps while it is
	/// false.
	/// </summary>
	private bool canClickOnLocation;

	[SerializeField]
	private Transform _areasAnchor;

	[SerializeField]
	private Transform _transitionsAnchor;

	[SerializeField]
	private Transform _movementLayer;

	[SerializeField]
	private TouchDispatcher _touchDispatcher;

	[SerializeField]
	private MainMenuScroller _mainMenuScroller;

	[SerializeField]
	private BoxCollider2D _leftArrowCollider;

	[SerializeField]
	private BoxCollider2D _rightArrowCollider;

	/// <summary>
	/// Tap targets on the area, added at runtime in SetColliderSize; a short tap inside either
	/// enters the area.
	/// </summary>
	private BoxCollider2D _colliderTop;

	private BoxCollider2D _colliderCenter;

	/// <summary>
	/// Fixed 28 by 16 collider added in SetColliderSize and handed to the scroller.
	/// </summary>
	private BoxCollider2D _scrollingCollider;

	/// <summary>
	/// Entries are added as neighbours appear and are not removed while scrolling, so returning to
	/// an area reuses its view.
	/// </summary>
	private Dictionary<Area, BaseAreaViewNew> _areas = new Dictionary<Area, BaseAreaViewNew>();

	private Dictionary<AreaTransition, BaseTransitionView> _transitions = new Dictionary<AreaTransition, BaseTransitionView>();

	/// <summary>
	/// Neighbours of the current area, refreshed by each CreateAreas call.
	/// </summary>
	private Area left;

	private Area right;

	private AreaTransition rightTransition;

	private AreaTransition leftTransition;

	private MainMenuUIView _mainMenuUI;

	private bool _touchStarted;

	private bool _dragStarted;

	private bool _scrollingInProgress;

	/// <summary>
	/// Movement-layer x recorded at touch or drag start; drag distance is measured against it.
	/// </summary>
	private float beforeDragPos;

	/// <summary>
	/// When true, the current area loads only its layers and then shows the tutorial popup instead
	/// of building the animal menu.
	/// </summary>
	private bool _showAdultTutorial;

	#region Open/Close

	public override void StartWith(Velterel.View.BaseViewUI viewUI, object parameters)
	{
		Resources.UnloadUnusedAssets();

		ProfilerUtils.StartProfile("MainMenuManager.StartWith");

		base.StartWith(viewUI, parameters);

		MainMenuPayloads mainMenuPayloads = (MainMenuPayloads)parameters;
		_showAdultTutorial = mainMenuPayloads.showTutorial;

		// Taps and the UI stay locked until OnMainMenuCreated or the sound tutorial unlocks them.
		canClickOnLocation = false;
		_mainMenuUI = (MainMenuUIView)viewUI;
		_mainMenuUI.OnLeftClickCallback = OnLeftArrowClicked;
		_mainMenuUI.OnRightClickCallback = OnRightArrowClicked;

		// Resumes at the saved area; CreateAreas saves the index again on every change.
		currentAreaIndex = UsersModel.GetLastMainMenuIndex();

		CreateAreas(currentAreaIndex);
		UpdateUI();
		_mainMenuUI.SetUIEnabled(false);

		CameraService.ZoomCameraTo(ViewValues.CameraNormalSize);
		// Must run before the scroller setup below, which takes the _scrollingCollider created
		// here.
		SetColliderSize();

		_mainMenuScroller.Init(_movementLayer, -250000f, 250000f);
		_mainMenuScroller.SetColliders(null, _scrollingCollider);
		_mainMenuScroller.OnTouchBegin = OnTouchBegin;
		_mainMenuScroller.OnDraggingBegin = OnDraggingBegin;
		_mainMenuScroller.OnValueChanged = OnValueChanged;
		_mainMenuScroller.OnDragEnds = OnMainMenuDragEnds;

		// Music starts here only on later visits to the menu.
		if ( !mainMenuPayloads.showingMainMenuFirstTime )
			SoundService.PlaySound("Music_MainMenu_Final", SoundService.SoundType.Music, 0, true, false, 0.7f);

		SoundService.StopSoundEffectByID(0, true);

		_touchStarted = false;
		_dragStarted = false;
		_scrollingInProgress = false;

		ProfilerUtils.StopProfile("MainMenuManager.StartWith");
	}

	public override void CloseView( object parameters )
	{
		base.CloseView( parameters );
		// Detaches every view before the manager's GameObject is destroyed, then resets and hides
		// the right, left and current areas.
		RemoveAreasFromParent();
		DestroyAreaFromRight();

		_areas[left].ResetArea();
		_areas[left].Hide();

		_areas[(Area)currentAreaIndex].ResetArea();
		_areas[(Area)currentAreaIndex].Hide();

		DestroyManager();
	}

	#endregion

	#region Dragging

	private void OnTouchBegin()
	{
		_touchStarted = true;
		beforeDragPos = _movementLayer.localPosition.x;

		ProfilerUtils.Log("OnTouchBegin - " + beforeDragPos);
	}

	private void OnDraggingBegin()
	{
		// A drag already in progress or a running scroll keeps the original start position.
		if ( _dragStarted || _scrollingInProgress )
			return;

		_dragStarted = true;
		beforeDragPos = _movementLayer.localPosition.x;

		ProfilerUtils.Log("OnDraggingBegin - " + beforeDragPos);
	}

	private void OnValueChanged( Vector2 pos )
	{
		if ( _scrollingInProgress || !_dragStarted || !_touchStarted )
			return;

		// Positive when the layer moved left, e.g. from x 0 to -3 gives 3; the current area shifts
		// its layers by this offset while the finger moves.
		float difference = beforeDragPos - _movementLayer.localPosition.x;
		Debug.Log("pos - " + difference);

		_areas[(Area)currentAreaIndex].ShiftMainMenuLayers(difference);
	}

	private void OnMainMenuDragEnds( float holdTapTime, Vector2 lastTouchPos )
	{
		ProfilerUtils.Log("holdTapTime - " + holdTapTime);

		// Ignores a release that followed neither a touch nor a drag start.
		if ( !_dragStarted && !_touchStarted )
			return;

		float minDifferenceForChangeArea = MinShiftForScroll;
		float difference = beforeDragPos - _movementLayer.localPosition.x;
		ProfilerUtils.Log("DragEnds. difference - " + difference);

		// Example: layer from 0 to -10 gives difference 10 > 4, so it scrolls to the right
		// neighbour (+1); a difference of -10 scrolls left.
		if ( System.Math.Abs(difference) > minDifferenceForChangeArea )
		{
			// A release during a running scroll starts nothing new; the flags are still cleared
			// below.
			if ( !_scrollingInProgress )
			{
				beforeDragPos = 0;
				_scrollingInProgress = true;
				EnableSwipingScroll(false);
				ScrollMainMenu(difference > 0 ? 1 : -1);
				ProfilerUtils.Log("ScrollMainMenu");
			}
		}
		else
		{
			// Smaller drags tween the layer back over 0.3s so the current area is centred again,
			// and its layers return to default.
			float currentAreaPos = _areas[(Area)currentAreaIndex].transform.localPosition.x;
			float duration = 0.3f;
			_movementLayer.DOLocalMoveX(-currentAreaPos, duration).SetEase(Ease.OutCirc);
			_areas[(Area)currentAreaIndex].SetLayersToDefaultPosition(duration);
		}

		// A release that moved the layer at most 0.2 units after a hold of at most 1s counts as a
		// click.
		if ( System.Math.Abs(difference) <= 0.2f && holdTapTime <= 1 ) /// fast clicks on main menu
		{
			Vector3 touchPositionInWord = Camera.main.ScreenToWorldPoint(lastTouchPos);
			Collider2D[] overlappedColliders = Physics2D.OverlapPointAll(touchPositionInWord);
			bool isArrowsClick = false;

			for ( int i = 0; i < overlappedColliders.Length; i++ )
			{
				if ( overlappedColliders[i] == _leftArrowCollider || overlappedColliders[i] == _rightArrowCollider )
					isArrowsClick = true;
			}

			// Arrow colliders take precedence: a tap overlapping an arrow does not also enter the
			// area.
			if ( !isArrowsClick )
			{
				for ( int i = 0; i < overlappedColliders.Length; i++ )
				{
					if ( overlappedColliders[i] == _colliderTop || overlappedColliders[i] == _colliderCenter )
					{
						OnAreaClicked(null);
						break;
					}
				}
			}
		}
		_dragStarted = false;
		_touchStarted = false;
	}

	#endregion

	#region Create Objects

	private void CreateAreas( int position )
	{
		ProfilerUtils.StartProfile("CreateAreas");

		// The area pair comes back as [left, right] but the transition pair as [right, left],
		// hence the swapped indices below.
		Area[] leftRightAreas = GetLeftRightAreasID(position);
		AreaTransition[] leftRightTransitions = GetLeftRightTransitionsID(position);

		rightTransition = leftRightTransitions[0];
		leftTransition = leftRightTransitions[1];
		left = leftRightAreas[0];
		right = leftRightAreas[1];

		Area currentArea = (Area)position;
		EnvironmentManager.SetCurrentArea(currentArea);
		UsersModel.SetLastMainMenuIndex(position);

		// If the between screen is still up, the title voice waits for OnMainMenuCreated instead.
		if ( !Velterel.View.MainView.Instance().IsBetweenScreenActive() )
			PlayAreaTitleVO();

		// CreateArea positions only views not yet in _areas; after a scroll the current area is
		// the former neighbour and keeps its place.
		CreateArea(currentArea, Vector3.zero);
		CreateArea(left, GetNextAreaPosition(-1));
		CreateArea(right, GetNextAreaPosition(1));

		CreateTransition(leftTransition, GetNextTransitionPosition(-1));
		CreateTransition(rightTransition, GetNextTransitionPosition(1));

		// Neighbours go one slot either side of currentPosition whatever CreateArea did; with
		// currentPosition 2 the right area goes to x 183 and the left to x 61, both at z 5.
		_areas[right].transform.localPosition = new Vector3(( AreaWidth + TransitionWidth ) * ( currentPosition + 1 ), 0, 5);
		_areas[left].transform.localPosition = new Vector3(( AreaWidth + TransitionWidth ) * ( currentPosition - 1 ), 0, 5);

		// Transitions sit 30.5 units either side of the current slot at z -1, e.g. x 152.5 and
		// 91.5 for currentPosition 2.
		_transitions[rightTransition].transform.localPosition = new Vector3(( TransitionWidth - 1.5f ) + ( AreaWidth + TransitionWidth ) * currentPosition, 0, -1);
		_transitions[leftTransition].transform.localPosition = new Vector3(-( TransitionWidth - 1.5f ) + ( AreaWidth + TransitionWidth ) * currentPosition, 0, -1);

		_areas[currentArea].StartMainMenuAnimalsAnimation();
		_areas[left].StopMainMenuAnimalsAnimation();
		_areas[right].StopMainMenuAnimalsAnimation();

		_areas[left].SetLayersToDefaultPosition();
		_areas[right].SetLayersToDefaultPosition();
	}

	private void CreateArea( Area areaName, Vector3 position )
	{
		if ( !_areas.ContainsKey(areaName) )
		{
			BaseAreaViewNew area = AreaCacherUtil.GetOrCreateArea(areaName);
			area.transform.SetParent(_areasAnchor);
			area.transform.localPosition = position;
			area.Init(areaName, null, AreaSite.MainMenu);

			_areas.Add(areaName, area);
		}

		// Only the current area builds its menu; since this also runs after every scroll,
		// OnMainMenuCreated runs again after each area change, which is where taps and the UI come
		// back on once the tutorial was heard.
		if ( currentAreaIndex == (int)areaName )
		{
			// During the adult tutorial only the layers load, and the popup opens once they are
			// ready.
			if ( !_showAdultTutorial )
				CreateMainMenuWithAnimals( OnMainMenuCreated );
			else
				_areas[areaName].LoadMainMenuLayers( ShowAdultTutorial, false );
		}
	}

	private void ShowAdultTutorial()
	{
		// The popup is cast to Tutorial to attach the close handler, which continues startup in
		// OnAdultTutorialClosed.
		IPopup popup = PopupSystem.Instance.Show(PopupType.Tutorial, null, null);
		((Velterel.View.Components.Tutorial)popup).SetClosedHandler(OnAdultTutorialClosed);
	}

	private void CreateMainMenuWithAnimals( Action onMenuCreated )
	{
		_areas[(Area)currentAreaIndex].CreateMainMenuWithAnimals(onMenuCreated);
	}

	private void OnMainMenuCreated()
	{
		dispatcher.Dispatch(AreaMenuEvents.SaveUserData);

		// Plays the title voice that CreateAreas skipped because the between screen was showing.
		if ( Velterel.View.MainView.Instance().IsBetweenScreenActive() )
			PlayAreaTitleVO();

		Velterel.View.MainView.Instance().HideBetweenScreen();

		// The first time through, the sound tutorial unlocks input when it ends; otherwise input
		// unlocks now.
		if ( !UsersModel.WasMenuTutorialHeard )
			StartMainMenuSoundTutorial();
		else
		{
			canClickOnLocation = true;
			_mainMenuUI.SetUIEnabled(true);
		}

		CreateBorderAreas();
	}

	private void CreateBorderAreas()
	{
		_transitions[rightTransition].LoadMeshes(true);
		_transitions[leftTransition].LoadMeshes(true);

		// The right area loads only after the left one finishes, and the one-time glimpse waits
		// for that same callback.
		_areas[left].LoadMainMenuLayers(() =>
		{
			_areas[right].LoadMainMenuLayers(null, true);

			ProfilerUtils.Log("CreateBorderAreas - DONE");
			GlimpseToLeftAndRightAreasIfNeed();
		}, true);
	}

	private void GlimpseToLeftAndRightAreasIfNeed()
	{
		if ( !Config.FarmAndIceWasShowedByMoving )
		{
			// The flag is set before starting, so later calls skip the glimpse.
			Config.FarmAndIceWasShowedByMoving = true;

			// With a popup open, the glimpse waits until every popup has closed.
			if ( !PopupSystem.Instance.IsAnyPopupNow() )
				StartCoroutine(GlimpseToLeftAndRightAreas());
			else
				PopupSystem.Instance.OnAllPopupsClosed += GlimpseLeftRightAfterPopupClose;
		}
	}

	private void GlimpseLeftRightAfterPopupClose()
	{
		// Unsubscribes first so this handler runs only once.
		PopupSystem.Instance.OnAllPopupsClosed -= GlimpseLeftRightAfterPopupClose;
		StartCoroutine(GlimpseToLeftAndRightAreas(0.5f));
	}

	private IEnumerator GlimpseToLeftAndRightAreas( float initDelay = 0 )
	{
		if ( initDelay > 0 )
			yield return new WaitForSeconds(initDelay);

		Area currentArea = (Area)currentAreaIndex;

		float startX = _movementLayer.localPosition.x;
		float startY = _movementLayer.localPosition.x;

		// UI and swiping stay locked for the whole sequence.
		_mainMenuUI.SetUIEnabled(false);
		_scrollingInProgress = true;
		EnableSwipingScroll(false);

		// Timeline: the layer moves 50 left over 1s, showing the right area, whose title appears
		// at 0.5s; from 1.0s it swings to +50 over 2s, with the current title at 1.7s and the left
		// one at 2.4s; from 3.0s it returns to startX over 1s, the current title is back at 3.5s
		// and input unlocks at 4.0s.
		_movementLayer.DOLocalMoveX(startX - 50, 1).SetEase(Ease.InOutCubic);
		yield return new WaitForSeconds(0.5f);
		_mainMenuUI.UpdateLocationTitle(LocalizationModel.GetStringFor(right.ToString()), right);

		yield return new WaitForSeconds(0.5f);
		_movementLayer.DOLocalMoveX(startX + 50, 2).SetEase(Ease.InOutCubic);
		yield return new WaitForSeconds(0.7f);
		_mainMenuUI.UpdateLocationTitle(LocalizationModel.GetStringFor(currentArea.ToString()), currentArea);

		yield return new WaitForSeconds(0.7f);
		_mainMenuUI.UpdateLocationTitle(LocalizationModel.GetStringFor(left.ToString()), left);

		yield return new WaitForSeconds(0.6f);
		_movementLayer.DOLocalMoveX(startX, 1f).SetEase(Ease.InOutCubic);
		yield return new WaitForSeconds(0.5f);
		_mainMenuUI.UpdateLocationTitle(LocalizationModel.GetStringFor(currentArea.ToString()), currentArea);

		yield return new WaitForSeconds(0.5f);
		_mainMenuUI.SetUIEnabled(true);
		_scrollingInProgress = false;
		EnableSwipingScroll(true);
	}

	private void OnAdultTutorialClosed()
	{
		_showAdultTutorial = false;

		// Neighbours were not loaded on the tutorial path, so they load now, before the animal
		// menu is built.
		CreateBorderAreas();

		UsersModel.SetAdultTutorialComplete();
		dispatcher.Dispatch(AreaMenuEvents.SaveUserData);

		// This path does not go through OnMainMenuCreated; the sound tutorial starts straight from
		// its callback.
		CreateMainMenuWithAnimals(OnAfterAdulTutorialAndMenuInitialization);
	}

	private void OnAfterAdulTutorialAndMenuInitialization()
	{
		StartMainMenuSoundTutorial();
	}

	private void StartMainMenuSoundTutorial()
	{
		// With a popup open, the tutorial waits for all popups to close and then starts after
		// 0.5s.
		if ( !PopupSystem.Instance.IsAnyPopupNow() )
			StartCoroutine(StartMainMenuSoundTutorialCoroutine());
		else
			PopupSystem.Instance.OnAllPopupsClosed += StartMainMenuSoundTutorialAfterClosePopups;
	}

	private void StartMainMenuSoundTutorialAfterClosePopups()
	{
		PopupSystem.Instance.OnAllPopupsClosed -= StartMainMenuSoundTutorialAfterClosePopups;
		StartCoroutine(StartMainMenuSoundTutorialCoroutine(0.5f));
	}

	private IEnumerator StartMainMenuSoundTutorialCoroutine( float initDelay = 0 )
	{
		if ( initDelay > 0 )
			yield return new WaitForSeconds(initDelay);

		// Captured before playing, so the unlock at the end happens only when the tutorial was
		// incomplete on entry; if it was already complete, taps are allowed at once.
		bool wasTutorCompleted = UsersModel.IsMainMenuTutorialComplete();
		canClickOnLocation = wasTutorCompleted;
		UsersModel.WasMenuTutorialHeard = true;

		// Each wait uses the length returned for the clip.
		float length = SoundService.PlayLocalizedSound("Tutorial/sfx_tutorial1");
		yield return new WaitForSeconds(length);

		// The second clip, the completion save and the hand timer happen only on the first run.
		if ( !UsersModel.IsMainMenuTutorialComplete() )
		{
			length = SoundService.PlayLocalizedSound("Tutorial/sfx_tutorial2");
			yield return new WaitForSeconds(length);

			UsersModel.SetMainMenuTutorialComplete();
			dispatcher.Dispatch(AreaMenuEvents.SaveUserData);

			_mainMenuUI.StartHandTimer();
		}

		if ( !wasTutorCompleted )
		{
			ProfilerUtils.Log("MainMenuTutor finished");
			canClickOnLocation = true;
			_mainMenuUI.SetUIEnabled(true);
		}
	}

	private void CreateTransition( AreaTransition transitionName, Vector3 position )
	{
		// Scaled and placed only on first creation; CreateAreas repositions it afterwards.
		if ( !_transitions.ContainsKey(transitionName) )
		{
			BaseTransitionView transition = AreaCacherUtil.GetOrCreateTransition(transitionName);
			transition.Init(transitionName);
			transition.ScaleTransitionForMenu();

			transition.transform.SetParent(_transitionsAnchor);
			transition.transform.localPosition = position;

			_transitions.Add(transitionName, transition);
		}
	}

	private Vector3 GetNextAreaPosition( int direction )
	{
		// x = 61 * (currentPosition + 1) * direction, e.g. 61 and -61 at currentPosition 0.
		return new Vector3(( AreaWidth + TransitionWidth ) * ( currentPosition + 1 ) * direction, 0, 0);
	}

	private Vector3 GetNextTransitionPosition( int direction )
	{
		// Offset 30.5 from the current slot, mirrored for direction -1: at currentPosition 0 this
		// gives 30.5 and -30.5.
		float xpos = ( TransitionWidth - 1.5f ) + ( AreaWidth + TransitionWidth ) * currentPosition;

		return new Vector3(xpos * direction, 0, -1);
	}

	#endregion

	#region Menu Form 3D Area

	private void OnAreaClicked( object data )
	{
		if ( _scrollingInProgress || !canClickOnLocation || PopupSystem.Instance.IsAnyPopupNow() )
			return;

		// A locked area opens the offer popup instead, and its close handler retries this method.
		if ( Config.IsAreaLocked((Area)currentAreaIndex) )
		{
			OfferNotificationView.ShowPopup(OnOfferPopupClosed);
			return;
		}

		_mainMenuUI.SetUIEnabled(false);
		canClickOnLocation = false;
		EnableSwipingScroll(false);

		Area currentArea = (Area)currentAreaIndex;

		// Every other cached area is reset and hidden, leaving only the chosen one for the zoom.
		foreach ( var item in _areas )
			if ( item.Key != currentArea )
			{
				item.Value.ResetArea();
				item.Value.Hide();
			}

		// Every transition except the left one is reset.
		foreach ( var transition in _transitions )
			if ( transition.Key != leftTransition )
				transition.Value.Reset();

		StartCoroutine(ShiftAreaAndZoomCamera(currentArea));
	}

	private void OnOfferPopupClosed( object result )
	{
		UpdateUI();
		// After 0.1s OnAreaClicked runs every check again, so the area opens only if it is no
		// longer locked.
		StartCoroutine(EnterOnArea((bool)result));
	}

	private IEnumerator EnterOnArea( bool result )
	{
		yield return new WaitForSeconds(0.1f);
		OnAreaClicked(result);
	}

	private IEnumerator ShiftAreaAndZoomCamera( Area currentArea )
	{
		// Frame waits put the selection, the shift toward the first animal and the zoom on
		// separate frames; OnZoomedToArea is passed as the zoom's callback.
		yield return new WaitForEndOfFrame();

		_areas[currentArea].OnAreaSelected();

		yield return new WaitForSeconds(0.1f);
		_areas[currentArea].ShiftAreaForFirstAnimal(true);

		yield return new WaitForEndOfFrame();

		CameraService.ZoomCameraTo(ViewValues.CameraZoomSize, 1, 0, OnZoomedToArea);
	}

	#endregion

	#region Helpers

	public static Area[] GetLeftRightAreasID( int areaIndex )
	{
		// Neighbours are index ±1, except that index 0's left is Area.Ice and index 7's right is
		// Area.Jungle; returns [left, right].
		Area left = areaIndex != 0 ? (Area)( areaIndex - 1 ) : Area.Ice;
		Area right = areaIndex != 7 ? (Area)( areaIndex + 1 ) : Area.Jungle;

		return new Area[] { left, right };
	}

	public static AreaTransition[] GetLeftRightTransitionsID( int areaIndex )
	{
		int rightTransitionIndex = areaIndex;
		int leftTransitionIndex = areaIndex;

		// The right transition shares the area's index and the left one is index - 1, wrapping 0
		// to 7: area 3 gives [3, 2], area 0 gives [0, 7], returned as [right, left].
		leftTransitionIndex = ( areaIndex == 0 ) ? 7 : ( areaIndex - 1 );

		return new AreaTransition[] { (AreaTransition)rightTransitionIndex, (AreaTransition)leftTransitionIndex };
	}

	private void OnZoomedToArea()
	{
		_mainMenuUI.HideUIButtons();
		_mainMenuUI.OnEnteredToArea();

		// Views are detached and the right one hidden before the area manager takes over;
		// DestroyManager comes last because it clears the dictionaries used here.
		RemoveAreasFromParent();
		DestroyAreaFromRight();
		Velterel.View.MainView.Instance().CreateAreaManager(new OpenAreaNew((Area)currentAreaIndex, true, -1, false));

		DestroyManager();
	}

	private void RemoveAreasFromParent()
	{
		foreach ( var item in _areas )  /// remove from parent, but not destroy!
			item.Value.transform.SetParent(null);

		foreach ( var transition in _transitions )  /// remove from parent, but not destroy!
			transition.Value.transform.SetParent(null);
	}

	private void DestroyManager()
	{
		_mainMenuUI = null;

		// Both callers detach the views first, so Destroy(gameObject) below does not destroy them
		// along with this object.
		_areas.Clear();
		_transitions.Clear();

		Destroy(gameObject);

		Resources.UnloadUnusedAssets();
	}

	private void DestroyAreaFromRight()
	{
		_areas[right].ResetArea();
		_areas[right].Hide();
	}

	private void OnScrollingComplete()
	{
		// The title updates at once; the new neighbours are built in the coroutine.
		UpdateUI();
		StartCoroutine(CreateAreasAfterScrolling());
	}

	private void UpdateUI()
	{
		_mainMenuUI.UpdateLocationTitle(LocalizationModel.GetStringFor( ( (Area)currentAreaIndex ).ToString()), (Area)currentAreaIndex);
	}

	private IEnumerator CreateAreasAfterScrolling()
	{
		SoundService.StopSoundEffectByID(0, true);

		yield return new WaitForSeconds(0.1f);
		CreateAreas(currentAreaIndex);

		// Scrolling stays blocked 0.3s after the rebuild and swiping 0.2s longer; the drag flags
		// are cleared last, together with the scroller's.
		yield return new WaitForSeconds(0.3f);
		_scrollingInProgress = false;

		yield return new WaitForSeconds(0.2f);
		EnableSwipingScroll(true);
		_mainMenuScroller.ResetDraggingFlag();
		_dragStarted = false;
		_touchStarted = false;

		ProfilerUtils.Log("EnableSwipingScroll");
	}

	private void OnLeftArrowClicked()
	{
		if ( _scrollingInProgress )
			return;

		_scrollingInProgress = true;
		EnableSwipingScroll(false);

		canClickOnLocation = false;
		_mainMenuUI.SetUIEnabled(false);
		// Loads the left transition and the area layers first and scrolls only in their callback;
		// input stays locked until OnMainMenuCreated runs after the rebuild.
		_transitions[leftTransition].LoadMeshes(false);

		_areas[left].LoadMainMenuLayers(() => { ScrollMainMenu(-1); }, true);
	}

	private void OnRightArrowClicked()
	{
		if ( _scrollingInProgress )
			return;

		_scrollingInProgress = true;
		EnableSwipingScroll(false);

		canClickOnLocation = false;
		_mainMenuUI.SetUIEnabled(false);
		// Same steps as OnLeftArrowClicked, toward +1.
		_transitions[rightTransition].LoadMeshes(false);

		_areas[right].LoadMainMenuLayers(() => { ScrollMainMenu(+1); }, true);
	}

	private void ScrollMainMenu( int direction )
	{
		previousPosition = currentPosition;
		currentPosition += direction;
		currentAreaIndex = GetNewIndexIfScroll(direction);

		// The new current area was a neighbour already placed at 61 * currentPosition, so moving
		// the layer to minus its x centres it; e.g. going from currentPosition 0 to 1 moves the
		// layer to -61 over 0.5s.
		Vector3 area3DPos = _areas[(Area)currentAreaIndex].transform.localPosition;
		float posX = area3DPos.x * ( -1 );

		_movementLayer.DOLocalMoveX(posX, ScrollTime).SetEase(Ease.Linear);
		// OnScrollingComplete is timed to the tween's duration rather than hooked to its
		// completion.
		DelayCallManager.Instance.DelayMethodCall(OnScrollingComplete, ScrollTime);
	}

	private int GetNewIndexIfScroll( int direction )
	{
		int val = currentAreaIndex + direction;
		// C# % keeps the dividend's sign: 7 + 1 gives 0, but 0 - 1 gives -1, which the branch
		// turns into 8 - 1 = 7.
		val = val % AreasCount;

		if ( val < 0 )
			val = AreasCount - Mathf.Abs(val);

		return val;
	}

	private void PlayAreaTitleVO()
	{
		if ( !UsersModel.IsAdultTutorialComplete() || !UsersModel.WasMenuTutorialHeard || PopupSystem.Instance.IsAnyPopupNow() )
			return;

		// The clip path is built from the enum name as "<Area>/sfx_<Area>".
		SoundService.PlayLocalizedSound(( (Area)currentAreaIndex ) + "/sfx_" + ( (Area)currentAreaIndex ));
	}

	#endregion

	#region EnableScrolling

	private void EnableSwipingScroll( bool active )
	{
		_mainMenuScroller.SetScrollEnabled(active);
	}

	public override void HandleAndroidBackButtonPressed()
	{
		ProfilerUtils.Log("MainMenuManager.HandleAndroidBackButtonPressed - " + PopupSystem.Instance.IsAnyPopupNow());

		// Back is ignored while a popup is open; otherwise WantCloseGame is dispatched after 0.1s
		// and the mediator forwards it.
		if ( !PopupSystem.Instance.IsAnyPopupNow() )
		{
			ProfilerUtils.Log("StartCoroutine.WaitTryCloseGame");
			StartCoroutine(WaitTryCloseGame(0.1f));
		}
	}

	private IEnumerator WaitTryCloseGame( float delay )
	{
		yield return new WaitForSeconds(delay);
		ProfilerUtils.Log("WaitTryCloseGame");

		dispatcher.Dispatch(ScreensEvent.WantCloseGame);
	}

	#endregion

	#region Update Collider based on screen ratio

	private void SetColliderSize()
	{
		// Each collider is added to this GameObject only once; later calls keep the existing
		// sizes.
		if ( _scrollingCollider == null )
		{
			_scrollingCollider = gameObject.AddComponent<BoxCollider2D>();
			_scrollingCollider.offset = new Vector2(0, 0);
			_scrollingCollider.size = new Vector2(28, 16);
		}

		// Layout: top offset, top size, center offset, center size.
		Vector2[] positions = GetColliderSizes();

		if ( _colliderTop == null )
		{
			_colliderTop = gameObject.AddComponent<BoxCollider2D>();
			_colliderTop.offset = positions[0];
			_colliderTop.size = positions[1];
		}

		if ( _colliderCenter == null )
		{
			_colliderCenter = gameObject.AddComponent<BoxCollider2D>();
			_colliderCenter.offset = positions[2];
			_colliderCenter.size = positions[3];
		}
	}

	private Vector2[] GetColliderSizes()
	{
		int width = Screen.width;
		int height = Screen.height;
		float currentAspect = (float)width / (float)height;

		// Aspect rounded to two decimals: 1920x1080 gives 1.78, the widest set; 1440x900 gives
		// 1.6; 2048x1536 gives 1.33 and falls to the narrowest set.
		float aspect = (float)System.Math.Round(currentAspect, 2);

		if ( aspect >= 1.77f )
			return new Vector2[] { new Vector2(0, -1.25f), new Vector2(21.3f, 11.2f), new Vector2(0, 5.55f), new Vector2(20, 2.5f) };
		else if ( aspect == 1.6f ) /// for 16_10 screens
			return new Vector2[] { new Vector2(0, -1.25f), new Vector2(19, 11.2f), new Vector2(0, 5.55f), new Vector2(17.5f, 2.5f) };
		else ///for other screens including iPad( 4_3 aspect )
			return new Vector2[] { new Vector2(0, -1.25f), new Vector2(15.4f, 11.2f), new Vector2(0, 5.55f), new Vector2(14, 2.5f) };
	}

	#endregion

}
