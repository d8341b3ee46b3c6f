/*
 * Builds, animates and tears down the bone-animated animals of one area, keyed by slot index, with
 * slot 0 as the main animal that replaces a static placeholder object. Each slot is built on
 * demand from the area view's per-index name, collider, scale and position arrays. Each slot is
 * tracked in two parallel dictionaries, one for the armature and one for its added BaseAnimalItem
 * component, which are filled and emptied together. Callers create the main animal first, then the
 * neighbours of the current slot, and switch focus with SetAnimalActive. Clicks on any animal are
 * forwarded to OnAnimalClickedCallback, and Init should run before creation so idle sound paths
 * contain the right area.
 */
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Velterel.Constants;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Idle settings handed to each BaseAnimalItem: a sound path, three loop flags and the idle indexes
/// to play between actions.
/// </summary>
public class AnimalIdleAnimation
{
    public AnimalIdleAnimation (string _idleSoundPath, int[] _idleIndexesToPlayBetweenActions = null)
    {
        // Three loop flags are set to true for every animal; the constructor takes no way to
        // change them.
        LoopIdles = new bool[] {true, true, true};
        IdleSoundPath = _idleSoundPath;
        // Left as given, so it may be null (the default, as used for HomeCat) or an empty array
        // (as for FarmChick).
        IdleIndexesToPlay = _idleIndexesToPlayBetweenActions;
    }

    public bool[] LoopIdles { get; private set; }
    public int[] IdleIndexesToPlay { get; private set; }
    public string IdleSoundPath { get; private set; }
}

public class BaseAreaAnimals : MonoBehaviour
{
    /// <summary>
    /// Upper bound on slot indexes; CreateAnimalsAroundCoroutine creates a right-hand neighbour
    /// only for slots below 9.
    /// </summary>
    public static readonly int AnimalsCountInArea = 10; //animals + main

    [SerializeField] private GameObject _mainAnimalDummy;
    [SerializeField] private Transform _animalsAnchor;
    [SerializeField] private BaseAreaViewNew _areaView;

    public System.Action<int, bool> OnAnimalClickedCallback;

    /// <summary>
    /// Armatures by slot index; presence of a key is the test for whether a slot exists, used by
    /// nearly every method below.
    /// </summary>
    private Dictionary<int, Armature> _createdAnimals = new Dictionary<int, Armature>();
    /// <summary>
    /// BaseAnimalItem components by slot index, added and removed alongside the armature entry of
    /// the same key.
    /// </summary>
    private Dictionary<int, BaseAnimalItem> _animals = new Dictionary<int, BaseAnimalItem>();
    /// <summary>
    /// Read only by AnimalIdleSoundPath, so it must be set by Init before any animal is created.
    /// </summary>
    private Area _currentAreaID;

    /// <summary>
    /// Init common logic
    /// </summary>
    public void Init (Area area)
    {
        _currentAreaID = area;
    }

    public void CreateMainAnimal (System.Action onMainAnimalCreated, bool inNextFrame = true)
    {
        // The callback runs at once only when the main animal exists and a callback is given; with
        // a null callback the else branch runs, but CreateMainAnimalLogic re-checks the key, so no
        // second main animal is built.
        if (_createdAnimals.ContainsKey(0) && onMainAnimalCreated != null)
        {
            onMainAnimalCreated();
        }
        else
        {
            if (inNextFrame)
            {
                StartCoroutine(CreateMainAnimalCoroutine(onMainAnimalCreated));
            }
            else
            {
                CreateMainAnimalLogic(onMainAnimalCreated);
            }
        }
    }

    IEnumerator CreateMainAnimalCoroutine(System.Action onMainAnimalCreated)
    {
        // Waits for the end of two frames before building the armature.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        CreateMainAnimalLogic(onMainAnimalCreated);
    }

    void CreateMainAnimalLogic(System.Action onMainAnimalCreated)
    {
        if (!_createdAnimals.ContainsKey(0))
        {
            CreateLocationAnimal(0);
            PlayIdleAnimation(0);

            // The placeholder is hidden only when the real main animal was just built here.
            _mainAnimalDummy.SetActive(false);
        }

        if (onMainAnimalCreated != null)
        {
            onMainAnimalCreated();
        }
    }


    public void PlayMainAnimalIdleAnimation ()
    {
        PlayIdleAnimation(0);
    }

    public void StopMainAnimalAnimation ()
    {
        StopAnimalAnimation(0);
    }

    public void DestroyMainAnimal ()
    {
        // Rewinds to the first Idle frame and stops before the armature is unregistered from the
        // clock and its GameObject destroyed.
        StopMainAnimalAnimation();

        if (_createdAnimals.ContainsKey(0))
        {
            WorldClock.Clock.Remove(_createdAnimals[0]);
            _createdAnimals[0].Animation.Stop();
            Destroy(_createdAnimals[0].Display.UnityTransform.gameObject);

            _animals[0].Clear();
            // Both dictionary entries for slot 0 are removed so WasAnimalCreated and
            // CreateMainAnimal treat the slot as empty again.
            _animals.Remove(0);

            _createdAnimals.Remove(0);
        }
    }

    public void RemoveAnimals ()
    {
        // Each armature is unregistered from WorldClock before its GameObject is destroyed; the
        // dictionaries are only cleared after both loops, since a dictionary cannot be changed
        // while it is being enumerated.
        foreach (var createdAnimal in _createdAnimals)
        {
            WorldClock.Clock.Remove(createdAnimal.Value);
            createdAnimal.Value.Animation.Stop();
            Destroy(createdAnimal.Value.Display.UnityTransform.gameObject);
        }

        foreach (var animal in _animals)
        {
            animal.Value.Clear();
        }

        _createdAnimals.Clear();
        _animals.Clear();
    }

    public void ShowMainAnimalDummy(bool flag = true)
    {
        _mainAnimalDummy.SetActive(flag);
    }

    public void SaveMainAnimalDummy (Area areaID)
    {
    }

    /// <summary>
    /// Does nothing if the slot was never created.
    /// </summary>
    public void SetAnimalActive (int animalIndex)
    {
        if (!_animals.ContainsKey(animalIndex))
        {
            return;
        }

        PlayIdleAnimation(animalIndex);
        _animals[animalIndex].CanPlayAnim(true);

        // Neighbours at index minus and plus one are rewound and frozen; StopAnimalAnimation
        // ignores missing keys, so slot -1 or a slot past the end is a no-op.
        StopAnimalAnimation(animalIndex - 1);
        StopAnimalAnimation(animalIndex + 1);
    }

    public Transform GetAnimalForHint (int animalIndex)
    {
        // Indexes the dictionary directly, so it throws KeyNotFoundException if the slot has not
        // been created.
        return _createdAnimals[animalIndex].Display.UnityTransform;
    }

    public void EmulateAnimalClick (int animalIndex)
    {
        _animals[animalIndex].EmulateAnimalClick();
    }

    /// <summary>
    /// Builds the left and right neighbours of the given slot, one per frame, then calls
    /// onAnimalsCreated.
    /// </summary>
    public void CreateAnimalsAround (int currentAnimalIndex, System.Action onAnimalsCreated)
    {
        StartCoroutine(CreateAnimalsAroundCoroutine(currentAnimalIndex, onAnimalsCreated));
    }

    public void MakeAnimalClickable (int animalIndex, bool canClick)
    {
        // Like GetAnimalForHint, this throws KeyNotFoundException for a slot that was never
        // created.
        _animals[animalIndex].CanPlayAnim(canClick);
    }
    
    public void ResetAnimalAnimationData(int animalIndex)
    {
        if (_animals.ContainsKey(animalIndex))
        {
            _animals[animalIndex].ResetAnimation();
        }
    }

    public void ShowTapHintOnMainAnimal ()
    {
        // Reads slot 0 directly, so the main animal must exist before this is called.
        SimpleTutorialUtil.ShowHintForActiveAnimal(_animals[0].transform, 0.6f, 1.0f, false, true);
    }

    IEnumerator CreateAnimalsAroundCoroutine (int animalIndex, System.Action onAnimalsCreated)
    {
        // Example: slot 0 gets only slot 1 built, slot 9 gets only slot 8, and slot 4 gets 3 then
        // 4+1=5, each followed by a wait for the end of the frame.
        if (animalIndex > 0)
        {
            CreateLocationAnimal(animalIndex - 1);
            yield return new WaitForEndOfFrame();
        }

        if (animalIndex < AnimalsCountInArea - 1)
        {
            CreateLocationAnimal(animalIndex + 1);
            yield return new WaitForEndOfFrame();
        }

        if (onAnimalsCreated != null)
        {
            onAnimalsCreated();
        }
    }

    /// <summary>
    /// Public overload: builds the slot at once, then calls onCreated after a 0.05 second wait.
    /// </summary>
    public void CreateLocationAnimal (int animalIndex, System.Action onCreated)
    {
        StartCoroutine(CreateAnimalCoroutine(animalIndex, onCreated));
    }

    IEnumerator CreateAnimalCoroutine (int animalIndex, System.Action onCreated)
    {
        CreateLocationAnimal(animalIndex);

        yield return new WaitForSeconds(0.05f);

        if (onCreated != null)
        {
            onCreated();
        }
    }

    void CreateLocationAnimal (int animalIndex)
    {
        ProfilerUtils.StartProfile("CreateLocationAnimal");

        // An existing slot is left as it is; the early return also skips StopProfile, so the
        // profile sample opened above is not closed on this path.
        if (WasAnimalCreated(animalIndex))
        {
            return;
        }

        // Slots beyond the view's name list are ignored; the collider, scale and position arrays
        // are read at the same index, so each must be at least as long as AnimalNames.
        if (animalIndex >= _areaView.AnimalNames.Length)
        {
            return;
        }


        string animalName = _areaView.AnimalNames[animalIndex];

        // The armature is loaded from a folder named after the animal under the animals directory.
        Armature animalArmature = ViewUtil.CreateMeshedBoneAnimationSerialized(BoneAnimations.AnimalsDirectory + animalName + "/", animalName, false, "skeleton");
        GameObject animalGo = animalArmature.Display.UnityTransform.gameObject;

        BaseAnimalItem animal = animalGo.AddComponent<BaseAnimalItem>();
        animal.Init(
            animalArmature,
            _areaView.AnimalColliderSize[animalIndex],
            _areaView.AnimalColliderOffset[animalIndex],
            GetIdleAnimationParams(animalName)
            );
        animal.SetAnimalName(animalName);
        // Every animal reports clicks through OnAnimalClicked, which forwards them to this
        // component's public callback.
        animal.OnAnimalClickedCallback = OnAnimalClicked;
        _animals.Add(animalIndex, animal);

        _createdAnimals.Add(animalIndex, animalArmature);

        var tr = animalArmature.Display.UnityTransform;
        // The armature is reparented under the anchor before scale and position are applied, so
        // both are in the anchor's local space.
        tr.SetParent(_animalsAnchor);
        tr.localScale = _areaView.AnimalScales[animalIndex];
        tr.localPosition = _areaView.AnimalPositions[animalIndex];

        // Every new animal starts frozen on the first Idle frame; playback begins only through
        // PlayIdleAnimation.
        animalArmature.GoFirstFrame("Idle");
        animalArmature.Animation.Stop();
        ProfilerUtils.StopProfile("CreateLocationAnimal");
    }

    public bool WasAnimalCreated (int animalIndex)
    {
        if (_createdAnimals.ContainsKey(animalIndex))
        {
            return true;
        }
        return false;
    }

    void PlayIdleAnimation (int animalIndex)
    {
        if (_createdAnimals.ContainsKey(animalIndex))
        {
            // An armature that is already playing is left alone, so repeated calls do not restart
            // its idle.
            if (!_createdAnimals[animalIndex].Animation.IsPlaying)
            {
                _animals[animalIndex].PlayIdleAnimation();
            }
        }
    }

    public void StopAnimalAnimation (int animalIndex)
    {
        if (_createdAnimals.ContainsKey(animalIndex))
        {
            // Rewinds to the first Idle frame before stopping, so a stopped animal always rests in
            // that pose.
            _createdAnimals[animalIndex].GoFirstFrame("Idle");
            _createdAnimals[animalIndex].Animation.Stop();
        }
    }

    void OnAnimalClicked (int animationIndex, bool wasClickEmulated)
    {
        if (OnAnimalClickedCallback != null)
        {
            OnAnimalClickedCallback(animationIndex, wasClickEmulated);
        }
    }

    /// <summary>
    /// Maps each known animal name to its idle indexes; names not listed fall through to null.
    /// </summary>
    AnimalIdleAnimation GetIdleAnimationParams (string animalName)
    {
        switch (animalName)
        {
            case "JungleGorilla":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1, 2 });
            case "FarmChicken":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1, 2 });
            case "FarmSheep":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1, 2 });
            case "FarmChick":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { });
            case "FarmRooster":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0 });
            case "FarmPig":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1 });
            case "HomeDog":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1, 2 }); 
            case "HomeCat":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), null);
            case "HomeRabbit":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0 });
            case "HomeCanary":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1, 2 });
            case "HomeFrog":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1, 2 });
            case "BirdsEagle":
                return new AnimalIdleAnimation(AnimalIdleSoundPath(animalName), new int[] { 0, 1, 2 });
            default:
                return null;
        }
    }

    private string AnimalIdleSoundPath(string animalName)
    {
        // The area is pasted into the format text and also passed as argument 0. Example: with an
        // area that prints as Farm and FarmPig, the result is
        // AnimalsSFX/Farm/sfx_Farm_FarmPig_Idle.
        return string.Format("AnimalsSFX/" + _currentAreaID + "/sfx_{0}_{1}_Idle", _currentAreaID, animalName);
    }
}
