/*
 * Hands this mediator's register and destroy events to a BaseAreaMediatorLogic, which is bound to
 * the injected birds view and the dispatcher.
 */
using strange.extensions.mediation.impl;

public class BirdsAreaMediator : EventMediator
{
    Velterel.View.BaseAreaMediatorLogic _mediatorLogic = new Velterel.View.BaseAreaMediatorLogic();

    [Inject]
    public Velterel.View.BirdsAreaView View { get; set; }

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
