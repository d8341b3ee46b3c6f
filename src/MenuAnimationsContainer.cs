/*
 * Shows and hides the placeholder dummy objects of a menu scene and hands out lists of its scene
 * objects. Start activates the dummy root and each listed dummy, and the Hide methods switch them
 * off again, either all of them or one matched by name.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

using Velterel.Model;
using Velterel.View.Components;

public class MenuAnimationsContainer : MonoBehaviour 
{
	[SerializeField]
	private GameObject _dummiesObject;
	[SerializeField]
	private List<DummyObject> _dummiesObjects;
	[SerializeField]
	private List<Transform> _staticObjects;
	[SerializeField]
	private List<Transform> _rotateAnimalsObjects;
	
	private void Start()
	{
		_dummiesObject.SetActive(true);
		
		// A null list is skipped, so only the root object is toggled.
		if(_dummiesObjects != null)
		{
			for (int i = 0; i < _dummiesObjects.Count; i++) 
			{
				_dummiesObjects [i].gameObject.SetActive (true);
			}
		}
	}

	public void HideDummies()
	{
		_dummiesObject.SetActive(false);
		
		if(_dummiesObjects != null)
		{
			for (int i = 0; i < _dummiesObjects.Count; i++) 
			{
				_dummiesObjects [i].gameObject.SetActive (false);
			}
		}
	}

	public void HideDummyByName(string boneAnimationName)
	{
		if (_dummiesObjects != null) 
		{
			for (int i = 0; i < _dummiesObjects.Count; i++) 
			{
				// Only the first dummy whose animation name matches is hidden; later duplicates
				// stay active.
				if(_dummiesObjects[i].GetAnimationName() == boneAnimationName)
				{
					_dummiesObjects[i].gameObject.SetActive(false);
					break;
				}
			}
		}
	}

	public List<Transform> GetDummyList()
	{
		List<Transform> objList = new List<Transform>();
		if (_dummiesObject != null) 
		{
			// GetComponentsInChildren includes the root's own Transform and, with includeInactive
			// left false, skips inactive children.
			objList.AddRange(_dummiesObject.GetComponentsInChildren<Transform>());
		}
		return objList;
	}
	
	public List<Transform> GetStaticList()
	{
		// Returns the serialized list itself, so callers that modify it change this component's
		// data.
		return _staticObjects;
	}

	public List<Transform> GetRotateAnimals()
	{
		return _rotateAnimalsObjects;	
	}
}
