/*
 * Hooks the injected insects area view into its own BaseAreaMediatorLogic instance on register,
 * and hands removal to that logic when Unity destroys the object.
 */
using Velterel.View;
using strange.extensions.mediation.impl;

public class InsectsAreaMediator : EventMediator
{
    [Inject] public InsectsAreaView View { get; set; }

    private BaseAreaMediatorLogic _mediatorLogic = new BaseAreaMediatorLogic();

    public override void OnRegister()
    {
        _mediatorLogic.Init(View, dispatcher);
        _mediatorLogic.HandleOnRegister();
    }

    private void OnDestroy()
    {
        _mediatorLogic.HandleOnRemove();
    }
}
