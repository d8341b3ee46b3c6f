/*
 * Hands the injected HomeAreaView and the dispatcher to a shared BaseAreaMediatorLogic on
 * OnRegister, and calls its removal handling from Unity's OnDestroy.
 */
using Velterel.View;
using strange.extensions.mediation.impl;
using UnityEngine;

public class HomeAreaMediator : EventMediator
{
	private BaseAreaMediatorLogic _mediatorLogic = new BaseAreaMediatorLogic();

	[Inject]
	public HomeAreaView View { get; set; }

	public override void OnRegister()
	{
		_mediatorLogic.Init(View, dispatcher);
		_mediatorLogic.HandleOnRegister();
	}

	void OnDestroy()
	{
		_mediatorLogic.HandleOnRemove();
	}
}
