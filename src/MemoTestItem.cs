/*
 * A flip card for the memory game. Init creates the background and animal meshes under the animal
 * object, flattens that object to zero X scale, and routes touch-up to the click callback supplied
 * by the owner. OpenItem and CloseItem flip the card by shrinking one face to zero width and
 * growing the other back to full, then raise OnOpened or OnClosed when both steps finish.
 */
using System;
using Velterel.Constants;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using DG.Tweening;

public class MemoTestItem : MonoBehaviour
{

    [SerializeField]
    private GameObject _closedItem;

    [SerializeField]
    private GameObject _animalObject;

    /// <summary>
    /// Seconds per half flip, so a full open or close takes 0.2 seconds.
    /// </summary>
    private const float duration = 0.1f;

    public Action<MemoTestItem> OnOpened;
    public Action<MemoTestItem> OnClosed;

    private Action<MemoTestItem> _onClick;
    private TouchDispatcher touchDispatcher;

    private string _animal;
    /// <summary>
    /// Stays set for the whole two-step flip; while it is set, OpenItem and CloseItem return early
    /// and CanBeClicked returns false.
    /// </summary>
    private bool _animationInProgess = false;
    private bool _isItemOpened = false;

    public void Init(string animal, string backgroundType, string location, Action<MemoTestItem> onClick, Vector2 position)
    {
        _onClick = onClick;
        _animal = animal;

        var background = ViewUtil.CreateSimpleMesh("AnimalBackground", Velterel.Constants.MeshPathes.Games.MemoTest + backgroundType, _animalObject.transform);
        background.transform.localPosition = new Vector3(-0.04f, -0.03f, 0.1f);
        
        // A zero offset means no correction was given, so a small default offset is used instead.
        if (position == Vector2.zero)
            position = new Vector3(-0.05f, -0.03f, 0);

        var animalMesh = ViewUtil.CreateSimpleMesh("Animal", MeshPathes.Animals.MiniIcons + location + "/" + animal, _animalObject.transform);
        animalMesh.transform.localPosition = position;

        touchDispatcher = gameObject.AddComponent<TouchDispatcher>();
        touchDispatcher.OnTouchUp = OnClick;
        // Zero X scale hides the animal face until OpenItem scales it back to 1.
        _animalObject.transform.localScale = new Vector3(0, 1, 1);
    }

    public void Clear()
    {
        touchDispatcher.OnTouched = null;
        OnOpened = null;
        OnClosed = null;
        _onClick = null;
        _closedItem = null;
        _animalObject = null;
        Destroy(gameObject);
    }
    
    
    public void OnClick(object obj)
    {
        _onClick.Invoke(this);
    }

    public void OpenItem()
    {
        // A request made during a running flip is dropped, not queued.
        if (_animationInProgess)
        {
            return;
        }


        _animationInProgess = true;
        // The closed face must finish shrinking before the animal face grows, and the opened state
        // changes only after both steps.
        ShowOrHide(_closedItem, false, () =>
        {
            ShowOrHide(_animalObject, true, () =>
            {
                _isItemOpened = true;
                _animationInProgess = false;
                OnOpened?.Invoke(this);
            });
        });
    }

    public void CloseItem()
    {
        if (_animationInProgess)
        {
            return;
        }

        _animationInProgess = true;
        ShowOrHide(_animalObject, false, () =>
        {
            ShowOrHide(_closedItem, true, () =>
            {
                _isItemOpened = false;
                _animationInProgess = false;
                OnClosed?.Invoke(this);
            });
        });
    }

    public void CloseWithDelay(float delay = 1.5f)
    {
        // Runs CloseItem through MonoBehaviour.Invoke after delay seconds; if a flip is still
        // running at that moment, the close is skipped.
        Invoke(nameof(CloseItem),delay);
    }

    public string AnimalName
    {
        get { return _animal; }
    }

    public bool CanBeClicked()
    {
        return !_isItemOpened && !_animationInProgess;
    }

    private void ShowOrHide(GameObject item, bool flag, TweenCallback callback)
    {

        var tween = item.transform.DOScaleX(flag ? 1f : 0f, duration);
        tween.SetEase(Ease.Linear);
        if (callback != null)
        {
            tween.OnComplete(callback);
        }
    }
}
