/*
 * Connects the injected ForestAreaView to a shared BaseAreaMediatorLogic: OnRegister passes it the
 * view and dispatcher, and Unity's OnDestroy triggers its removal handling.
 */
using Velterel.View;
using strange.extensions.mediation.impl;
using UnityEngine;

public class ForestAreaMediator : EventMediator
{
    private BaseAreaMediatorLogic _mediatorLogic = new BaseAreaMediatorLogic();

    [Inject]
    public ForestAreaView View { get; set; }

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
