/*
 * Plays a press reaction on a mesh-based button. Each touch-up from the assigned dispatcher
 * triggers an optional sound and an optional bump tween, and further touches are ignored until the
 * bump's completion callback clears the busy flag.
 */
using DG.Tweening;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

public class BumpButtonMesh : MonoBehaviour
{
	[SerializeField] private Transform _target;
	[SerializeField] private TouchDispatcher _touchDispatcher;
	private bool _isBumpNow = false;
	
	[SerializeField] private bool _isPlaySound = true;
	[SerializeField] private bool _isBump = true;
	
	private void Start()
	{
		_touchDispatcher.OnTouchUp += BumpPress;
	}

	private void Destroy()
	{
		_touchDispatcher.OnTouchUp -= BumpPress;
		transform.DOKill();
	}
	
	public void BumpPress(object data)
	{
		if (_isBumpNow == false)
		{
			_isBumpNow = true;
			
			// Random.Range with int arguments excludes the upper bound, so the sound suffix is 1
			// or 2.
			if(_isPlaySound)
			SoundService.PlaySound("sfx_ui_tab_select_0"+UnityEngine.Random.Range(1,3));

			if(_isBump)
			TweensUtil.DoBump(transform, OnBumpFinished);
		}
	}

	private void OnBumpFinished()
	{
		_isBumpNow = false;
	}
}
