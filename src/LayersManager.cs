/*
 * Drives side-scrolling parallax for five menu layers, five location layers and one animals layer.
 * It also loads each layer's mesh from Resources and can clear those meshes. Every move reads a
 * per-unit offset and per-layer multipliers from _areaView. It computes a target x from each
 * layer's current local position and tweens it with DOTween. Completion is not tied to the tweens:
 * the matching Action is scheduled through DelayCallManager for the same duration. Both layer
 * arrays must hold at least five transforms, in the order of LayersNames, because the loops index
 * them from 0 to 4.
 */
using System;
using System.Collections;
using DG.Tweening;
using Velterel.Model;
using Velterel.Constants;
using UnityEngine;


public class LayersManager : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Resource names of the layer meshes; a layer's position in LayersNames is also its index in
    /// both layer arrays and in LayersSpeedMultiplier.
    /// </summary>
    public static readonly string LAYER_SKY = "LayerSkyNew";
    public static readonly string LAYER_FAR = "LayerFarNew";
    public static readonly string LAYER_BACK = "LayerBackNew";
    public static readonly string LAYER_MIDDLE = "LayerMiddleNew";
    public static readonly string LAYER_FRONT = "LayerFrontNew";

    /// <summary>
    /// These are passed to DelayCallManager after a move's duration, so they fire on a timer rather
    /// than from tween completion; a subscriber can run while a layer is still settling if a tween
    /// was restarted.
    /// </summary>
    public System.Action OnScrolledToNewAnimal;            // When Layers already scrolled to new direction.
    public System.Action OnScrolledToFairFinished;          // When Layers and animals reach fair location.
    public System.Action OnScrolledToPrevLocation;          // When Layers and animals reach previous location.
    public System.Action OnScrolledToNextLocation;          // When Layers and animals reach next location.

    private static string[] LayersNames = new string[] {
        LAYER_SKY,
	    LAYER_FAR,
        LAYER_BACK,
        LAYER_MIDDLE,
        LAYER_FRONT
    };

    /// <summary>
    /// Each entry needs a MeshFilter, because loading and clearing call
    /// GetComponent&lt;MeshFilter&gt;() and use the result without a check.
    /// </summary>
    [SerializeField]
    private Transform[] _menuLayers;
    [SerializeField]
    private Transform[] _locationLayers;
    [SerializeField]
    private Transform _animalsLayer;
    [SerializeField]
    private BaseAreaViewNew _areaView;

    private int _onScrolledCounter;
    /// <summary>
    /// Passed to DOTween as a duration in seconds, so a larger value makes scrolling slower.
    /// </summary>
    private float LayersSpeed = 0.5f;
    private float MoveToFairSpeed = 0.5f;
    private Action _onLayersScrolledCallback;
    #endregion

    public void LoadMainMenuLayers(Area areaId, bool loadAsync, System.Action onAllLayersLoaded)
    {
        StartCoroutine(LoadLayersCoroutine(true, areaId, loadAsync, onAllLayersLoaded));
    }

    public void LoadLocationLayers(Area areaId, bool loadAsync, System.Action onAllLayersLoaded)
    {
        StartCoroutine(LoadLayersCoroutine(false, areaId, loadAsync, onAllLayersLoaded));
    }

    /// <summary>
    /// Builds the folder from the area value's string form, e.g. "Meshes/Menu/" + area +
    /// "/LayerSkyNew" for the menu sky layer. With loadAsync false nothing yields, so
    /// StartCoroutine runs the loop and the callback before returning. With loadAsync true, the
    /// loads are spread over frames: one wait before the loop, one after each real load, and one
    /// before the callback.
    /// </summary>
    private IEnumerator LoadLayersCoroutine(bool isMenuLayers, Area areaId, bool loadAsync, System.Action onAllLayersLoaded)
    {
        string path = null;
        Mesh mesh = null;
        MeshFilter meshFilter = null;
        Transform[] layersObjects = null;

        if (isMenuLayers)
        {
            path = "Meshes/Menu/" + areaId + "/";
            layersObjects = _menuLayers;
        }
        else
        {
            path = "Meshes/" + areaId + "Location/Area/Layers/";
            layersObjects = _locationLayers;
        }

        if (loadAsync)
            yield return new WaitForEndOfFrame();

        for (int i = 0; i < LayersNames.Length; i++)
        {
            meshFilter = layersObjects[i].gameObject.GetComponent<MeshFilter>();
            // An empty mesh means "not loaded yet"; layers that already have vertices are skipped,
            // so repeated calls do not reload them.
            if (meshFilter.mesh.vertexCount == 0)
            {
                mesh = Resources.Load<Mesh>(path + LayersNames[i]);
                // If the asset is not found, the filter keeps its current empty mesh and the loop
                // goes on.
                if (mesh != null)
                {
                    meshFilter.mesh = mesh;
                }
                // The wait sits inside the branch, so layers that are already loaded cost no
                // frame.
                if (loadAsync)
                    yield return new WaitForEndOfFrame();
            }
        }
        if (loadAsync)
            yield return new WaitForEndOfFrame();

        if (onAllLayersLoaded != null)
            onAllLayersLoaded();
    }

    /// <summary>
    /// Drops the mesh reference on every menu layer's MeshFilter; for the empty-mesh check in
    /// loading to see this layer as unloaded, the emptied filter must report zero vertices.
    /// </summary>
    public void DestroyMainMenuLayers()
    {
        MeshFilter meshFilter = null;
        for (int i = 0; i < _menuLayers.Length; i++)
        {
            meshFilter = _menuLayers[i].gameObject.GetComponent<MeshFilter>();
            meshFilter.mesh = null;
        }
    }

    public void DestroyLocationLayers()
    {
        MeshFilter meshFilter = null;
        for (int i = 0; i < _locationLayers.Length; i++)
        {
            meshFilter = _locationLayers[i].gameObject.GetComponent<MeshFilter>();
            meshFilter.mesh = null;
        }
    }

    /// <summary>
    /// DOKill(false) stops running tweens without jumping them to their end. Without it, an active
    /// tween would keep writing x after the reset to zero.
    /// </summary>
    public void ResetLayersPositions()
    {
        for (int i = 0; i < _menuLayers.Length; i++)
        {
            _menuLayers[i].DOKill(false);
            _menuLayers[i].localPosition = Vector3.zero;
        }

        for (int i = 0; i < _locationLayers.Length; i++)
        {
            _locationLayers[i].DOKill(false);
            _locationLayers[i].localPosition = Vector3.zero;
        }
        _animalsLayer.DOKill(false);
        _animalsLayer.localPosition = Vector3.zero;
    }


    #region Public methods

    /// <summary>
    /// Direction -1 makes GetNewPosition add the offset; for example, an offset of 10 and a
    /// multiplier of 0.5 move a layer at x=0 to x=5.
    /// </summary>
    public void MoveLeft()
    {
        MoveAllLayers(-1);
    }

    public void MoveRight()
    {
        MoveAllLayers(1);
    }

    /// <summary>
    /// Shifts everything by minus the fair offset; MoveLeftFromFair shifts by plus the same amount,
    /// so each one undoes the other.
    /// </summary>
    public void MoveRightToFair()
    {
        MoveLayersToOrFromFair(-1, OnScrolledToFairFinished);
    }

    public void MoveLeftFromFair()
    {
        MoveLayersToOrFromFair(1, OnScrolledToNewAnimal);
    }

    public void MoveToPrevLocation()
    {
        MoveLayersOnSpecificValue(_areaView.GetPrevLocationMoveValue(), OnScrolledToPrevLocation);
    }

    /// <summary>
    /// This is relative to the current positions: with animalPosition 3, layers move three sections
    /// on from wherever they are. With useTween false, it starts zero-length tweens.
    /// </summary>
    public void ScrollToAnimal(int animalPosition, bool useTween)
    {
        MoveAllLayers(1, animalPosition, useTween);
    }

    /// <summary>
    /// Sets absolute x for the far and back layers only. For value 10, the far layer goes to 2 and
    /// the back layer to 3, so the nearer layer shifts more. Running tweens on these layers are not
    /// killed here.
    /// </summary>
    public void ShiftMainMenuLayers(float value)
    {
        _menuLayers[1].localPosition = new Vector3(value * 0.2f, 0, 0);
        _menuLayers[2].localPosition = new Vector3(value * 0.3f, 0, 0);
    }

    /// <summary>
    /// A time of zero or less snaps to zero at once; otherwise only x eases to zero with OutExpo.
    /// </summary>
    public void SetLayersToDefaultPosition(float time)
    {
        if (time <= 0f)
        {
            _menuLayers[1].localPosition = Vector3.zero;
            _menuLayers[2].localPosition = Vector3.zero;
        }
        else
        {
            _menuLayers[1].DOLocalMoveX(0, time).SetEase(Ease.OutExpo);
            _menuLayers[2].DOLocalMoveX(0, time).SetEase(Ease.OutExpo);
        }
    }

    /// <summary>
    /// Target x is current x minus (offset × multiplier × count) minus the fair offset. For x=0,
    /// offset 10, multiplier 0.5, count 2 and fair offset 3, the target is -13. onScrolled runs
    /// right away, before the tweens end; OnScrolledToFairFinished runs after tweenTime.
    /// </summary>
    public void ScrollToFair(int animalsCountToSkip, bool useTween, System.Action onScrolled = null)
    {
        _onScrolledCounter = 0;
        float tweenTime = useTween ? MoveToFairSpeed : 0;
        for (int i = 0; i <= 4; i++)
        {
            MoveLayerByTween(_menuLayers[i], GetFairPosition(_menuLayers[i], _areaView.LayersSpeedMultiplier[i], animalsCountToSkip), tweenTime, null, Ease.Linear);
            MoveLayerByTween(_locationLayers[i], GetFairPosition(_locationLayers[i], _areaView.LayersSpeedMultiplier[i], animalsCountToSkip), tweenTime, null, Ease.Linear);
        }
        MoveLayerByTween(_animalsLayer, GetFairPosition(_animalsLayer, _areaView.LayersSpeedMultiplier[3], animalsCountToSkip), tweenTime, null, Ease.Linear);

        if (onScrolled != null)
            onScrolled();
        DelayCallManager.Instance.DelayMethodCall(OnScrolledToFairFinished, tweenTime);
    }

    public void MoveToNextLocationFromFair()
    {
        MoveLayersOnSpecificValue(_areaView.GetNextLocationOffset(), OnScrolledToNextLocation);
    }
#endregion

    #region Private methods
    /// <summary>
    /// Targets come from each layer's localPosition at call time. A second call during a tween
    /// therefore starts from the mid-tween position, and the new tween replaces the old move.
    /// </summary>
    protected void MoveAllLayers(int direction, int scrollSectionsCount = 1, bool useTween = true)
    {
        _onScrolledCounter = 0;
        float tweenTime = useTween ? LayersSpeed : 0;
        for (int i = 0; i <= 4; i++)
        {
            MoveLayerByTween(_menuLayers[i], GetNewPosition(_menuLayers[i], direction, _areaView.LayersSpeedMultiplier[i], scrollSectionsCount), tweenTime, null, Ease.Linear);
            MoveLayerByTween(_locationLayers[i], GetNewPosition(_locationLayers[i], direction, _areaView.LayersSpeedMultiplier[i], scrollSectionsCount), tweenTime, null, Ease.Linear);
        }
        MoveLayerByTween(_animalsLayer, GetNewPosition(_animalsLayer, direction,
            _areaView.LayersSpeedMultiplier[3], scrollSectionsCount), tweenTime, null, Ease.Linear);

        DelayCallManager.Instance.DelayMethodCall(OnScrolledToNewAnimal, tweenTime);
    }

    /// <summary>
    /// Null entries are skipped, so a missing layer does not stop the others from moving.
    /// </summary>
    private void MoveLayerByTween(Transform layer, float endPosition, float duration, TweenCallback onFinish = null, Ease ease = Ease.Linear)
    {
        if (layer != null)
        {
            layer.DOLocalMoveX(endPosition, duration).SetEase(ease);
        }
    }
    /// <summary> Gets the local position of the Layer for the new animal. </summary>
    /// <param name="direction">Positive or negative value, shows scroll direction.</param>
    private float GetNewPosition(Transform transform, int direction, float speedMultiplier = 1f, int scrollSectionsCount = 1)
    {
        // Example: an offset of 10, a multiplier of 0.5 and 2 sections give 10; with direction 1,
        // a layer at x=4 returns -6.
        float xOffset = _areaView.GetXOffset() * speedMultiplier * scrollSectionsCount;
        xOffset *= direction;
        return transform.localPosition.x - xOffset;
    }

    private float GetFairPosition(Transform layerTransform, float speedMultiplier, int animalsCountToScroll)
    {
        float xOffset = _areaView.GetXOffset() * speedMultiplier * animalsCountToScroll;
        return layerTransform.localPosition.x - xOffset - _areaView.GetFairOffset();
    }

    private void MoveLayersToOrFromFair(int direction, Action onLayersScrolled)
    {
        MoveLayersOnSpecificValue(_areaView.GetFairOffset() * direction, onLayersScrolled);
    }

    /// <summary>
    /// Adds moveValue to every layer's current x over LayersSpeed and schedules onMoved for the
    /// same delay; all layers use the same value, with no parallax multiplier.
    /// </summary>
    private void MoveLayersOnSpecificValue(float moveValue, Action onMoved)
    {
        _onScrolledCounter = 0;
        for (int i = 0; i <= 4; i++)
        {
            MoveLayerByTween(_menuLayers[i], _menuLayers[i].localPosition.x + moveValue, LayersSpeed, null, Ease.Linear);
            MoveLayerByTween(_locationLayers[i], _locationLayers[i].localPosition.x + moveValue, LayersSpeed, null, Ease.Linear);
        }
        MoveLayerByTween(_animalsLayer, _animalsLayer.localPosition.x + moveValue, LayersSpeed, null, Ease.Linear);

        DelayCallManager.Instance.DelayMethodCall(onMoved, LayersSpeed);
    }
    #endregion
}
