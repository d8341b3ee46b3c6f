/*
 * Mediator for the jungle area view: it hands the injected view and the event dispatcher to a
 * BaseAreaMediatorLogic, which then handles registration and, on destroy, removal.
 */
using Velterel.Model;
using Velterel.Service;
using UnityEngine;

public class JungleAreaMediator : strange.extensions.mediation.impl.EventMediator
{

	[Inject]
	public Velterel.View.JungleAreaView View { get; set; }

	Velterel.View.BaseAreaMediatorLogic _mediatorLogic = new Velterel.View.BaseAreaMediatorLogic();

	public override void OnRegister ()
	{
		_mediatorLogic.Init (View, dispatcher);
		_mediatorLogic.HandleOnRegister ();
	}

	void OnDestroy() {
		_mediatorLogic.HandleOnRemove ();
	}
}
