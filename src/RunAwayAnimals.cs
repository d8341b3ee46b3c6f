/*
 * Swaps placeholder dummies for skeletal animal armatures, plays their idle animation, and can
 * make them run off to the right and reset. CreateAnimals records each animal's starting local
 * position once, then a coroutine builds the armatures across frames before hiding the dummies.
 * RunAnimalsAway mirrors the listed animals, tweens each created animal along x, and after the run
 * time destroys the armatures and puts the animals back. CreateAnimals must run before the
 * run-away reset, which reads the saved positions.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

using Velterel.View.Components;

public class RunAwayAnimals : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _animalsDummies;
	[SerializeField]
	private ArmatureContainer[] _runAwayAnimals;
	[SerializeField]
	private List<Transform> _animalsToRotate;
	
	int _runAnimalsCount;
	const float runTime = 1.0f;
	const float runDistance = 19.0f;
	List<Vector3> _animalsInitPositions;

	public void HideDummies()
	{
		for (int i = 0; i < _animalsDummies.Length; i++) 
		{
			_animalsDummies[i].SetActive(false);	
		}
	}
	
	public void CreateAnimals(System.Action onAnimalsCreated)
	{
		// Positions are captured only on the first call, so later calls keep the original layout
		// even if animals have since moved.
		if (_animalsInitPositions == null) 
		{
			_animalsInitPositions = new List<Vector3> ();
			for (int i = 0; i < _runAwayAnimals.Length; i++) 
			{
				_animalsInitPositions.Add (_runAwayAnimals [i].transform.localPosition);
			}
		}

		StartCoroutine (CreateAnimalsInCoroutine(onAnimalsCreated));
	}

	IEnumerator CreateAnimalsInCoroutine(System.Action onAnimalsCreated)
	{
		yield return new WaitForEndOfFrame();
		
		for (int i = 0; i < _runAwayAnimals.Length; i++) 
		{
			if (!_runAwayAnimals [i].WasAnimalCreated ()) 
			{
				// Each missing armature is created and then followed by a one-frame wait, so three
				// uncreated animals take at least three extra frames.
				AnimalsUtil.CreateAnimalAndPlayIdle (_runAwayAnimals [i]);
				yield return new WaitForEndOfFrame();
			}
		}
		
		// Dummies are hidden only after every armature exists, so the scene never shows neither.
		HideDummies();
		
		for (int i = 0; i < _runAwayAnimals.Length; i++) 
		{
			AnimalsUtil.PlayAnimalIdle (_runAwayAnimals[i]);
		}

		yield return new WaitForEndOfFrame();

		// A null callback is allowed and simply skipped.
		if(onAnimalsCreated != null)
		{
			onAnimalsCreated();
		}
	}
	
	public void RunAnimalsAway()
	{
		// Only the first animal is checked; if it was never created, nothing moves and nothing is
		// flipped.
		if (!_runAwayAnimals [0].WasAnimalCreated ()) {
			return;	
		}

		RotateAnimals();

		_runAnimalsCount = 0;
		float animalPosX = 0.0f;
		
		for (int i = 0; i < _runAwayAnimals.Length; i++) 
		{
			if (_runAwayAnimals [i].WasAnimalCreated ()) 
			{
				_runAwayAnimals[i].Animation.GotoAndPlay("Run");
				
				// For example, an animal at local x 2 is tweened to 21 over one second at constant
				// speed.
				animalPosX = _runAwayAnimals[i].transform.localPosition.x + runDistance;

				_runAwayAnimals[i].transform.DOLocalMoveX(animalPosX, runTime).SetEase(Ease.Linear);
			}
		}

		StartCoroutine (OnAnimalsRunAway());
	}

	public void PlayIdleAnimations()
	{
		for (int i=0; i<_runAwayAnimals.Length;i++) 
		{
			AnimalsUtil.PlayAnimalIdle (_runAwayAnimals [i]);
		}
	}

	public void StopAnimations()
	{
		for (int i = 0; i < _runAwayAnimals.Length; i++) {
			AnimalsUtil.StopAndGoToFirstFrame(_runAwayAnimals[i]);
		}
	}

	public void DestroyAnimals()
	{
		StopAnimations ();

		for (int i = 0; i < _runAwayAnimals.Length; i++) 
		{
			_runAwayAnimals [i].DestroyArmature ();
		}
	}

	public void ShowDummies()
	{
		for (int i=0; i<_animalsDummies.Length; i++) 
		{
			_animalsDummies [i].SetActive(true);	
		}
	}

	private IEnumerator OnAnimalsRunAway()
	{
		// Waits exactly as long as the move tween, so the reset happens once the run finishes.
		yield return new WaitForSeconds(runTime);

		ArmatureContainer animalToRunAway;
		for (int i=0; i<_runAwayAnimals.Length; i++) 
		{
			animalToRunAway = _runAwayAnimals[i];
			animalToRunAway.StopAllCoroutines();
			animalToRunAway.StopAnimation();
			animalToRunAway.DestroyArmature();
			// Indexes the saved positions by the same order as the animal array, which the first
			// CreateAnimals call recorded.
			animalToRunAway.transform.localPosition = _animalsInitPositions[i];
		}

		// A second flip undoes the one made when the run started, restoring the original facing.
		RotateAnimals();
	}

	private void RotateAnimals()
	{ 
		if (_animalsToRotate != null)
		{ 
			Vector3 scale;
			for (int i = 0; i < _animalsToRotate.Count; i++) 
			{
				scale = _animalsToRotate[i].transform.localScale;
				// Negating x scale mirrors the object, so a scale.x of 1 becomes -1 and flipping
				// again returns it to 1.
				scale.x *= -1;
				_animalsToRotate[i].transform.localScale = scale;
			}
		}
	}

	public void SaveAnimalsDummies(Velterel.Model.Area areaId)
	{
		for (int i = 0; i < _runAwayAnimals.Length; i++) 
		{
			AnimalsUtil.SaveAnimalDummy (areaId, _runAwayAnimals [i]);
		}
	}
}
