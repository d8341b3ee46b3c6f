/*
 * Spins two sets of gear transforms forever in opposite directions, starting on Start, with each
 * gear making one full local Z turn every three seconds at constant speed.
 */
using UnityEngine;
using DG.Tweening;

public class ScreenLock : MonoBehaviour 
{
	[SerializeField]
	private Transform[] _firstGearTransforms;
	[SerializeField]
	private Transform[] _secondGearTransforms;

	private void Start()
	{
		foreach(var gear in _firstGearTransforms)
		{
			gear.DOLocalRotate(new Vector3(0, 0, 360), 3.0f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
		}

		foreach(var gear in _secondGearTransforms)
		{
			gear.DOLocalRotate(new Vector3(0, 0, -360), 3.0f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
		}
	}
}
