/*
 * Mediator for the sea area view that hands registration and teardown to a BaseAreaMediatorLogic
 * instance, which receives the injected view and this mediator's dispatcher.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Velterel.Controller;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Service;
using Velterel.View;

public class SeaAreaMediator : EventMediator
{
    private BaseAreaMediatorLogic _mediatorLogic = new BaseAreaMediatorLogic();

    [Inject]
    public Velterel.View.SeaAreaView View { get; set; }

    public override void OnRegister()
    {
        // Init comes first so the logic holds the view and dispatcher before registration handling
        // runs.
        _mediatorLogic.Init(View, dispatcher);
        _mediatorLogic.HandleOnRegister();
    }

    private void OnDestroy()
    {
        _mediatorLogic.HandleOnRemove();
    }
}
